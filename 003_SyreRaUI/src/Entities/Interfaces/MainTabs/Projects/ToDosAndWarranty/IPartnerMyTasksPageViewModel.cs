namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ToDosAndWarranty
{
	/// <summary>
	/// Web page with a partner's own tasks on a project.
	/// </summary>
	public interface IPartnerMyTasksPageViewModel : IWebPageViewModel
	{
	}
}

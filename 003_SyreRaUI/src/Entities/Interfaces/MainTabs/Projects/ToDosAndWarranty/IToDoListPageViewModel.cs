namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ToDosAndWarranty
{
	/// <summary>
	/// Web page with a project's to-do list.
	/// </summary>
	public interface IToDoListPageViewModel : IWebPageViewModel
	{
	}
}

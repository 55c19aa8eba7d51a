namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ToDosAndWarranty
{
	/// <summary>
	/// Web page with a project's warranty items.
	/// </summary>
	public interface IWarrantyListPageViewModel : IWebPageViewModel
	{
	}
}

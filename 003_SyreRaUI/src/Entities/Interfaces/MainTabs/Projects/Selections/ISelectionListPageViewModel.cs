namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections
{
	/// <summary>
	/// Web page with a project's selections.
	/// </summary>
	public interface ISelectionListPageViewModel : IWebPageViewModel
	{
	}
}

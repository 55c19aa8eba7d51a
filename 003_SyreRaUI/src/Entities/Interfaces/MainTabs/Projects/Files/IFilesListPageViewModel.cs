namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Files
{
	/// <summary>
	/// Web page with a project's files.
	/// </summary>
	public interface IFilesListPageViewModel : IWebPageViewModel
	{
	}
}

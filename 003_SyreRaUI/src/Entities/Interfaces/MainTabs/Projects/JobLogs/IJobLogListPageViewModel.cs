namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.JobLogs
{
	/// <summary>
	/// Web page with a project's job logs.
	/// </summary>
	public interface IJobLogListPageViewModel : IWebPageViewModel
	{
	}
}

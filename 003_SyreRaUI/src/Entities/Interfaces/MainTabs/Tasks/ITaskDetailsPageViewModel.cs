namespace SyreRa.UI.Entities.Interfaces.MainTabs.Tasks
{
	/// <summary>
	/// Web page with a task's details.
	/// </summary>
	public interface ITaskDetailsPageViewModel : IWebPageViewModel
	{
	}
}

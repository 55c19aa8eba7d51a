namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule
{
	/// <summary>
	/// Web page that uploads photos to a schedule task.
	/// </summary>
	public interface IPhotoUploaderWebViewPageViewModel : IWebPageViewModel
	{
	}
}

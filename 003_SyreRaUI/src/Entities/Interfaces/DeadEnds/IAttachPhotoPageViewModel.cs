namespace SyreRa.UI.Entities.Interfaces.DeadEnds
{
	/// <summary>
	/// Web page that uploads photos to a project.
	/// </summary>
	public interface IAttachPhotoPageViewModel : IWebPageViewModel
	{
	}
}

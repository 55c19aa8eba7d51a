using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;

namespace SyreRa.UI.Pages.MainTabs.Projects.Shared;

public partial class MediaUploaderPage : BaseAppPage<IMediaUploaderPageViewModel>
{
	/// <summary>
	/// The base page resolves Model from the container when the XAML's bindings first read it.
	/// </summary>
	public MediaUploaderPage()
	{
		InstantiateViewContents();
	}
	
	private void InstantiateViewContents()
	{
		// This loads the XAML, and its bindings read Model, so it must run after the base
		// constructor.
		InitializeComponent();
	}
}

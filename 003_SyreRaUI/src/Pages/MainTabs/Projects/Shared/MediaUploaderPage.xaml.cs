using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;

namespace SyreRa.UI.Pages.MainTabs.Projects.Shared;

public partial class MediaUploaderPage : BaseAppPage<IMediaUploaderPageViewModel>
{
	/// <summary>
	/// The view model is handed to the base page before the XAML loads, so the page's bindings to
	/// Model can resolve.
	/// </summary>
	public MediaUploaderPage(IMediaUploaderPageViewModel viewModel) : base(viewModel)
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

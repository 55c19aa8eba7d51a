/*
 * Page that passes its injected view model to the base page, then builds its XAML-defined
 * controls.
 */
namespace SyreRa.UI.Pages.MainTabs.Projects.Shared;

using Entities.Interfaces.MainTabs.Projects.Shared;
using ViewModels.MainTabs.Projects.Shared;

public partial class MediaUploaderPage : BaseAppPage<IMediaUploaderPageViewModel>
{
	public string Message { get; set; }

	public MediaUploaderPage(MediaUploaderPageViewModel vm) : base(vm)
	{
		InitializeComponent();
	}
}

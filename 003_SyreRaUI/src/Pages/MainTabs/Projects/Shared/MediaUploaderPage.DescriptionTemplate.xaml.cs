/*
 * Builds the media uploader page from compiled XAML, typed to its view model through the generic
 * base page.
 */
using Microsoft.Maui.Controls.Xaml;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;

namespace SyreRa.UI.Pages.MainTabs.Projects.Shared;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MediaUploaderPage :BaseAppPage<IMediaUploaderPageViewModel>
{
	public MediaUploaderPage()
	{
		// Loads the compiled XAML; named controls stay unset until this call returns.
		InitializeComponent();
	}
}

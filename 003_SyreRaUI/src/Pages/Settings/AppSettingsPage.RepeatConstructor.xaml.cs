/*
 * Constructs the settings page and loads its XAML-defined layout.
 */
using SyreRa.UI.Entities.Interfaces.Settings;

namespace SyreRa.UI.Pages.Settings;

public partial class AppSettingsPage : BaseAppPage<IAppSettingsPageViewModel>
{
	public AppSettingsPage()
	{
		// Named XAML elements are only assigned once this call has run.
		InitializeComponent();
	}
}

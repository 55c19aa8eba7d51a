/*
 * Code-behind for a XAML page compiled at build time, typed to the app-settings view model
 * interface through its generic base page.
 */
using SyreRa.UI.Entities.Interfaces.Settings;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.Settings;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AppSettingsPage : BaseAppPage<IAppSettingsPageViewModel>
{
    /// <summary>
    /// InitializeComponent builds the page from its XAML, so named elements exist only after it
    /// runs.
    /// </summary>
    public AppSettingsPage()
        => InitializeComponent();
}

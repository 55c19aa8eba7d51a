using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.ContentViews;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using SyreRa.Components.MarkupExtensions;

namespace SyreRa.UI.Pages.Settings;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProjectSettingsPage : BaseAppPage<IProjectSettingsPageViewModel>
{
    public ProjectSettingsPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Shown again: leaving the page clears it, and a tab switch leaves it without closing it.
        Title = TranslateExtension.GetValue("Projects", false, false);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Clearing the title on close leaves no stale translated title behind; the XAML translate
        // binding supplies it again when the page is shown.
        Title = string.Empty;
    }
}

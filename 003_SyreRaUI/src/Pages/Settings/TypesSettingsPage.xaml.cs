using SyreRa.UI.Entities.Interfaces.Settings;
using Microsoft.Maui.Controls.Xaml;
using SyreRa.Components.MarkupExtensions;

namespace SyreRa.UI.Pages.Settings;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TypesSettingsPage : BaseAppPage<ITypesSettingsPageViewModel>
{
    public TypesSettingsPage()
    {
        // InitializeComponent applies the XAML, which binds the page to its Model and wires the
        // toolbar and row commands.
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Shown again: leaving the page clears it, and a tab switch leaves it without closing it.
        Title = TranslateExtension.GetValue("Types", false, false);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        
        // Clear the page title when leaving the page
        Title = string.Empty;
    }
}

using SyreRa.UI.Entities.Interfaces.Settings;
using Microsoft.Maui.Controls.Xaml;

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

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        
        // Clear the page title when leaving the page
        Title = string.Empty;
    }
}

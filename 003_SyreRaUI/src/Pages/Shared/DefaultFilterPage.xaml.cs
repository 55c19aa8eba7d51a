/*
 * A compiled-XAML MAUI page that builds its XAML content and clears its title when it leaves the
 * screen.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.Shared;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DefaultFilterPage : ContentPage
{
    public DefaultFilterPage()
    {
        this.InitializeComponent();
    }

    protected override void OnDisappearing()
    {
        // The title reset is queued on the main thread, where MAUI UI properties are changed.
        MainThread.BeginInvokeOnMainThread(() => { this.Title = string.Empty; });
    }
}

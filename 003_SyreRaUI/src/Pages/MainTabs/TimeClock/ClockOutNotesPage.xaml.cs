/*
 * Page code-behind for a clock-out notes view model: it focuses the notes editor 250 ms after
 * appearing and, on disappearing, clears the content view's gesture recognizers and unfocuses the
 * editor after the same delay.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.TimeClock;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ClockOutNotesPage : BaseAppPage<IClockOutNotesPageViewModel>
{
    public ClockOutNotesPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
        {
            await Task.Delay(250);                
            NotesEditor.Focus();
        });
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Nothing in this class adds the recognizers back, so they stay cleared if the page
        // appears again.
        ClockOutNotesPageContentView.GestureRecognizers.Clear();

        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
        {
            await Task.Delay(250);
            NotesEditor.Unfocus();
        });
    }
}

/*
 * Time-entry add/edit page that, each time it appears, inserts a translated Done toolbar button
 * bound to the model's UpdateTimeClockEntry command unless one is already present.
 */
using SyreRa.Components.MarkupExtensions;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;

namespace SyreRa.UI.Pages.MainTabs.TimeClock;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AddEditTimeEntryPage : BaseAppPage<IAddEditTimeEntryPageViewModel>
{
    public AddEditTimeEntryPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Matching on AutomationId stops repeated appearances of the page from stacking extra Done
        // buttons.
        if (ToolbarItems.All(item => item.AutomationId != "saveEntryToolBarItem"))
        {
            // The toolbar change is queued onto the main thread because toolbar items belong to
            // the UI.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                var saveEntryToolBarItem = new ToolbarItem
                {
                    AutomationId = "saveEntryToolBarItem",
                    Text = TranslateExtension.GetValue("Done", false, false),
                    Command = Model.UpdateTimeClockEntry,
                    Priority = 1,
                    Order = ToolbarItemOrder.Primary
                };

                ToolbarItems.Insert(0, saveEntryToolBarItem);

                // Asks for a new measure pass after the toolbar change.
                InvalidateMeasure();
            });
        }
    }
}

/*
 * Shows one time entry's details: a map with pins, a list of history rows and an edit toolbar
 * button, filled in from messenger messages. Handlers are live only while the page is visible, and
 * leaving the page clears the map and history. Each UI change is queued onto the main thread, so
 * these methods can be called from any thread.
 */
using Acr.UserDialogs;
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Components.DisplayModels;
using SyreRa.Components.Extensions;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Messages;
using SyreRa.UI.Entities.DisplayModels.TimeClock;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Pages.MainTabs.TimeClock.Views;

namespace SyreRa.UI.Pages.MainTabs.TimeClock;

[XamlCompilation(XamlCompilationOptions.Compile)]
public sealed partial class TimeEntryDetailsPage : BaseAppPage<ITimeEntryDetailsPageViewModel>
{
    public TimeEntryDetailsPage()
    {
        InitializeComponent();
        // The page starts out busy and not loaded; these flags are set here, before the view
        // model's data arrives.
        Model.IsBusy = true;
        Model.LoadCompleted = false;
    }

    protected override void OnAppearing()
    {
        // Clears any error screen left over from a previous visit before the page shows again.
        Model.ShowErrorScreen = false;
        // Handlers are registered on every appearance and removed on disappearance, so messages
        // sent while the page is hidden are not handled.
        // The messages carry plain object lists; the handlers (TimeEntryDetailsPage.MessageHandlers)
        // keep the pins and history rows among them.
        WeakReferenceMessenger.Default.Register<UpdateTimeEntryDetailToolBarMessage>(this, OnTimeEntryDetailsPageUpdateToolBarItemsMessageReceived);

        WeakReferenceMessenger.Default.Register<PinsReadyMessage>(this, OnTimeEntryDetailPageUpdatePinsMessageReceived);

        WeakReferenceMessenger.Default.Register<HistoryReadyMessage>(this, OnTimeEntryDetailPageUpdateHistoryMessageReceived);
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        WeakReferenceMessenger.Default.Unregister<PinsReadyMessage>(this);
        WeakReferenceMessenger.Default.Unregister<UpdateTimeEntryDetailToolBarMessage>(this);
        WeakReferenceMessenger.Default.Unregister<HistoryReadyMessage>(this);

        // The clearing is queued on the main thread, so it runs after the messenger handlers are
        // already unregistered.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            entryMap.CustomPins?.Clear();
            entryMap.Pins?.Clear();
            HistoryStackLayout.Children.Clear();
        });
    }

    private void UpdatePins(List<CustomPinDisplayModel> pinModels)
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            // Each pin is added to both CustomPins and the map's own Pins collection.
            var customPins = pinModels.Select(p => p.ConvertToCustomPin()).ToList();
            entryMap.CustomPins?.AddRange(customPins);

            foreach (var customPin in customPins)
            {
                entryMap.Pins.Add(customPin);
            }

            // The map is moved only after the pins are added, and only when the view model
            // supplies a target region.
            if (Model?.MoveMapTo != null)
                entryMap.MoveToRegion(Model.MoveMapTo);
        });
    }

    private void InsertHistoryCells(List<TimeEntryHistoryDisplayModel> historyList)
    {
        // An empty list returns without clearing, so the rows already shown stay in place.
        if (historyList.Any())
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                HistoryStackLayout.Children.Clear();
            });
            // Cells are built on the calling thread. The adds are queued after the clear, so they
            // run after it, in list order.
            foreach (var h in historyList.Select(h => new TimeEntryHistoryCell(h)))
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    HistoryStackLayout.Children.Add(h);
                });
            }
        }
    }

    private void UpdateToolBarItems()
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            // The toolbar is rebuilt from empty each time, so repeated messages do not stack up
            // duplicate items.
            if (ToolbarItems.Any())
                ToolbarItems.Clear();

            var editToolBarItem = new ToolbarItem
            {
                AutomationId = "editTimeEntryDetailToolBarItem",
                Command = Model.NavigateToEditEntry,
                Text = TranslateExtension.GetValue("Edit", false, false),
                Priority = 1,
                Order = ToolbarItemOrder.Primary,
            };

            // Edit appears only when the view model allows editing. It is inserted at index 0 so
            // it comes first.
            if (
                Model.CanEditTimeEntry
                && ToolbarItems.All(t => t.AutomationId != "editTimeEntryDetailToolBarItem")
            )
                ToolbarItems.Insert(0, editToolBarItem);

            // Asks the page to lay out again after the toolbar items change.
            InvalidateMeasure();
        });
    }
}

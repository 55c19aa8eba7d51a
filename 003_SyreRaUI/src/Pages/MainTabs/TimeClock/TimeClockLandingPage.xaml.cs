/*
 * Hosts the time clock tab: the view model is resolved from Container on each read of Model and
 * loaded every time the page appears. An AddingManualEntryAllowedMessage shows or hides a plus
 * toolbar button bound to the view model's AddNewTimeEntry command. While the page is visible, a
 * finished-processing message from the time clock queue refreshes the time entries view model.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Pages.Shared;
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Core.Entities.Messages;
using Microsoft.Extensions.DependencyInjection;

namespace SyreRa.UI.Pages.MainTabs.TimeClock;

public partial class TimeClockLandingPage : TabbedContentPage, IBaseAppView<ITimeClockLandingPageViewModel>
{
    public TimeClockLandingPage()
    {
        InitializeComponent();

        // Registered once for the page's lifetime, so toolbar changes can arrive even while the
        // page is hidden.
        WeakReferenceMessenger.Default.Register<AddingManualEntryAllowedMessage>(
            this,
            (r, value) => UpdateToolBarItems(value.Value)
        );

        // Gives the view model the page's navigation stack.
        Model.Navigation = Navigation;
    }
    /// <summary>
    /// Resolved from Container on every read, not cached here.
    /// </summary>
    public ITimeClockLandingPageViewModel Model => Container.GetService<ITimeClockLandingPageViewModel>();

    public void DisposePage()
    {
    }

    object IBaseAppView.Model => Model;

    private void UpdateToolBarItems(bool canAddManualEntry)
    {
        // Messages may arrive off the UI thread, so toolbar changes are marshalled to the main
        // thread.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            if (!canAddManualEntry)
            {
                // Removal relies on the add item sitting at index 0, where the branch below
                // inserts it.
                if (ToolbarItems.Any(i => i.AutomationId == "addTimeEntryToolbarItem"))
                    //remove const: addTimeEntryToolbarItem from toolbaritems
                    ToolbarItems.RemoveAt(0);
            }
            else
            {
                // Guards against a second button when several allowing messages arrive.
                if (ToolbarItems.All(t => t.AutomationId != "addTimeEntryToolbarItem"))
                {
                    //Set const: addTimeEntryToolbarItem to toolbaritems
                    ToolbarItems.Insert(0, new ToolbarItem()
                    {
                        AutomationId = "addTimeEntryToolbarItem",
                        Command = Model.AddNewTimeEntry,
                        IconImageSource = "ic_plus.png",
                        Priority = 1,
                        Order = ToolbarItemOrder.Primary
                    });
                }
                this.InvalidateMeasure();
            }
        });
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        Model?.Load?.Execute(null);
        // WeakReferenceMessenger throws on a second registration of the same message type for one
        // recipient, so this depends on the unregister in OnDisappearing.
        SubscribeToQueueMessagingService();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        UnsubscribeFromQueueMessagingService();
    }

    private void SubscribeToQueueMessagingService()
    {
        // Resolved once per subscription; its RefreshData runs only when CanExecute allows.
        var timeEntriesModel = Container.GetService<ITimeClockEntriesViewModel>();
        WeakReferenceMessenger.Default.Register<TimeClockQueueMessageServiceFinishedProcessingMessage>(
            this,
            (r, m) =>
            {
                if (timeEntriesModel != null && timeEntriesModel.RefreshData.CanExecute(null))
                    timeEntriesModel.RefreshData.Execute(null);
            });
    }

    private void UnsubscribeFromQueueMessagingService()
    {
        WeakReferenceMessenger.Default.Unregister<TimeClockQueueMessageServiceFinishedProcessingMessage>(this);
    }
}

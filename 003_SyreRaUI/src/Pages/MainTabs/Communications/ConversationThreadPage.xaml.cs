/*
 * Shows one conversation thread in a scroll view and leaves the building of message rows to a
 * ConversationWindowManager, which keeps a slice of the model's ConversationItems in
 * MessagesStack. The page routes model collection and property changes, messenger messages and
 * scroll events to that manager. On a normal appearing it subscribes again, rebuilds the window
 * and scrolls to the bottom. On disappearing it drops those subscriptions. When
 * _isNavigatingToModal is set, both handlers skip that work and appearing only restores the scroll
 * position. On Android, appearing first captures the chat into FreezeSnapshot and clears it again.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Collections.Specialized;
using System.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Pages.MainTabs.Communications.ConversationThread;
using Microsoft.Maui;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
using MainThread = Microsoft.Maui.ApplicationModel.MainThread;

namespace SyreRa.UI.Pages.MainTabs.Communications;

[XamlCompilation(XamlCompilationOptions.Compile)]
public sealed partial class ConversationThreadPage : BaseAppPage<IConversationThreadPageViewModel>
{
    /// <summary>
    /// Set through SetNavigatingToModal before a modal opens and cleared by the next OnAppearing,
    /// so both sides of the modal trip leave subscriptions and model state in place.
    /// </summary>
    private bool _isNavigatingToModal;
    private double _lastScrollY;
    /// <summary>
    /// True only while a queued collection-change block runs on the main thread; changes raised
    /// during that time are dropped, not queued.
    /// </summary>
    private bool _isBuildingMessages;

    private readonly ConversationWindowManager _window;

    public ConversationThreadPage()
    {
        InitializeComponent();

        Model.ConversationItems.CollectionChanged += ConversationItems_CollectionChanged;
        Model.PropertyChanged += Model_PropertyChanged;

        ChatScroll.Scrolled += ChatScrollOnScrolled;

        // The page is passed as a WeakReference, so the manager's reference alone does not keep
        // the page alive.
        _window = new ConversationWindowManager(
            new WeakReference<ConversationThreadPage>(this),
            ChatScroll,
            MessagesStack,
            FreezeSnapshot,
            Model,
            100,
            50
        );
    }

    protected override async void OnAppearing()
    {
        // If navigating to modal, skip certain operations
        if (_isNavigatingToModal)
        {
            // Cleared so the next appearing runs in full; base.OnAppearing, the subscriptions and
            // the window rebuild are skipped here because OnDisappearing did not undo them.
            _isNavigatingToModal = false;
            RestoreScrollPosition();
            return;
        }

        base.OnAppearing();

        // OnDisappearing let go of the model's changes; taken again here, once (the constructor
        // took them for the first appearing).
        Model.ConversationItems.CollectionChanged -= ConversationItems_CollectionChanged;
        Model.ConversationItems.CollectionChanged += ConversationItems_CollectionChanged;
        Model.PropertyChanged -= Model_PropertyChanged;
        Model.PropertyChanged += Model_PropertyChanged;

        // WeakReferenceMessenger throws if a recipient registers twice for the same message type,
        // so these three calls rely on OnDisappearing having unregistered each one.
        WeakReferenceMessenger.Default.Register<UnfocusMessage>(this, OnUnfocusMessage);

        WeakReferenceMessenger.Default.Register<LocalPendingCommentMessage>(this, OnLocalPendingCommentMessage);

        WeakReferenceMessenger.Default.Register<UpdateConversationThreadPageToolbarItemsMessage>(this, OnUpdateToolbarItemsMessage);

        ChatMessageInput.MessageEditorView.SubscribeToEvents();

        // Cleared on every full appearing, so OnDisappearing resets the UI and the draft text
        // unless something sets it again before the page leaves.
        Model.BlockExecutingAppearingCommand = false;

        UpdateToolbarItems();

        // Android only: capture a snapshot of the chat, then clear it
        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            try
            {
                await System.Threading.Tasks.Task.Delay(50); // let the page inflate and bind once
                var screenshot = await ChatScroll.CaptureAsync();
                if (screenshot is not null)
                {
                    await using var s = await screenshot.OpenReadAsync(ScreenshotFormat.Png, 100);
                    using var ms = new System.IO.MemoryStream();
                    await s.CopyToAsync(ms);

                    // Store the bytes so we can recreate the stream if Android eats the first instance.
                    var bytes = ms.ToArray();

                    // The factory builds a new MemoryStream over the same byte array on each call,
                    // so the image can be loaded more than once.
                    FreezeSnapshot.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(bytes));

                    // The snapshot stays invisible, and its source is dropped after about one
                    // frame, so nothing captured is ever shown.
                    FreezeSnapshot.Opacity = 0.0;               // hidden during capture
                    await System.Threading.Tasks.Task.Delay(32); // give one frame to settle
                    FreezeSnapshot.Source = null;
                }
            }
            catch (Exception ex)
            {
                // A failed capture is only logged, and the window is still built below.
                Console.WriteLine($"[WarmUpSnapshot] {ex}");
            }
        }

        // init window math
        _window.InitializeWindowBounds();
        // The bounds must be set before the build; the same pair runs for every collection change
        // that is not an Add.
        _window.BuildInitialWindowAndScrollToBottom();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Leaving for a modal keeps the draft, editor events, model subscriptions and messenger
        // registrations, so returning needs only RestoreScrollPosition.
        if (_isNavigatingToModal)
            return;

        // ResetUI runs only when it can execute, but MessageText is cleared either way, so a draft
        // does not outlive the page.
        if (!Model.BlockExecutingAppearingCommand)
        {
            if (Model.ResetUI.CanExecute(null))
                Model.ResetUI.Execute(null);

            Model.MessageText = string.Empty;
        }

        // Unsubscribe editor events
        ChatMessageInput.MessageEditorView.ClearSubscribedEvents();

        // Unsubscribe from VM events
        Model.ConversationItems.CollectionChanged -= ConversationItems_CollectionChanged;
        Model.PropertyChanged -= Model_PropertyChanged;

        // Unregister messenger
        WeakReferenceMessenger.Default.Unregister<UnfocusMessage>(this);
        WeakReferenceMessenger.Default.Unregister<LocalPendingCommentMessage>(this);
        WeakReferenceMessenger.Default.Unregister<UpdateConversationThreadPageToolbarItemsMessage>(this);
    }

    /// <summary>
    /// The back key goes to the model, which asks before an unsent message or photo is dropped.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        Model.BackButtonCommand.Execute(null);
        // Returning true consumes the back press, so the platform's own back navigation does not
        // run here.
        return true;
    }

    public void SetNavigatingToModal(bool value)
    {
        _isNavigatingToModal = value;
    }

    #region Model binding events

    private void ConversationItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (_isBuildingMessages)
            return;

        // The model may raise this off the main thread, and the manager touches views, so the work
        // is queued onto the main thread.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            _isBuildingMessages = true;

            try
            {
                // For an Add, each new DateHeaderRow or Comment is appended in order and other
                // item types are ignored; any other action, such as the Reset raised by Clear,
                // rebuilds the whole window.
                if (e is { Action: NotifyCollectionChangedAction.Add, NewItems: not null } )
                {
                    foreach (var obj in e.NewItems)
                    {
                        switch (obj)
                        {
                            case DateHeaderRow dateHeaderItem:
                                _window.HandleAppendNewItem(dateHeaderItem);
                                break;

                            case Comment comment:
                                _window.HandleAppendNewItem(comment);
                                break;
                        }
                    }
                }
                else
                {
                    _window.InitializeWindowBounds();
                    _window.BuildInitialWindowAndScrollToBottom();
                }
            }
            finally
            {
                // Cleared in finally, so an exception from the manager cannot leave every later
                // change ignored.
                _isBuildingMessages = false;
            }
        });
    }

    private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Sent for every property change, not only IsMentioningInProgress, and on whatever thread
        // raised it.
        WeakReferenceMessenger.Default.Send(new IsMentioningInProgress(Model.IsMentioningInProgress));

        MainThread.BeginInvokeOnMainThread(() =>
        {
            // Visibility is rechecked when either the mention state or the text changes.
            if (e.PropertyName is nameof(IConversationThreadPageViewModel.IsMentioningInProgress)
                               or nameof(IConversationThreadPageViewModel.MessageText))
            {
                ChatMessageInput.MentionUsersView.IsVisible = Model.IsMentioningInProgress;
            }
        });
    }

    #endregion

    #region Messenger

    private void OnUnfocusMessage(object recipient, UnfocusMessage message)
    {
        MainThread.BeginInvokeOnMainThread(() => ChatMessageInput.MessageEditorView.Unfocus());
    }

    private void OnLocalPendingCommentMessage(object recipient, LocalPendingCommentMessage message)
    {
        // The pending row was just added to the model: the window jumps to it.
        MainThread.BeginInvokeOnMainThread(async () => await _window.ForceJumpToLatestAsync());
    }

    private void OnUpdateToolbarItemsMessage(object recipient, UpdateConversationThreadPageToolbarItemsMessage message)
    {
        UpdateToolbarItems();
    }

    #endregion

    #region Toolbar

    private void UpdateToolbarItems()
    {
        // When the item is not visible, the toolbar is left as it is rather than cleared;
        // otherwise it is cleared first, so repeated calls never stack items.
        if (Model.IsNotificationToolbarItemVisible)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ToolbarItems.Clear();

                var notificationToolbarItem = new ToolbarItem
                {
                    Priority = 0,
                    Order = ToolbarItemOrder.Primary,
                    IconImageSource = Model.IsNotificationToolbarItemEnabled
                        ? "ic_notifications_on.png"
                        : "ic_notifications_off.png",
                    Command = Model.ToggleNotification,
                    AutomationId = "notificationsSettingsToolbarItem",
                };

                ToolbarItems.Add(notificationToolbarItem);
            });
        }
    }

    #endregion

    #region Windowing & loading

    private async void ChatScrollOnScrolled(object sender, ScrolledEventArgs e)
    {
        // While an older slice loads, scroll events are ignored completely, including position
        // tracking.
        if (Model.IsLoadingOlder)
            return;

        _lastScrollY = e.ScrollY;
        _window.UpdateLastScroll(e.ScrollY);

        // Any scroll position more than 20 from the top dismisses the editor focus.
        if (e.ScrollY > 20)
        {
            ChatMessageInput.MessageEditorView.Unfocus();
        }

        // Reaching the very top loads the older slice.
        if (!Model.IsLoadingOlder && e.ScrollY <= 0)
            await _window.LoadOlderWindowSliceAsync();

        // With a 3000-high stack and an 800-high view, the largest offset is 2200 and the
        // threshold is 2120. Newer items load in the last 80 units, but only when the model is not
        // busy and the window does not already end at the last item.
        var bottomThreshold = MessagesStack.Height - ChatScroll.Height - 80;
        if (!Model.IsBusy &&
            _window.WindowEndIndex < Model.ConversationItems.Count - 1 &&
            e.ScrollY > bottomThreshold)
        {
            await _window.LoadNewerWindowSliceAsync();
        }
    }

    private async void RestoreScrollPosition()
    {
        try
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await System.Threading.Tasks.Task.Delay(50);

                try
                {
                    // A reader already scrolled more than 10 from the top keeps that position.
                    if (ChatScroll.ScrollY > 10)
                        return;
                }
                catch { }

                try
                {
                    // Layout is forced so the heights are current before the offset is worked out.
                    // The offset scrolls to the bottom: stack height minus view height.
                    ChatScroll.ForceLayout();

                    if (ChatScroll.Height > 0 && MessagesStack.Height > ChatScroll.Height)
                    {
                        await ChatScroll.ScrollToAsync(0, MessagesStack.Height - ChatScroll.Height, true);
                        return;
                    }
                }
                catch { }

                try
                {
                    // Fallback: if after another 100 ms the view is still near the top, the window
                    // is rebuilt and scrolled to the bottom.
                    await System.Threading.Tasks.Task.Delay(100);
                    if (ChatScroll.ScrollY <= 10)
                    {
                        _window.BuildInitialWindowAndScrollToBottom();
                    }
                }
                catch { }
            });
        }
        catch (Exception)
        {
            // Silently handle errors
        }
    }

    #endregion
}

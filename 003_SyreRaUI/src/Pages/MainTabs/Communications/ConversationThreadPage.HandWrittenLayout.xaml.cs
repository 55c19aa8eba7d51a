/*
 * Builds the conversation thread page's view tree in code and binds it to the view model. A
 * two-row grid holds the message scroller in row 0, with a snapshot image, top and bottom loading
 * overlays and a shimmer placeholder list drawn over it, and the message input with its option
 * buttons in row 1. Once the handler is attached, the input's render-delay callback scrolls the
 * chat to the bottom and fades the snapshot out. Keyboard show and hide handlers are added when
 * resources are managed and removed on pause. Together with size changes, they keep the chat
 * pinned to the bottom only when it already was there.
 */
using SyreRa.UI.ContentViews;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using Components.Chat;
using Microsoft.Maui.Controls.Shapes;

namespace SyreRa.UI.Pages.MainTabs.Communications;

public sealed partial class ConversationThreadPage : BaseAppPage<IConversationThreadPageViewModel>
{
    /// <summary>
    /// Holds this page itself. InitializeComponent uses it as the source of the Model binding, and
    /// the render-delay callback dispatches through it.
    /// </summary>
    private ConversationThreadPage ConversationThreadContentPage = null!;
    private ScrollView ChatScroll = null!;
    private VerticalStackLayout MessagesStack = null!;
    /// <summary>
    /// Sits above ChatScroll in row 0 and lets touches pass through. It is faded out and then
    /// hidden in the render-delay callback.
    /// </summary>
    private Image FreezeSnapshot = null!;
    private ChatMessageInput ChatMessageInput = null!;

    #region Constructors

    public ConversationThreadPage(IConversationThreadPageViewModel viewModel)
        : base(viewModel)
    {
        this.InitializeComponent();
    }

    #endregion

    /// <summary>
    /// FindResource checks the page dictionary first and falls back to application resources. The
    /// page dictionary is replaced below, so only the shimmer template is found locally.
    /// </summary>
    private void InitializeComponent()
    {
        object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current!.Resources[key];
        }

        GradientStopCollection LoadingGradientStops() => new()
        {
            new GradientStop(Color.FromArgb("#661859D3"), 0f),
            new GradientStop(Color.FromArgb("#001859D3"), 1f),
        };

        ConversationThreadContentPage = this;

        var shimmerLoadingTemplate = new DataTemplate(LoadShimmerLoadingTemplate);
        Resources = new ResourceDictionary
        {
            { "ShimmerLoadingTemplate", shimmerLoadingTemplate },
        };

        this.SetBinding(TitleProperty, new Binding("PageTitle"));
        this.SetBinding(BindingContextProperty, new Binding("Model", source: ConversationThreadContentPage));

        bool isIos = DeviceInfo.Platform == DevicePlatform.iOS;
        bool isAndroid = DeviceInfo.Platform == DevicePlatform.Android;
        var indicatorMargin = isIos ? new Thickness(0, 8) : new Thickness(0);
        double indicatorScale = isIos ? 1.1 : isAndroid ? 0.6 : 1d;

        MessagesStack = new VerticalStackLayout
        {
            Spacing = 4,
            Padding = new Thickness(24, 16),
            VerticalOptions = LayoutOptions.Start,
        };

        ChatScroll = new ScrollView
        {
            Padding = new Thickness(0),
            BackgroundColor = (Color)FindResource("PrimaryWhite"),
            Content = MessagesStack,
        };
        Grid.SetRow(ChatScroll, 0);

        FreezeSnapshot = new Image
        {
            IsVisible = true,
            Aspect = Aspect.AspectFill,
            BackgroundColor = (Color)FindResource("PrimaryWhite"),
            Opacity = 0,
            InputTransparent = true,
        };
        Grid.SetRow(FreezeSnapshot, 0);

        var olderMessagesIndicator = new ActivityIndicator
        {
            Color = (Color)FindResource("Color14"),
            Margin = indicatorMargin,
            Scale = indicatorScale,
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(olderMessagesIndicator, 0);
        olderMessagesIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoadingOlder"));

        var olderMessagesOverlay = new Grid
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Start,
            Background = new LinearGradientBrush(LoadingGradientStops(), new Point(0, 0), new Point(0, 1)),
            Children = { olderMessagesIndicator },
        };
        olderMessagesOverlay.SetBinding(IsVisibleProperty, new Binding("IsLoadingOlder"));

        var busyIndicator = new ActivityIndicator
        {
            Color = (Color)FindResource("Color14"),
            Margin = indicatorMargin,
            Scale = indicatorScale,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.End,
        };
        Grid.SetRow(busyIndicator, 0);
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));

        var busyOverlay = new Grid
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.End,
            Background = new LinearGradientBrush(LoadingGradientStops(), new Point(0, 1), new Point(0, 0)),
            Children = { busyIndicator },
        };
        busyOverlay.SetBinding(IsVisibleProperty, new Binding("IsBusy"));

        var shimmerList = new CollectionView
        {
            BackgroundColor = (Color)FindResource("PrimaryWhite"),
        };
        Grid.SetRow(shimmerList, 0);
        shimmerList.SetBinding(IsVisibleProperty, new Binding("IsShimmerVisible"));
        shimmerList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ShimmerCount"));
        shimmerList.ItemTemplate = (DataTemplate)FindResource("ShimmerLoadingTemplate");

        var sendToAllBiddersLabel = new Label
        {
            Text = "Send to all bidders",
            VerticalOptions = LayoutOptions.Center,
            Style = (Style)FindResource("Typo26"),
        };

        var sendToAllBiddersCheckBox = new CheckBox
        {
            IsEnabled = false,
            InputTransparent = true,
            Color = (Color)FindResource("Color02"),
        };
        Grid.SetColumn(sendToAllBiddersCheckBox, 1);
        sendToAllBiddersCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("SendToAllBidders"));

        var sendToAllBiddersEffects = new Syncfusion.Maui.Core.SfEffectsView
        {
            VerticalOptions = LayoutOptions.Center,
            Content = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) },
                Margin = new Thickness(5, 2),
                VerticalOptions = LayoutOptions.Center,
                Children = { sendToAllBiddersLabel, sendToAllBiddersCheckBox },
            },
        };
        sendToAllBiddersEffects.SetBinding(Syncfusion.Maui.Core.SfEffectsView.TouchUpCommandProperty, new Binding("ToggleSendToAllBidders"));

        var sendToAllBiddersBorder = new Border
        {
            StrokeThickness = 0,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8) },
            Content = sendToAllBiddersEffects,
        };
        sendToAllBiddersBorder.SetBinding(IsVisibleProperty,
            new Binding("CType", converter: (IValueConverter)FindResource("BidsToTrue")));

        var sendToAllBiddersContainer = new Grid
        {
            IsVisible = false,
            Children = { sendToAllBiddersBorder },
        };
        var sendToAllBiddersTrigger = new DataTrigger(typeof(Grid))
        {
            Binding = new Binding("CurrentUserType", converter: (IValueConverter)FindResource("ContractorOrClientToTrue")),
            Value = "True",
            Setters = { new Setter { Property = IsVisibleProperty, Value = true } },
        };
        sendToAllBiddersContainer.Triggers.Add(sendToAllBiddersTrigger);

        var visibleToClientImage = new Image
        {
            VerticalOptions = LayoutOptions.Center,
            HeightRequest = 20,
            WidthRequest = 20,
        };
        Grid.SetColumn(visibleToClientImage, 0);
        visibleToClientImage.SetBinding(Image.SourceProperty,
            new Binding("IsNewMessageVisibleToClient", converter: (IValueConverter)FindResource("VisibleToClientToImage")));

        var visibleToPartnersImage = new Image
        {
            VerticalOptions = LayoutOptions.Center,
            HeightRequest = 20,
            WidthRequest = 20,
        };
        Grid.SetColumn(visibleToPartnersImage, 1);
        visibleToPartnersImage.SetBinding(Image.SourceProperty,
            new Binding("IsNewMessageVisibleToPartner", converter: (IValueConverter)FindResource("VisibleToPartnersToImage")));

        var visibilityEffects = new Syncfusion.Maui.Core.SfEffectsView
        {
            VerticalOptions = LayoutOptions.Center,
            Content = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) },
                ColumnSpacing = 4,
                Margin = new Thickness(6, 4),
                VerticalOptions = LayoutOptions.Center,
                Children = { visibleToClientImage, visibleToPartnersImage },
            },
        };
        visibilityEffects.SetBinding(Syncfusion.Maui.Core.SfEffectsView.TouchUpCommandProperty, new Binding("NavigateToVisibilityPage"));

        var visibilityBorder = new Border
        {
            StrokeThickness = 0,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8) },
            VerticalOptions = LayoutOptions.Center,
            Content = visibilityEffects,
        };
        Grid.SetColumn(visibilityBorder, 1);

        var inputOptions = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
            HorizontalOptions = LayoutOptions.End,
            HeightRequest = 30,
            Margin = new Thickness(0, 0, 15, 0),
            Children = { sendToAllBiddersContainer, visibilityBorder },
        };

        ChatMessageInput = new ChatMessageInput
        {
            BackgroundColor = (Color)FindResource("PrimaryWhite"),
        };
        Grid.SetRow(ChatMessageInput, 1);
        ChatMessageInput.SetBinding(ChatMessageInput.MentionUsersProperty, new Binding("MentionUsers", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.AddImageCommandProperty, new Binding("AddImage", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.ImagesProperty, new Binding("Images", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.MessageTextProperty, new Binding("MessageText", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.SearchMentionUsersCommandProperty, new Binding("SearchMentionUsers", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.ResetMentionUsersCommandProperty, new Binding("ResetMentionUsers", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.IsMentioningInProgressProperty, new Binding("IsMentioningInProgress", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.MentioningStartPositionProperty, new Binding("MentioningStartPosition", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.InitialMentionUsersProperty, new Binding("InitialMentionUsers", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.SendNewMessageCommandProperty, new Binding("SendNewMessage", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.IsMessageValidProperty, new Binding("IsMessageValid", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.IsSendingNewMessageProperty, new Binding("IsSendingNewMessage", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.RemoveImageCommandProperty, new Binding("RemoveImage", BindingMode.TwoWay));
        ChatMessageInput.SetBinding(ChatMessageInput.MentionUserSelectedCommandProperty, new Binding("MentionUserSelected", BindingMode.TwoWay));
        ChatMessageInput.SetValue(ChatMessageInput.InnerContentProperty, inputOptions);

        var contentGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Auto) },
            BackgroundColor = (Color)FindResource("PrimaryWhite"),
            Children =
            {
                ChatScroll,
                FreezeSnapshot,
                olderMessagesOverlay,
                busyOverlay,
                shimmerList,
                ChatMessageInput,
            },
        };

        Content = new TemplatedContentView { Content = contentGrid };
    }

    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();
        ChatMessageInput.OnWebRenderDelay = delay =>
        {
            ConversationThreadContentPage.Dispatcher.Dispatch(async () =>
            {
                if (PagePopUpContainer!=null)
                {
                    PagePopUpContainer.IsChatComponent = false;
                    PagePopUpContainer.PopUpContainer = PopUpContainer;
                }
                // Yields before scrolling so queued work on the dispatcher runs first. The
                // snapshot then fades to 0 over 200 ms and is hidden so it no longer covers row 0.
                await Task.Yield();

                await EnsureChatAtBottomAsync(forceOnForegroundKeyboard: delay);
                FreezeSnapshot.ForceLayout();

                await FreezeSnapshot.FadeTo(0, 200, Easing.CubicOut);
                FreezeSnapshot.IsVisible = false;
            });
        };
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        // Sizes of zero or less return before _lastHeight is stored, so they never count as the
        // previous height.
        if (height <= 0 || width <= 0) return;

        // While at the bottom, a height change (say 800 to 500) schedules a scroll 50 ms later. If
        // fast typing opened the keyboard, or LastScrollY is positive, the typing flag is cleared
        // instead and no scroll happens.
        if (_isAtBottom && height != _lastHeight)
        {
            Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(50),
                () =>
                {
                    bool dismissForFastTyping = IsKeyBoardOpenByIntervalTyping || LastScrollY > 0;
                    if (dismissForFastTyping)
                    {
                        IsKeyBoardOpenByIntervalTyping = false;
                        return;
                    }
                    SafeScrollToUI();
                });
        }

        _lastHeight = height;
    }

    bool _isAtBottom = true;
    /// <summary>
    /// Starting at -1 makes the first real height always differ, so the first valid size can
    /// trigger a scroll.
    /// </summary>
    double _lastHeight = -1;

    protected override void PauseManagingInternalResources()
    {
        base.PauseManagingInternalResources();

        // Removes the handlers added in HandleManagingInternalResources, so a pause followed by a
        // resume leaves one subscription each.
        ChatMessageInput.KeyboardHideRequested -= ChatMessageInput_OnKeyboardHideRequested;
        ChatMessageInput.KeyboardShowRequested -= ChatMessageInput_OnKeyboardShowRequested;
    }

    protected override void ReleaseManagingInternalResources()
    {
        base.ReleaseManagingInternalResources();
    }

    protected override void HandleManagingInternalResources()
    {
        base.HandleManagingInternalResources();

        MessagingCenter.Subscribe<object, bool>(this, "showHideFrezzeLayout", async (s, isVisible) =>
        {
            if (!isVisible)
            {
                await Task.Yield();
            }
        });

        ChatMessageInput.KeyboardHideRequested += ChatMessageInput_OnKeyboardHideRequested;
        ChatMessageInput.KeyboardShowRequested += ChatMessageInput_OnKeyboardShowRequested;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        UpdateSendButtonState();
    }

    private async void ChatMessageInput_OnKeyboardShowRequested(object? sender, EventArgs e)
    {
        try
        {
            // There is nothing to keep in view if no messages exist or the user has scrolled away
            // from the bottom.
            if (MessagesStack.Children.Count == 0 || !_isAtBottom) return;
            await Task.Yield();
            // Sets bottom padding for the keyboard, waits 500 ms, scrolls down, unfreezes the
            // input and forces a relayout 50 ms later. Exceptions are swallowed because this async
            // void handler has no caller to catch them.
            CalculateKeyBoardHeight(75);

            await Task.Delay(500);

            await EnsureChatAtBottomAsync();
            await ChatMessageInput.SoftUnfreezeAsync();

            await Task.Delay(50);
            ForceRelayout();
        }
        catch
        {
            // ignored
        }
    }

    private async void ChatMessageInput_OnKeyboardHideRequested(object? sender, EventArgs e)
    {
        if (MessagesStack.Children.Count == 0 || !_isAtBottom) return;

        await EnsureChatAtBottomAsync();
        // For example, a ScrollY of 1200 stores 1250. Any positive value makes OnSizeAllocated
        // skip its delayed scroll.
        LastScrollY = ChatScroll.ScrollY + 50;
    }

    /// <summary>
    /// Unfocuses the chat box and clears the bottom padding to 0 before CalculateKeyboardHeight
    /// runs, then applies its result; left, top and right padding are kept.
    /// </summary>
    void CalculateKeyBoardHeight(int Height = 150)
    {
        ChatMessageInput.IsChatBoxFocused = false;
        ConversationThreadContentPage.Padding =
            new Thickness(ConversationThreadContentPage.Padding.Left,
                ConversationThreadContentPage.Padding.Top,
                ConversationThreadContentPage.Padding.Right,
                0);

        var keyboardHeight = CalculateKeyboardHeight(Height);

        ConversationThreadContentPage.Padding =
            new Thickness(ConversationThreadContentPage.Padding.Left,
                ConversationThreadContentPage.Padding.Top,
                ConversationThreadContentPage.Padding.Right,
                keyboardHeight);
    }

    protected override void OnNavigatedFrom(NavigatedFromEventArgs args)
    {
        base.OnNavigatedFrom(args);
    }

    protected override void OnDisappearing()
    {
        UpdateSendButtonState();
        base.OnDisappearing();
    }

    private void UpdateSendButtonState()
    {
    }
}

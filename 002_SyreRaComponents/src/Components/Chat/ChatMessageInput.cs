/*
 * The chat input is composed in code, and most bindable properties push their values straight into
 * private child views through change callbacks instead of XAML bindings. Text and focus changes
 * come in through the internal OnEditor methods: focus sets IsChatBoxFocused and raises the
 * keyboard events, and text is scanned for a trailing "@" mention that opens, searches or closes
 * the mention list. Layout size changes are reported through OnWebRenderDelay, and the send
 * button's enabled state is recalculated whenever either of its two flags changes.
 */
using System.Collections;
using System.Windows.Input;

namespace Components.Chat
{
    /// <summary>
    /// The box at the foot of a conversation: attached images (each removable), InnerContent (the
    /// page's send options), the add-image button, the message editor bound two-way to
    /// MessageText, and the send button, enabled while IsMessageValid and not IsSendingNewMessage.
    /// Typing "@" opens MentionUsersView with MentionUsers: the text after the "@" searches them,
    /// a space or removing the "@" closes it, and a tapped user goes to
    /// MentionUserSelectedCommand.
    /// </summary>
    public class ChatMessageInput : ContentView
    {
        /// <summary>
        /// Two-way, because the editor writes typed text back through this property to the view
        /// model.
        /// </summary>
        public static readonly BindableProperty MessageTextProperty = BindableProperty.Create(nameof(MessageText), typeof(string), typeof(ChatMessageInput), null, BindingMode.TwoWay);
        /// <summary>
        /// Setting Images refills the thumbnail strip through BindableLayout, one
        /// CreateImageThumbnail view per item.
        /// </summary>
        public static readonly BindableProperty ImagesProperty = BindableProperty.Create(nameof(Images), typeof(IEnumerable), typeof(ChatMessageInput), null, BindingMode.TwoWay,
            propertyChanged: (bindable, _, newValue) => BindableLayout.SetItemsSource(((ChatMessageInput)bindable)._imagesView, (IEnumerable)newValue));
        /// <summary>
        /// The view model replaces MentionUsers after a reset or search command, and each
        /// replacement rebuilds the mention list.
        /// </summary>
        public static readonly BindableProperty MentionUsersProperty = BindableProperty.Create(nameof(MentionUsers), typeof(IEnumerable), typeof(ChatMessageInput), null, BindingMode.TwoWay,
            propertyChanged: (bindable, _, newValue) => BindableLayout.SetItemsSource(((ChatMessageInput)bindable)._mentionUsersList, (IEnumerable)newValue));
        /// <summary>
        /// InitialMentionUsers is only checked for having at least one element before mention mode
        /// may open.
        /// </summary>
        public static readonly BindableProperty InitialMentionUsersProperty = BindableProperty.Create(nameof(InitialMentionUsers), typeof(IEnumerable), typeof(ChatMessageInput), null, BindingMode.TwoWay);
        /// <summary>
        /// This flag drives the mention list's visibility directly, so setting it from the view
        /// model opens or closes the list too.
        /// </summary>
        public static readonly BindableProperty IsMentioningInProgressProperty = BindableProperty.Create(nameof(IsMentioningInProgress), typeof(bool), typeof(ChatMessageInput), false, BindingMode.TwoWay,
            propertyChanged: (bindable, _, newValue) => ((ChatMessageInput)bindable).MentionUsersView.IsVisible = (bool)newValue);
        /// <summary>
        /// This holds the index of the "@" that opened the current mention; it is written when
        /// mention mode opens.
        /// </summary>
        public static readonly BindableProperty MentioningStartPositionProperty = BindableProperty.Create(nameof(MentioningStartPosition), typeof(int), typeof(ChatMessageInput), 0, BindingMode.TwoWay);
        /// <summary>
        /// IsMessageValid and IsSendingNewMessage both recompute the send button, because it
        /// depends on the pair.
        /// </summary>
        public static readonly BindableProperty IsMessageValidProperty = BindableProperty.Create(nameof(IsMessageValid), typeof(bool), typeof(ChatMessageInput), false, BindingMode.TwoWay,
            propertyChanged: (bindable, _, _) => ((ChatMessageInput)bindable).UpdateSendButton());
        public static readonly BindableProperty IsSendingNewMessageProperty = BindableProperty.Create(nameof(IsSendingNewMessage), typeof(bool), typeof(ChatMessageInput), false, BindingMode.TwoWay,
            propertyChanged: (bindable, _, _) => ((ChatMessageInput)bindable).UpdateSendButton());
        public static readonly BindableProperty IsChatBoxFocusedProperty = BindableProperty.Create(nameof(IsChatBoxFocused), typeof(bool), typeof(ChatMessageInput), false, BindingMode.TwoWay);
        public static readonly BindableProperty AddImageCommandProperty = BindableProperty.Create(nameof(AddImageCommand), typeof(ICommand), typeof(ChatMessageInput), null, BindingMode.TwoWay);
        public static readonly BindableProperty RemoveImageCommandProperty = BindableProperty.Create(nameof(RemoveImageCommand), typeof(ICommand), typeof(ChatMessageInput), null, BindingMode.TwoWay);
        public static readonly BindableProperty SendNewMessageCommandProperty = BindableProperty.Create(nameof(SendNewMessageCommand), typeof(ICommand), typeof(ChatMessageInput), null, BindingMode.TwoWay);
        public static readonly BindableProperty SearchMentionUsersCommandProperty = BindableProperty.Create(nameof(SearchMentionUsersCommand), typeof(ICommand), typeof(ChatMessageInput), null, BindingMode.TwoWay);
        public static readonly BindableProperty ResetMentionUsersCommandProperty = BindableProperty.Create(nameof(ResetMentionUsersCommand), typeof(ICommand), typeof(ChatMessageInput), null, BindingMode.TwoWay);
        public static readonly BindableProperty MentionUserSelectedCommandProperty = BindableProperty.Create(nameof(MentionUserSelectedCommand), typeof(ICommand), typeof(ChatMessageInput), null, BindingMode.TwoWay);
        /// <summary>
        /// InnerContent goes into a wrapper that already holds its place in the layout, so it can
        /// be swapped at any time.
        /// </summary>
        public static readonly BindableProperty InnerContentProperty = BindableProperty.Create(nameof(InnerContent), typeof(View), typeof(ChatMessageInput), null,
            propertyChanged: (bindable, _, newValue) => ((ChatMessageInput)bindable)._innerContent.Content = (View)newValue);

        private readonly VerticalStackLayout _mentionUsersList = new();
        private readonly HorizontalStackLayout _imagesView = new() { Spacing = 8 };
        private readonly ContentView _innerContent = new();
        /// <summary>
        /// The send button starts disabled, which matches IsMessageValid defaulting to false.
        /// </summary>
        private readonly Button _sendButton = new() { Text = "Send", IsEnabled = false, VerticalOptions = LayoutOptions.End };

        public ChatMessageInput()
        {
            MessageEditorView = new MessageEditor(this) { Placeholder = "Message" };
            // The binding's source is this control, so the editor and MessageText stay in step in
            // both directions.
            MessageEditorView.SetBinding(Editor.TextProperty, new Binding(nameof(MessageText), BindingMode.TwoWay, source: this));
            MessageEditorView.SubscribeToEvents();

            // The mention list is capped at 200 high and scrolls beyond that; it stays hidden
            // until a mention opens.
            MentionUsersView = new ScrollView { Content = _mentionUsersList, MaximumHeightRequest = 200, IsVisible = false };
            // Item templates are set once here; only the item sources change later.
            BindableLayout.SetItemTemplate(_mentionUsersList, new DataTemplate(CreateMentionUserRow));
            BindableLayout.SetItemTemplate(_imagesView, new DataTemplate(CreateImageThumbnail));

            var addImageButton = new Button { Text = "+", VerticalOptions = LayoutOptions.End };
            // Both buttons run their command with a null parameter and only when CanExecute allows
            // it.
            addImageButton.Clicked += (_, _) => Run(AddImageCommand, null);
            _sendButton.Clicked += (_, _) => Run(SendNewMessageCommand, null);

            var inputRow = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) }, ColumnSpacing = 8, Padding = new Thickness(8) };
            inputRow.Add(addImageButton, 0);
            inputRow.Add(MessageEditorView, 1);
            inputRow.Add(_sendButton, 2);

            // Top to bottom: mention list, thumbnail strip, inner content and the input row, so
            // suggestions appear above the editor.
            Content = new VerticalStackLayout
            {
                Children = { MentionUsersView, new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = _imagesView }, _innerContent, inputRow }
            };
            // Every size change reports the current focus state through OnWebRenderDelay.
            SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// Raised when the message box gains focus and the keyboard comes up.
        /// </summary>
        public event EventHandler KeyboardShowRequested;

        /// <summary>
        /// Raised when the message box loses focus and the keyboard goes away.
        /// </summary>
        public event EventHandler KeyboardHideRequested;

        /// <summary>
        /// Called each time the box has been laid out at a new size (first render, keyboard up or
        /// down), with whether the message box has focus.
        /// </summary>
        public Action<bool> OnWebRenderDelay { get; set; }

        public MessageEditor MessageEditorView { get; }

        public View MentionUsersView { get; }

        public string MessageText { get => (string)GetValue(MessageTextProperty); set => SetValue(MessageTextProperty, value); }
        public IEnumerable Images { get => (IEnumerable)GetValue(ImagesProperty); set => SetValue(ImagesProperty, value); }
        public IEnumerable MentionUsers { get => (IEnumerable)GetValue(MentionUsersProperty); set => SetValue(MentionUsersProperty, value); }
        public IEnumerable InitialMentionUsers { get => (IEnumerable)GetValue(InitialMentionUsersProperty); set => SetValue(InitialMentionUsersProperty, value); }
        public bool IsMentioningInProgress { get => (bool)GetValue(IsMentioningInProgressProperty); set => SetValue(IsMentioningInProgressProperty, value); }
        public int MentioningStartPosition { get => (int)GetValue(MentioningStartPositionProperty); set => SetValue(MentioningStartPositionProperty, value); }
        public bool IsMessageValid { get => (bool)GetValue(IsMessageValidProperty); set => SetValue(IsMessageValidProperty, value); }
        public bool IsSendingNewMessage { get => (bool)GetValue(IsSendingNewMessageProperty); set => SetValue(IsSendingNewMessageProperty, value); }
        public bool IsChatBoxFocused { get => (bool)GetValue(IsChatBoxFocusedProperty); set => SetValue(IsChatBoxFocusedProperty, value); }
        public ICommand AddImageCommand { get => (ICommand)GetValue(AddImageCommandProperty); set => SetValue(AddImageCommandProperty, value); }
        public ICommand RemoveImageCommand { get => (ICommand)GetValue(RemoveImageCommandProperty); set => SetValue(RemoveImageCommandProperty, value); }
        public ICommand SendNewMessageCommand { get => (ICommand)GetValue(SendNewMessageCommandProperty); set => SetValue(SendNewMessageCommandProperty, value); }
        public ICommand SearchMentionUsersCommand { get => (ICommand)GetValue(SearchMentionUsersCommandProperty); set => SetValue(SearchMentionUsersCommandProperty, value); }
        public ICommand ResetMentionUsersCommand { get => (ICommand)GetValue(ResetMentionUsersCommandProperty); set => SetValue(ResetMentionUsersCommandProperty, value); }
        public ICommand MentionUserSelectedCommand { get => (ICommand)GetValue(MentionUserSelectedCommandProperty); set => SetValue(MentionUserSelectedCommandProperty, value); }
        public View InnerContent { get => (View)GetValue(InnerContentProperty); set => SetValue(InnerContentProperty, value); }

        /// <summary>
        /// Measures the box again once the keyboard has resized the page.
        /// </summary>
        public async Task SoftUnfreezeAsync()
        {
            // Yielding lets layout work already queued go first, so the new measure sees the
            // resized page.
            await Task.Yield();
            InvalidateMeasure();
        }

        /// <summary>
        /// The mention being typed at the end of <paramref name="text"/>: the position of its "@"
        /// (at the start or after white space) and the text typed after it; null when the text
        /// does not end in a mention.
        /// </summary>
        public static (int Start, string Search)? FindMention(string text)
        {
            // Null or empty text never holds a mention.
            if (string.IsNullOrEmpty(text)) return null;

            // Only the last "@" counts. "hi @ann" gives start 3, since the character before it is
            // a space, and search "ann", returning (3, "ann"); "mail a@b" returns null because "a"
            // precedes the "@".
            var start = text.LastIndexOf('@');
            if (start < 0 || start > 0 && !char.IsWhiteSpace(text[start - 1])) return null;

            // The search is everything after the "@": "hi @" gives (3, ""), while "@ann smith"
            // returns null because a space ends the mention.
            var search = text[(start + 1)..];
            return search.Any(char.IsWhiteSpace) ? null : (start, search);
        }

        /// <summary>
        /// Focus is recorded before the event is raised, so handlers read the new IsChatBoxFocused
        /// value.
        /// </summary>
        internal void OnEditorFocusChanged(bool isFocused)
        {
            IsChatBoxFocused = isFocused;
            (isFocused ? KeyboardShowRequested : KeyboardHideRequested)?.Invoke(this, EventArgs.Empty);
        }

        internal void OnEditorTextChanged(string text)
        {
            var mention = FindMention(text);

            if (mention is null)
            {
                IsMentioningInProgress = false;
                return;
            }

            if (!IsMentioningInProgress)
            {
                // Only the first element is probed; a null or empty list leaves mention mode
                // closed, and this keystroke ends here without searching.
                if (InitialMentionUsers is null || !InitialMentionUsers.GetEnumerator().MoveNext()) return;

                // The start is recorded only when mention mode opens, so later keystrokes in the
                // same mention keep it.
                MentioningStartPosition = mention.Value.Start;
                IsMentioningInProgress = true;
                Run(ResetMentionUsersCommand, null);
            }

            if (mention.Value.Search.Length > 0) Run(SearchMentionUsersCommand, mention.Value.Search);
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // A zero or negative height, as before the first layout, is not reported.
            if (Height <= 0) return;

            OnWebRenderDelay?.Invoke(IsChatBoxFocused);
        }

        private void UpdateSendButton()
        {
            // For example, a valid message that is still sending leaves the button disabled,
            // preventing a second send.
            _sendButton.IsEnabled = IsMessageValid && !IsSendingNewMessage;
        }

        private View CreateMentionUserRow()
        {
            var label = new Label { Padding = new Thickness(12, 8) };
            label.SetBinding(Label.TextProperty, "Description");
            var tap = new TapGestureRecognizer();
            // The label's binding context is the mention user item supplied by BindableLayout, and
            // that item is what the command receives.
            tap.Tapped += (_, _) => Run(MentionUserSelectedCommand, label.BindingContext);
            label.GestureRecognizers.Add(tap);
            return label;
        }

        private View CreateImageThumbnail()
        {
            var image = new Microsoft.Maui.Controls.Image { WidthRequest = 60, HeightRequest = 60, Aspect = Aspect.AspectFill };
            // Each item's Image property is turned into an image source through the shared
            // BytesToImageSourceConverter.
            image.SetBinding(Microsoft.Maui.Controls.Image.SourceProperty, new Binding("Image", converter: BytesToImage));
            var remove = new Button { Text = "x", HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Padding = 0, WidthRequest = 24, HeightRequest = 24 };
            var thumbnail = new Grid { Children = { image, remove } };
            // The thumbnail's binding context is its image item, so the remove command receives
            // the item to take out of Images.
            remove.Clicked += (_, _) => Run(RemoveImageCommand, thumbnail.BindingContext);
            return thumbnail;
        }

        /// <summary>
        /// One static converter instance serves every thumbnail of every input.
        /// </summary>
        private static readonly IValueConverter BytesToImage = new SyreRa.Components.Converters.BytesToImageSourceConverter();

        /// <summary>
        /// A null command, or one whose CanExecute returns false, makes the call a no-op.
        /// </summary>
        private static void Run(ICommand command, object parameter)
        {
            if (command?.CanExecute(parameter) == true) command.Execute(parameter);
        }
    }
}

using SyreRa.Components.DataEntry;

namespace Components.Chat
{
    /// <summary>
    /// The message box of ChatMessageInput. While subscribed (SubscribeToEvents, undone by
    /// ClearSubscribedEvents) its focus changes ask the page to make room for the keyboard or give
    /// it back, and its text changes drive the mention search.
    /// </summary>
    public class MessageEditor : ChatEditor
    {
        private readonly ChatMessageInput _owner;

        public MessageEditor(ChatMessageInput owner)
        {
            _owner = owner;
        }

        public void SubscribeToEvents()
        {
            ClearSubscribedEvents();
            Focused += OnFocused;
            Unfocused += OnUnfocused;
            TextChanged += OnTextChanged;
        }

        public void ClearSubscribedEvents()
        {
            Focused -= OnFocused;
            Unfocused -= OnUnfocused;
            TextChanged -= OnTextChanged;
        }

        private void OnFocused(object sender, FocusEventArgs e) => _owner.OnEditorFocusChanged(true);

        private void OnUnfocused(object sender, FocusEventArgs e) => _owner.OnEditorFocusChanged(false);

        private void OnTextChanged(object sender, TextChangedEventArgs e) => _owner.OnEditorTextChanged(e.NewTextValue);
    }
}

/*
 * A label that renders ChatText as HTML by copying it into Text; MentionList is held as a bindable
 * value with no change callback.
 */
using System.Collections;

namespace SyreRa.Components.Labels;

/// <summary>
/// Label for a chat message: ChatText is the message (HTML), MentionList the users it mentions.
/// </summary>
public class ChatTextLabel : Label
{
    public static readonly BindableProperty ChatTextProperty = BindableProperty.Create(nameof(ChatText),
        typeof(string), typeof(ChatTextLabel), null, propertyChanged: OnChatTextChanged);

    public static readonly BindableProperty MentionListProperty = BindableProperty.Create(nameof(MentionList),
        typeof(IEnumerable), typeof(ChatTextLabel));

    public ChatTextLabel()
    {
        // Set once here, so every later Text value, ChatText included, is read as HTML.
        TextType = TextType.Html;
    }

    public string ChatText
    {
        get => (string)GetValue(ChatTextProperty);
        set => SetValue(ChatTextProperty, value);
    }

    public IEnumerable MentionList
    {
        get => (IEnumerable)GetValue(MentionListProperty);
        set => SetValue(MentionListProperty, value);
    }

    /// <summary>
    /// Copies the new value unchanged into Text, so any markup in it is rendered.
    /// </summary>
    private static void OnChatTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((ChatTextLabel)bindable).Text = (string)newValue;
    }
}

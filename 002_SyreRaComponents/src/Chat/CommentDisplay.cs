/*
 * Shows the SelectedComment of its inherited binding context as a ChatTextLabel, which takes both
 * the text and the mention list, with a date line beneath it. The content paths reach through
 * SelectedComment, while the date's visibility is bound to this control itself.
 */
using SyreRa.Components.Labels;

namespace SyreRa.Components.Chat;

/// <summary>
/// Shows the page's SelectedComment: its text and, with ShowCommentDate, its formatted date.
/// </summary>
public class CommentDisplay : ContentView
{
    /// <summary>
    /// The default is true, so the date shows unless it is turned off.
    /// </summary>
    public static readonly BindableProperty ShowCommentDateProperty = BindableProperty.Create(nameof(ShowCommentDate),
        typeof(bool), typeof(CommentDisplay), true);

    public CommentDisplay()
    {
        var text = new ChatTextLabel { LineBreakMode = LineBreakMode.WordWrap };
        text.SetBinding(ChatTextLabel.ChatTextProperty, "SelectedComment.CommentText");
        text.SetBinding(ChatTextLabel.MentionListProperty, "SelectedComment.MentionList");

        var date = new Label();
        date.SetBinding(Label.TextProperty, "SelectedComment.CommentDateTimeFormatted");
        // The source is this control, so visibility follows ShowCommentDate rather than a property
        // of the view model.
        date.SetBinding(IsVisibleProperty, new Binding(nameof(ShowCommentDate), source: this));

        Content = new VerticalStackLayout { Children = { text, date } };
    }

    public bool ShowCommentDate
    {
        get => (bool)GetValue(ShowCommentDateProperty);
        set => SetValue(ShowCommentDateProperty, value);
    }
}

using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.UI.ContentViews.MainTabs.Projects.PurchaseOrders;

/// <summary>
/// The purchase order details page's latest comment: who wrote it and when (in the user's date
/// format), its text, and one button per attachment, which passes the attachment's index and the
/// comment's attachment list to CommentAttachmentSelectedCommand.
/// </summary>
public class LatestCommentDisplay : ContentView
{
    private Comment _commentToDisplay;

    public DateFormat UserDateFormat { get; set; }

    public ICommand CommentAttachmentSelectedCommand { get; set; }

    public Comment CommentToDisplay
    {
        get => _commentToDisplay;
        set
        {
            _commentToDisplay = value;
            Content = value is null ? null : BuildContent(value);
        }
    }

    private View BuildContent(Comment comment)
    {
        var layout = new VerticalStackLayout
        {
            Children =
            {
                new Label { Text = $"{comment.UserInfoData?.FirstName} {comment.UserInfoData?.LastName}".Trim() },
                new Label { Text = comment.CommentDateTime.ToString(UserDateFormat) },
                new Label { Text = comment.CommentText, LineBreakMode = LineBreakMode.WordWrap }
            }
        };

        var attachments = comment.FileAttachmentList ?? new List<FileAttachment>();
        for (var index = 0; index < attachments.Count; index++)
        {
            var attachmentIndex = index;
            var button = new Button { Text = attachments[index].FileAttachmentName };
            button.Clicked += (_, _) => CommentAttachmentSelectedCommand?.Execute((attachmentIndex, attachments));
            layout.Children.Add(button);
        }

        return layout;
    }
}

using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Core.Entities.Responses.Comments;

public class Comment : CommentItem
{
    public bool IsCommentByCurrentUser { get; set; }

    public UserInfo UserInfoData { get; set; }

    public string CommentDateTimeFormatted { get; set; }

    public bool HasQABadge { get; set; }

    public string QABadge { get; set; }

    public ImageSource ClientIconSource { get; set; }

    public ImageSource PartnerIconSource { get; set; }

    public string CommentText { get; set; }

    public List<CommentMention> MentionList { get; set; }

    public bool IsCommentText { get; set; }

    public bool HasAttachments { get; set; }

    public bool IsPending { get; set; }

    public int CommentOId { get; set; }

    public CommentType CommentTypeId { get; set; }

    public bool IsVisibleToClient { get; set; }

    public bool IsVisibleToPartner { get; set; }


    public bool CommentMovedTextExists { get; set; }

    public bool IsQuestion { get; set; }

    public int CommentFK { get; set; }

    public List<FileAttachment> FileAttachmentList { get; set; }
}

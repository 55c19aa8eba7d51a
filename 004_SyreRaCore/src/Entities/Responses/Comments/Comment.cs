/*
 * A comment row of a conversation, built either by copying a comment from the server or from the
 * question or answer half of a ConversationThread. Both filling constructors set the data fields
 * first and then call SetRowValues, which works out the display fields: the formatted time, the
 * text and attachment flags, and the client and partner visibility icons. The parameterless
 * constructor runs none of this, so those display fields stay unset until something assigns them.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Core.Entities.Responses.Comments;

public class Comment : CommentItem
{
    public Comment()
    {
    }

    // A comment of a thread as the server sends it, with what its row shows worked out.
    public Comment(Comment comment)
    {
        CommentOId = comment.CommentOId;
        CommentFK = comment.CommentFK;
        CommentTypeId = comment.CommentTypeId;
        CommentText = comment.CommentText;
        CommentDateTime = comment.CommentDateTime;
        UserInfoData = comment.UserInfoData;
        // A null list becomes an empty one here, so SetRowValues can read
        // FileAttachmentList.Count. IsCommentByCurrentUser, IsPending and the QA badge fields are
        // not copied and keep their defaults.
        MentionList = comment.MentionList ?? [];
        FileAttachmentList = comment.FileAttachmentList ?? [];
        IsVisibleToClient = comment.IsVisibleToClient;
        IsVisibleToPartner = comment.IsVisibleToPartner;
        CommentMovedTextExists = comment.CommentMovedTextExists;
        IsQuestion = comment.IsQuestion;
        SetRowValues();
    }

    // The question (isQuestion) or the answer of a question-and-answer thread, badged Q or A.
    public Comment(ConversationThread thread, bool isQuestion)
    {
        // CommentTypeId is Question for both the question and the answer. CommentOId and CommentFK
        // stay 0, and both visibility flags stay false, so the off icons show.
        IsQuestion = isQuestion;
        CommentTypeId = CommentType.Question;
        CommentText = isQuestion ? thread.QuestionText : thread.AnswerText;
        CommentDateTime = isQuestion ? thread.QuestionDateTime : thread.AnswerDateTime;
        UserInfoData = isQuestion ? thread.QuestionUserInfo : thread.AnswerUserInfo;
        MentionList = [];
        FileAttachmentList = [];
        HasQABadge = true;
        QABadge = isQuestion ? "Q" : "A";
        SetRowValues();
    }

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

    private void SetRowValues()
    {
        // The invariant culture keeps the AM/PM designator fixed, so 14:05 gives "2:05 PM" and
        // 09:30 gives "9:30 AM".
        CommentDateTimeFormatted = CommentDateTime.ToString("h:mm tt", System.Globalization.CultureInfo.InvariantCulture);
        // Null text and empty text both give false.
        IsCommentText = !string.IsNullOrEmpty(CommentText);
        HasAttachments = FileAttachmentList.Count > 0;
        // Each file name string converts implicitly to an ImageSource.
        ClientIconSource = IsVisibleToClient ? "ic_clients_on.png" : "ic_clients_off.png";
        PartnerIconSource = IsVisibleToPartner ? "ic_partners_on.png" : "ic_partners_off.png";
    }
}

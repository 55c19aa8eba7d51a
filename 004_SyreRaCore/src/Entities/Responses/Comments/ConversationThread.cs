using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Core.Entities.Responses.Comments;

/// <summary>
/// A question with its answer and the comments that follow.
/// </summary>
public class ConversationThread
{
    public string QuestionText { get; set; }
    public UserInfo QuestionUserInfo { get; set; }
    public DateTime QuestionDateTime { get; set; }
    public string AnswerText { get; set; }
    public UserInfo AnswerUserInfo { get; set; }
    public DateTime AnswerDateTime { get; set; }
    public List<Comment> CommentMobileList { get; set; }
}

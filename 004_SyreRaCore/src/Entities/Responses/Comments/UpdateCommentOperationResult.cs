namespace SyreRa.Core.Entities.Responses.Comments;

public class UpdateCommentOperationResult
{
    public bool ValidationError { get; set; }

    public string ConversationMentionsList { get; set; }

    public bool FileAttachmentsHasError { get; set; }
}

/*
 * Result of saving a comment: the base OperationResult plus an attachment error flag, the mention
 * list, and the partner lists and visibility types.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Core.Entities.Responses.Comments;

public class UpdateCommentOperationResult : OperationResult
{
    public bool FileAttachmentsHasError { get; set; }

    public List<AssignableUser> ConversationMentionsList { get; set; }

    /// <summary>
    /// ConversationVisibilitySettings reads this member and the next three, and there it turns null
    /// lists into empty ones.
    /// </summary>
    public List<UserInfo> ConversationPartners { get; set; }

    public List<UserInfo> ProjectPartners { get; set; }

    public ConversationVisibilityType PartnerConversationVisibilityType { get; set; }

    public ConversationVisibilityType ClientConversationVisibilityType { get; set; }
}

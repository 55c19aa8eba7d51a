/*
 * Who can see a conversation: its partners, the project's partners, and the visibility types that
 * apply to partners and to clients, which can be built from an UpdateCommentOperationResult.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.Core.Entities.Responses.Authentication;

public class ConversationVisibilitySettings
{
    public ConversationVisibilitySettings()
    {
    }

    // The settings the server returns for a conversation or comment.
    public ConversationVisibilitySettings(UpdateCommentOperationResult result)
    {
        // A null list becomes an empty one so callers can enumerate it safely, while a non-null
        // list is shared with result rather than copied.
        ConversationPartners = result.ConversationPartners ?? [];
        ProjectPartners = result.ProjectPartners ?? [];
        PartnerConversationVisibilityType = result.PartnerConversationVisibilityType;
        ClientConversationVisibilityType = result.ClientConversationVisibilityType;
    }

    public List<UserInfo> ConversationPartners { get; set; }

    public List<UserInfo> ProjectPartners { get; set; }

    public ConversationVisibilityType PartnerConversationVisibilityType { get; set; }

    public ConversationVisibilityType ClientConversationVisibilityType { get; set; }
}

using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Authentication;

public class ConversationVisibilitySettings
{
    public List<UserInfo> ConversationPartners { get; set; }

    public List<UserInfo> ProjectPartners { get; set; }

    public ConversationVisibilityType PartnerConversationVisibilityType { get; set; }

    public ConversationVisibilityType ClientConversationVisibilityType { get; set; }
}

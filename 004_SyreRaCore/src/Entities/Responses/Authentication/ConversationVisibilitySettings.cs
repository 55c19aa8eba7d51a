namespace SyreRa.Core.Entities.Responses.Authentication;

public class ConversationVisibilitySettings
{
    public List<UserInfo> ConversationPartners { get; set; }

    public string ProjectPartners { get; set; }

    public string ClientConversationVisibilityType { get; set; }

    public string PartnerConversationVisibilityType { get; set; }
}

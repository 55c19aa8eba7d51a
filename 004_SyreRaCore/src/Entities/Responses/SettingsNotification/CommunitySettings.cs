/*
 * Holds the community URL, the user's access to it and the web view choice.
 */
namespace SyreRa.Core.Entities.Responses.SettingsNotification;

public class CommunitySettings
{
    public bool UserHasAccessToCommunity { get; set; }

    public bool ShouldOpenInWebView { get; set; }

    public string CommunityUrl { get; set; }
}

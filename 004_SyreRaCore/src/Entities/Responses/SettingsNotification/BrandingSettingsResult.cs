/*
 * Returns the contractor's branding: display name, app icon link, deep linking page link, and
 * whether any branding exists.
 */
namespace SyreRa.Core.Entities.Responses.SettingsNotification;

public class BrandingSettingsResult
{
    public string ContractorDeepLinkingPageUrl { get; set; }

    public string ContractorAppIconUrl { get; set; }

    public string ContractorDisplayName { get; set; }

    public bool HasBranding { get; set; }
}

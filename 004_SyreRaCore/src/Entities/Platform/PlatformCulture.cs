namespace SyreRa.Core.Entities.Platform;

/// <summary>
/// A platform culture name split into its language and locale parts: "pt-BR" and "pt_BR" give
/// LanguageCode "pt" and LocaleCode "BR"; a name without a separator gives an empty LocaleCode.
/// </summary>
public class PlatformCulture
{
    public PlatformCulture(string platformCultureString)
    {
        if (string.IsNullOrEmpty(platformCultureString))
        {
            throw new ArgumentException("Expected culture identifier", nameof(platformCultureString));
        }

        PlatformString = platformCultureString.Replace("_", "-");
        var dashIndex = PlatformString.IndexOf("-", StringComparison.Ordinal);
        if (dashIndex > 0)
        {
            LanguageCode = PlatformString[..dashIndex];
            LocaleCode = PlatformString[(dashIndex + 1)..];
        }
        else
        {
            LanguageCode = PlatformString;
            LocaleCode = string.Empty;
        }
    }

    public string PlatformString { get; }

    public string LanguageCode { get; }

    public string LocaleCode { get; }

    public override string ToString() => PlatformString;
}

namespace SyreRa.Components.Resources;

/// <summary>
/// Image names the converters hand to an Image source.
/// </summary>
public static class AppResources
{
    public const string Confirmed_Image = "ic_confirmed.png";
    public const string Unconfirmed_Image = "ic_unconfirmed.png";
}

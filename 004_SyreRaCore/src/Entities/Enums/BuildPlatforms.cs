namespace SyreRa.Core.Entities.Enums;

/// <summary>
/// The platform the app was built for. IOS and Droid are other names the code uses for iOS and
/// Android.
/// </summary>
public enum BuildPlatforms
{
    Android,
    iOS,
    UnitTests,
    IOS = iOS,
    Droid = Android
}

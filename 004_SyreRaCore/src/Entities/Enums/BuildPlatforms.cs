namespace SyreRa.Core.Entities.Enums;

public enum BuildPlatforms
{
    Android,
    iOS,
    UnitTests,
    IOS,
    Droid
}

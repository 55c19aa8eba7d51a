using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Shared;

/// <summary>
/// The build the app was made with: its configuration (Debug, Release, ...) and platform.
/// </summary>
public class MSBuildConfiguration
{
    public BuildConfigurations Configuration { get; set; }

    public BuildPlatforms Platform { get; set; }
}

namespace Core.Entities.Shared.Strings;

/// <summary>
/// Names the string resources of Resources.resx: ResourceManager finds them by this type's full
/// name, which the build gives the embedded resource.
/// </summary>
public class Resources
{
}

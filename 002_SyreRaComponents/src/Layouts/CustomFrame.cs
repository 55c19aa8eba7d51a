namespace SyreRa.Components.Layouts;

/// <summary>
/// Frame that the platform raises above its neighbours when it has a shadow.
/// </summary>
public class CustomFrame : Frame
{
}

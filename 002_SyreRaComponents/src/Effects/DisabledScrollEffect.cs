namespace SyreRa.Components.Effects;

/// <summary>
/// Shared side of the effect that stops a list from scrolling; MauiProgram maps it to the
/// platform effect of the same name.
/// </summary>
public class DisabledScrollEffect : RoutingEffect
{
}

namespace SyreRa.Components.Effects;

/// <summary>
/// Shared side of the effect that applies FontWeight.FontWeight to a text view.
/// </summary>
public class FontWeightEffect : RoutingEffect
{
}

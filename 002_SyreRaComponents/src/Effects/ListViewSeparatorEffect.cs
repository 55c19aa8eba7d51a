namespace SyreRa.Components.Effects;

/// <summary>
/// Shared side of the list separator effect; ListViewSeparator adds it to a list when a
/// separator margin is set.
/// </summary>
public class ListViewSeparatorEffect : RoutingEffect
{
}

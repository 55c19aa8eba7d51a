namespace SyreRa.Components.Effects;

/// <summary>
/// Shared side of the effect that keeps a conversation list at its newest rows.
/// </summary>
public class ConversationListViewAutoScrollEffect : RoutingEffect
{
}

/*
 * Declares an Android platform effect whose attach, detach and Init members all have empty bodies.
 */
using Microsoft.Maui.Controls.Platform;

namespace SyreRa.Components.Android.Renderers.Effects;

public class DisabledScrollEffect:PlatformEffect
{
    protected override void OnAttached()
    {
    }

    protected override void OnDetached()
    {
    }

    internal static void Init()
    {
    }
}

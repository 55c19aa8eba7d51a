/*
 * Makes the native Android ListView stack its rows from the bottom and keep scrolling to the
 * newest one, then hides an optional overlay view tied to the MAUI list.
 */
using SyreRa.Components.Android.Renderers.Effects;
using SyreRa.Components.Effects;
using Android.Widget;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;
using static Microsoft.Maui.Easing;
using ListView = Android.Widget.ListView;

namespace SyreRa.Components.Android.Renderers.Effects;

public class ConversationListViewAutoScrollEffect:PlatformEffect
{
    protected override void OnAttached()
    {
        if (Control is not ListView listView)
            return;

        // This must be set here at runtime (not in XAML)
        listView.StackFromBottom = true;

        // Set the TranscriptMode to auto scroll to the bottom
        listView.TranscriptMode = TranscriptMode.AlwaysScroll;

        var view = Element as Microsoft.Maui.Controls.ListView;
        // When GetOverlayVisual returns null, no overlay work is queued.
        var overlay = ListViewAutoScrollEffect.GetOverlayVisual(view!);

        if (overlay is not null)
        {
            // The fade is started and the overlay hidden on the main thread, since both touch UI
            // elements.
            Device.BeginInvokeOnMainThread(() =>
            {
                overlay.FadeTo(0, 250, CubicIn);
                overlay.IsVisible = false;
            });
        }
    }

    protected override void OnDetached()
    {
        
    }

    internal static void Init()
    {
    }
}

/*
 * Gives MAUI buttons a MaterialButton look with a fixed faint ripple and no auto-caps, both set
 * once when the native view is connected. Its own mapper copies ButtonHandler.Mapper and replaces
 * the TextColor and Padding entries. The parameterless constructor hands that mapper to the base,
 * so these methods run whenever the matching properties change.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Widget;
using Google.Android.Material.Button;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Button = Microsoft.Maui.Controls.Button;
using Color = Android.Graphics.Color;


namespace SyreRa.Components.Android.Handlers
{
    /// <summary>
    /// Enhanced Androidspecifik handler for Button der matcher flat + spaced buttons.
    /// Bruger MaterialButton og justerer ripple/tekstfarve i kode så den matcher FlatButtonStyle.
    /// </summary>
    public class EnhancedButtonHandler : ButtonHandler
    {
        // Parameterløs ctor bruges af handler mapping
        public EnhancedButtonHandler() : base(Mapper)
        {
        }

        protected override void ConnectHandler(MaterialButton platformView)
        {
            base.ConnectHandler(platformView);
            // Sæt ripple som på styles.xml (11000000 for #11000000)
            platformView.RippleColor = ColorStateList.ValueOf(Color.ParseColor("#11000000"));
            //Fjern auto-caps
            platformView.SetAllCaps(false);
        }

        public static void MapTextColor(EnhancedButtonHandler handler, Button button)
        {
            // A null TextColor leaves the native color as it was rather than resetting it.
            if (button.TextColor is not null)
            {
                (handler.PlatformView as TextView)?.SetTextColor(button.TextColor.ToPlatform());
            }
        }

        public static void MapPadding(EnhancedButtonHandler handler, Button button)
        {
            // Plain Buttons get no padding from this entry, because it replaces the base Padding
            // mapping.
            if (button is not SyreRa.Components.Buttons.EnhancedButton enhanced)
            {
                return;
            }

            var padding = enhanced.Padding;
            // ToPixels scales device-independent units by screen density and the cast truncates: a
            // padding of 10 at density 2.75 gives 27.5, then 27 pixels.
            handler.PlatformView?.SetPadding(
                (int)handler.Context.ToPixels(padding.Left),
                (int)handler.Context.ToPixels(padding.Top),
                (int)handler.Context.ToPixels(padding.Right),
                (int)handler.Context.ToPixels(padding.Bottom));
        }

        public new static IPropertyMapper<Button, EnhancedButtonHandler> Mapper = new PropertyMapper<Button, EnhancedButtonHandler>(ButtonHandler.Mapper)
        {
            ["TextColor"] = MapTextColor,
            ["Padding"] = MapPadding,
        };
    }
}

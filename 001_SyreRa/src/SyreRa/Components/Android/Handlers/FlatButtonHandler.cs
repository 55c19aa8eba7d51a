/*
 * Renders MAUI buttons as flat MaterialButtons: after the base connect, it strips the elevation
 * animator, background color, elevation and auto-caps. Its mapper copies ButtonHandler.Mapper and
 * replaces only the TextColor entry. The parameterless constructor passes that mapper to the base.
 */
using Android.Animation;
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
    public class FlatButtonHandler : ButtonHandler
    {
        // Parameterløs ctor bruges af handler mapping
        public FlatButtonHandler() : base(Mapper)
        {
        }
        // Set Text color filtered to this button type
        public static void MapTextColor(FlatButtonHandler handler, Button button)
        {
            // A null TextColor is skipped, so the native text keeps its previous color.
            if (button.TextColor is not null)
            {
                (handler.PlatformView as TextView)?.SetTextColor(button.TextColor.ToPlatform());
            }
        }

        protected override void ConnectHandler(MaterialButton platformView)
        {
            // Runs first so the flat settings below overwrite whatever the base connect applied.
            base.ConnectHandler(platformView);
            // Fjern default animator/elevation
            platformView.StateListAnimator = null;
            // Ingen baggrund (flat)
            platformView.SetBackgroundColor(Color.Transparent);
            // Sikrer flat udseende
            platformView.Elevation = 0f;
            //Fjern auto-caps
            platformView.SetAllCaps(false);
           
        }        

        /// <summary>
        /// Declared with new to hide ButtonHandler.Mapper; the constructor above resolves Mapper to
        /// this field.
        /// </summary>
        public new static IPropertyMapper<Button, FlatButtonHandler> Mapper = new PropertyMapper<Button, FlatButtonHandler>(ButtonHandler.Mapper)
        {
            ["TextColor"] = MapTextColor,
        };
    }
}

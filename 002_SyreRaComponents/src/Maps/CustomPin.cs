/*
 * Extends the MAUI map pin with two bindable properties, an image source string and a pin color.
 * Both default to null, bind two-way and have no change callbacks. The constructor starts each pin
 * with an empty label.
 */
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Maps
{
    public class CustomPin : Pin
    {
        public CustomPin()
        {
            Label = string.Empty;
        }

        #region ImageSource Property

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
            nameof(ImageSource),
            typeof(string),
            typeof(CustomPin),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null
        );

        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }
        #endregion

        #region PinColor Property

        public static readonly BindableProperty PinColorProperty = BindableProperty.Create(
            nameof(PinColor),
            typeof(Color),
            typeof(CustomPin),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null
        );

        /// <summary>
        /// The default is null, so this getter returns null until a color is assigned, and code
        /// reading it has to handle that case.
        /// </summary>
        public Color PinColor
        {
            get => (Color)GetValue(PinColorProperty);
            set => SetValue(PinColorProperty, value);
        }
        #endregion
    }
}

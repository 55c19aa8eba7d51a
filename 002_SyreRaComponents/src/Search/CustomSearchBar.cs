/*
 * Extends the MAUI search bar with a bindable icon colour, defaulting to transparent, whose
 * bindings flow one way by default.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SyreRa.Components.Search;

public class CustomSearchBar : SearchBar
{
    public static readonly BindableProperty IconColorProperty = BindableProperty.Create("IconColor", typeof(Color), typeof(CustomSearchBar), Colors.Transparent, BindingMode.OneWay);

    public Color IconColor
    {
        get
        {
            // Reads the value stored for the property, so styles, bindings and direct sets all
            // meet here.
            return (Color)GetValue(IconColorProperty);
        }
        set
        {
            SetValue(IconColorProperty, value);
        }
    }
}

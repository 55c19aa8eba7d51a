/*
 * Two-way converter between CustomPinDisplayModel and CustomPin, using the extension conversion
 * methods in each direction. A value that is not of the expected type is returned unchanged rather
 * than rejected.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Components.Extensions;
using SyreRa.Components.Maps;
using System.Globalization;


namespace SyreRa.UI.Converters;

public class CustomPinDisplayModelToCustomPinConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Null also passes through unchanged, because the type pattern never matches null.
        if (value is not CustomPinDisplayModel customPinDisplayModel) return value;
        return customPinDisplayModel.ConvertToCustomPin();
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not CustomPin customPin) return value;
        return customPin.ConvertToCustomPinDisplayModel();
    }
}

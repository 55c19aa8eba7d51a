/*
 * Maps an ActionBarPageType to one of three settable objects, so a binding can pick a per-page
 * value. Null and unmatched enum values fall back to NoneValue, and ConvertBack passes the value
 * through unchanged.
 */
using SyreRa.UI.Entities.Enums;
using System.Globalization;

namespace SyreRa.UI.Converters;

public class ActionBarPageTypeToCustomValueConverter : IValueConverter
{
    public object? AddItemsValue { get; set; }
    public object? NoneValue { get; set; }
    public object? ProjectOverviewValue { get; set; }

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value == null) return NoneValue;

        // This is an unboxing cast, so a non-null value of any other type throws
        // InvalidCastException rather than reaching the fallback.
        ActionBarPageType valueEnum = (ActionBarPageType)value;
        return valueEnum switch
        {
            ActionBarPageType.AddItem => AddItemsValue,
            ActionBarPageType.ProjectOverview => ProjectOverviewValue,
            ActionBarPageType.None => NoneValue,
            _ => NoneValue
        };
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => value;
}

/*
 * Chooses a text style resource for a change order status, from either the Detail or the Subtitle
 * family of keys depending on IsRowDetail. Statuses map to green, orange, gray or red styles, and
 * every other input falls back to a default style.
 */
using System;
using System.Globalization;
using SyreRa.Core.Entities.Enums;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
    public class ChangeOrderStatusToTextStyleConverter : IValueConverter
    {
        /// <summary>
        /// Set from XAML. When false, the Subtitle style keys are used; when true, the Detail ones.
        /// </summary>
        public bool IsRowDetail { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Resolved up front so that a null value, None and unmatched statuses all return the
            // same fallback style.
            object defaultStyle;
            if (IsRowDetail)
                defaultStyle = Application.Current.Resources["DefaultRowDetailTextStyle"];
            else
                defaultStyle = Application.Current.Resources["DefaultRowSubtitleTextStyle"];

            if (value == null)
                return defaultStyle;

            ChangeOrderStatusType status;
            // The parse result is ignored. When parsing fails, status holds the enum's default
            // (0), which then goes through the switch as that value.
            Enum.TryParse(value.ToString(), out status);
            // Pending and Rejected share the red style. For example, Draft with IsRowDetail false
            // returns OrangeSubtitleTextStyle.
            switch (status)
            {
                case ChangeOrderStatusType.Approved:
                    if (IsRowDetail)
                        return Application.Current.Resources["GreenDetailTextStyle"];
                    return Application.Current.Resources["GreenSubtitleTextStyle"];
                case ChangeOrderStatusType.Draft:
                    if (IsRowDetail)
                        return Application.Current.Resources["OrangeDetailTextStyle"];
                    return Application.Current.Resources["OrangeSubtitleTextStyle"];
                case ChangeOrderStatusType.Void:
                    if (IsRowDetail)
                        return Application.Current.Resources["GrayDetailTextStyle"];
                    return Application.Current.Resources["GraySubtitleTextStyle"];
                case ChangeOrderStatusType.None:
                    return defaultStyle;
                case ChangeOrderStatusType.Pending:
                case ChangeOrderStatusType.Rejected:
                    if (IsRowDetail)
                        return Application.Current.Resources["RedDetailTextStyle"];
                    return Application.Current.Resources["RedSubtitleTextStyle"];
                default:
                    return defaultStyle;
            }
        }

        /// <summary>
        /// Only one-way bindings can use this converter, since converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

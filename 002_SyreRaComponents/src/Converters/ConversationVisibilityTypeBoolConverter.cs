/*
 * Turns a conversation visibility type into one of four boolean properties set in XAML. This lets
 * one binding drive a bool target with a different mapping for each use.
 */
using System;
using System.Globalization;
using SyreRa.Core.Entities.Enums;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
    /// <summary>
    /// ConversationVisibilityTypeBoolConverter.
    /// Convert conversation visibility type to associated bool value.
    /// </summary>
    public class ConversationVisibilityTypeBoolConverter : IValueConverter
    {
        /// <summary>
        /// All four properties stay false until XAML sets them.
        /// </summary>
        public bool OnValue { get; set; }
        public bool OffValue { get; set; }
        public bool ViewOnlyValue { get; set; }
        public bool NotAvailableValue { get; set; }

        /// <summary>
        /// Convert the specified value, targetType, parameter and language.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            // Null reads as Off, while a number that names no enum member reads as On through the
            // default case.
            if (value == null)
                return OffValue;

            var type = (ConversationVisibilityType)value;

            switch (type)
            {
                case ConversationVisibilityType.On:
                    return OnValue;
                case ConversationVisibilityType.Off:
                    return OffValue;
                case ConversationVisibilityType.ViewOnly:
                    return ViewOnlyValue;
                case ConversationVisibilityType.NotAvailable:
                    return NotAvailableValue;
                default:
                    return OnValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            // Hands the bool back unchanged rather than a visibility type.
            return value;
        }
    }
}

using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
    /// <summary>
    /// CurrencyConverter.
    /// convert decimal number to apropriate currency format
    /// </summary>
    public class CurrencyConverter : IValueConverter
    {
        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null shows as empty text, and non-decimal values show through their ToString without
            // formatting.
            if (value == null)
                return string.Empty;
            if (!(value is decimal decimalValue))
                return $"{value}";

            // "N" uses the binding culture's group separator with two decimals. For example,
            // 1234.5 becomes "1,234.50" under en-US.
            var retval = decimalValue.ToString("N", culture);
            if (parameter is Label textLabel)
            {
                if (!string.IsNullOrWhiteSpace(textLabel.Text))
                {
                    // For negatives the symbol goes after the minus sign and the early return
                    // skips the prefix branch. For example, with "$", -5 becomes "-$5.00".
                    if (retval.Contains('-'))
                        return retval.Insert(1, textLabel.Text);
                    else
                        retval = textLabel.Text + retval;
                }

            }
            return retval;
        }

        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            // Keeps digits, separators and the minus sign, so only the currency symbol is dropped:
            // "-$1,234.50" becomes "-1,234.50".
            var convertedString = Regex.Replace($"{value}", @"[^\d,.-]", "");

            if (string.IsNullOrEmpty(convertedString))
                return decimal.Zero;

            decimal outValue;
            // Empty or unparsable input becomes zero instead of failing the binding.
            return decimal.TryParse(convertedString, NumberStyles.Any, culture, out outValue) ? outValue : (decimal?)decimal.Zero;
        }
    }
}

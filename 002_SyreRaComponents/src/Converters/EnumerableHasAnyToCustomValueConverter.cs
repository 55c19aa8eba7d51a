using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
    /// <summary>
    /// This converter could be used  for example to show "No Comments" item in listview
    /// when CommentItems list doesn't have any elements.
    /// Just set ValueIfHasAny to false and ValueIfEmpty to true.
    /// and your ViewCell Display property will hide itself if CommentItems list has
    /// elements. Class returns value based on the list element counts,
    /// if element count is 0 returns ValueIfEmpty property value otherwise returns
    /// ValueIfHasAny property value.
    /// </summary>
    public class EnumerableHasAnyToCustomValueConverter : IValueConverter
    {
        /// <summary>
        /// Result when the sequence has at least one element.
        /// </summary>
        public object ValueIfHasAny { get; set; }
        /// <summary>
        /// Result for null or an empty sequence.
        /// </summary>
        public object ValueIfEmpty { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any converter parameter is rejected with an exception.
            if (parameter != null)
                throw new ArgumentException(
                    $"This converter does not use any parameters. You should remove \"{parameter}\" passed as parameter.");

            if (value == null)
                return ValueIfEmpty;


            // A non-null value that is not enumerable throws instead of returning a default.
            // Strings are IEnumerable, so an empty string counts as empty.
            var enumerable = value as IEnumerable;
            if (enumerable == null)
                throw new ArgumentException("Converter value (of type " + value.GetType().FullName +
                                            ") needs to be an IEnumerable.");

            // Any() stops at the first element, so large or lazy sequences are not fully walked.
            return enumerable.Cast<object>().Any() ? ValueIfHasAny : ValueIfEmpty;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture) => value;
    }
}

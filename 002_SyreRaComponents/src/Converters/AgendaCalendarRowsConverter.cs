/*
 * Picks the row layout for a Grid from a boolean binding. True gives an auto-sized first row, with
 * the remaining height split 60:40 between two star rows. Anything else gives the auto row and one
 * row that fills the rest.
 */
using System;
using System.Globalization;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
    public class AgendaCalendarRowsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true matches here, so false, null or a non-bool value all take the
            // two-row branch.
            if (value is true)
            {
                return new RowDefinitionCollection()
                {
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = new GridLength(60, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(40, GridUnitType.Star) }
                };
            }
            else
            {
                return new RowDefinitionCollection()
                {
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                };
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

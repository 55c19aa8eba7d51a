/*
 * Picks a text style for a percentage label from the application resources. A missing or zero
 * value gets the default informative style, 100 or more gets the complete style, and anything else
 * gets the blue style.
 */
namespace SyreRa.Components.Converters
{
    public class PercentageToLabelStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Application.Current.Resources["DefaultInformativeTextStyle"];

            // Only a boxed double matches here, so an int or float percentage falls back to the
            // default style.
            if (!(value is double doubleValue))
                return Application.Current.Resources["DefaultInformativeTextStyle"];

            if (doubleValue == 0)
            {
                return Application.Current.Resources["DefaultInformativeTextStyle"];
            }
            else if (doubleValue >= 100)
            {
                return Application.Current.Resources["ProgressBarCompleteTextStyle"];
            }
            else
            {
                return Application.Current.Resources["ProgressPercentBlueLabelStyle"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

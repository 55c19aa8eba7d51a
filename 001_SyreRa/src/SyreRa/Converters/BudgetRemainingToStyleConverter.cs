using System.Globalization;

namespace SyreRa.Converters
{
    /// <summary>
    /// Remaining budgeted hours below zero show in the red detail style, others in the default
    /// detail style.
    /// </summary>
    public class BudgetRemainingToStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is decimal remaining && remaining < 0
                ? Application.Current.Resources["RedDetailTextStyle"]
                : Application.Current.Resources["DefaultRowDetailTextStyle"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Maps a bool final-state flag to a subtitle text style. True gives green, and false gives the
 * default row subtitle style.
 */
namespace SyreRa.Components.Converters
{
    public class PurchaseOrderBillPaymentStatusToTextStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool binding value is treated the same as false.
            if (!(value is bool isFinalState))
                return Application.Current.Resources["DefaultRowSubtitleTextStyle"];

            return isFinalState ? Application.Current.Resources["GreenSubtitleTextStyle"] : Application.Current.Resources["DefaultRowSubtitleTextStyle"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Maps a numeric status code to a subtitle text style. Code 1 gives red and code 2 gives orange,
 * while null, -1 or any other code gives the default row subtitle style.
 */
namespace SyreRa.Components.Converters
{
    public class StatusToStyleConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Application.Current.Resources["DefaultRowSubtitleTextStyle"];

            // Convert.ToInt32 accepts any IConvertible, so the string "2" also gives orange. A
            // double is rounded, so 1.6 becomes 2.
            int status = System.Convert.ToInt32(value);

            switch (status)
            {
                // -1 is listed explicitly, but it yields the same style as the fallback after the
                // switch.
                case -1:
                    return Application.Current.Resources["DefaultRowSubtitleTextStyle"];

                case 1:
                    return Application.Current.Resources["RedSubtitleTextStyle"];

                case 2:
                    return Application.Current.Resources["OrangeSubtitleTextStyle"];
            }

            return Application.Current.Resources["DefaultRowSubtitleTextStyle"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

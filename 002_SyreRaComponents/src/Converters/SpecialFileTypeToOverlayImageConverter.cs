/*
 * Chooses the overlay image file name for a special file type. ThreeSixty gets the 360 overlay
 * image, and None or any other value gets an empty string, meaning no overlay.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Components.Converters
{
    public class SpecialFileTypeToOverlayImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed without a type check. Null or a value of an unrelated type
            // throws here rather than falling back.
            var specialFileType = (SpecialFileType)value;

            switch (specialFileType)
            {
                case SpecialFileType.ThreeSixty:
                    return "ic_threesixty_overlay.png";

                case SpecialFileType.None:
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

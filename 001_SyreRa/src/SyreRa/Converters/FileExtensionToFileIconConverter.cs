using System.Globalization;

namespace SyreRa.Converters
{
    /// <summary>
    /// The icon for a file by its extension ("pdf" or ".pdf" gives "ic_file_pdf.png"); no extension
    /// gives the plain file icon.
    /// </summary>
    public class FileExtensionToFileIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var extension = (value as string)?.TrimStart('.').ToLowerInvariant();
            return string.IsNullOrEmpty(extension) ? "ic_file.png" : $"ic_file_{extension}.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

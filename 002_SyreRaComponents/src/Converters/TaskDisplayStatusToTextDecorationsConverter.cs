/*
 * Strikes through the text of task items whose display status is Completed. Every other status
 * gets no decoration, as do null and non-enum values.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Components.Converters
{
    public class TaskDisplayStatusToTextDecorationsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A mismatched type is not treated as an error here; it simply yields no decoration.
            if (!(value is TaskItemDisplayStatus currentState))
                return TextDecorations.None;

            if (currentState == TaskItemDisplayStatus.Completed)
                return TextDecorations.Strikethrough;

            return TextDecorations.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Maps a task's due state to a text style, using detail style keys or subtitle style keys
 * depending on IsRowDetail. Late tasks are red and tasks due today are orange. Every other state,
 * and any non-state value, uses the chosen family's default style.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Components.Converters
{
    public class TaskItemStateToStyleConvertor : IValueConverter
    {
        /// <summary>
        /// Set in markup to use the Detail style keys instead of the Subtitle keys; it is read
        /// again on each conversion.
        /// </summary>
        public bool IsRowDetail { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The default is resolved first because the type check, the DueAfter and NoDueDate
            // case, and the fallback all return it.
            object defaultStyle;

            if (IsRowDetail)
                defaultStyle = Application.Current.Resources["DefaultRowDetailTextStyle"];
            else
                defaultStyle = Application.Current.Resources["DefaultRowSubtitleTextStyle"];

            if (!(value is TaskItemState state))
                return defaultStyle;

            switch (state)
            {
                case TaskItemState.Late:
                    if (IsRowDetail)
                        return Application.Current.Resources["RedDetailTextStyle"];
                    return Application.Current.Resources["RedSubtitleTextStyle"];

                case TaskItemState.DueToday:
                    if (IsRowDetail)
                        return Application.Current.Resources["OrangeDetailTextStyle"];
                    return Application.Current.Resources["OrangeSubtitleTextStyle"];

                case TaskItemState.DueAfter:
                case TaskItemState.NoDueDate:
                    return defaultStyle;
            }

            // Reached by enum values outside the members listed in the switch.
            return defaultStyle;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

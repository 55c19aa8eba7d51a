/*
 * Colours a task's finish date by comparing its date part with today's date, but only for tasks
 * that are pending or on hold. All other tasks keep the default row subtitle style.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Components.Converters
{
    public class TaskItemFinishDateToStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object defaultStyle = Application.Current.Resources["DefaultRowSubtitleTextStyle"];

            // The binding must supply exactly a Tuple<DateTime, TaskItemDisplayStatus>; anything
            // else gets the default style.
            if (!(value is Tuple<DateTime, TaskItemDisplayStatus> objectValues))
                return defaultStyle;

            TaskItemDisplayStatus state = objectValues.Item2;
            bool isPendingState = state == TaskItemDisplayStatus.Pending || state == TaskItemDisplayStatus.OnHold;

            if (!isPendingState)
                return defaultStyle;

            DateTime finishDate = objectValues.Item1;

            // && binds tighter than ||, so the condition reads as due today, or on hold with a
            // future date. An on-hold task due tomorrow is orange, while a pending task due
            // tomorrow keeps the default style.
            if (finishDate.Date == DateTime.Today.Date || state == TaskItemDisplayStatus.OnHold && finishDate.Date > DateTime.Today.Date)
                return Application.Current.Resources["OrangeSubtitleTextStyle"];
            else if (finishDate.Date < DateTime.Today.Date)
                return Application.Current.Resources["RedSubtitleTextStyle"];

            return defaultStyle;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

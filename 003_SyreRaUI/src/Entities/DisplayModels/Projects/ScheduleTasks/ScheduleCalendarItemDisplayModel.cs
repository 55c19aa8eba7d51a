/*
 * Extends the two-row list item with a calendar event's name, background brush, From–To span and
 * completion percentage; none raise notifications.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using Microsoft.Maui.Controls;

namespace SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;

public class ScheduleCalendarItemDisplayModel : DefaultTwoRowDisplayModel
{
    public string EventName { get; set; }
    public Brush Background { get; set; }
    public DateTime From { get; set; }
    public DateTime To { get; set; }
    public int PercentComplete { get; set; }
}

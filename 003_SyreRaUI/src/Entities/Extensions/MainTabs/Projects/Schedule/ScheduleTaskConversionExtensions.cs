/*
 * Turns a schedule task response item into a list row showing its sequence, name and date range.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Requests.Projects.Schedule;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;

namespace SyreRa.UI.Entities.Extensions.MainTabs.Projects.Schedule;

public static class ScheduleTaskConversionExtensions
{
    /// <summary>
    /// The primary text joins sequence number and name with a space, so 3 and "Framing" give "3
    /// Framing". The secondary text joins the two formatted dates with " - ".
    /// </summary>
    public static ScheduleTaskDetailListItemDisplayModel GetScheduleTaskDetailListItemDisplayModel(this ScheduleTaskItem scheduleTask, bool isSelected, DateFormat dateFormat) =>
        new()
        {
            ItemId = scheduleTask.Id,
            PrimaryText = $"{scheduleTask.SequenceNumber} {scheduleTask.Name}",
            SecondaryText = scheduleTask.StartDate.ToString(dateFormat, true) + " - " +  scheduleTask.FinishDate.ToString(dateFormat, true),
            IsSelected = isSelected,
            TaskItemState = scheduleTask.TaskState,
        };
}

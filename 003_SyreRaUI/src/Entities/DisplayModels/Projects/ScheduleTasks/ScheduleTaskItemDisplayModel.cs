/*
 * Adds task state and user type to the two-row list item; neither raises change notifications.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;

public class ScheduleTaskItemDisplayModel : DefaultTwoRowDisplayModel
{
    public TaskItemState TaskItemState { get; set; }
    public UserType UserType { get; set; }
}

using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule
{
    /// <summary>
    /// Sent to the add/edit schedule task page: the task to edit (TaskId -1 for a new one), its
    /// project, whether it comes from "add new task", the task it is added below and that task's
    /// label, and whether the schedule reloads after saving.
    /// </summary>
    public class AddEditScheduleTaskDataTransfer
    {
        public ScheduleTaskDetailItem ScheduleTaskToEdit { get; set; }

        public int ProjectId { get; set; }

        public bool IsFromAddNewTask { get; set; }

        public PublishedScheduleTaskBasicInfo ClosestScheduleTask { get; set; }

        public string AddTaskBelowName { get; set; }

        public bool NeedRefresh { get; set; }
    }
}

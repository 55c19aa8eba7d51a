using SyreRa.Core.Entities.Responses.Projects.Schedule;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule
{
    /// <summary>
    /// Sent to the add predecessor page: the project, the task chosen there (-1 when none yet)
    /// and the task being edited.
    /// </summary>
    public class AddScheduleTaskBelowAndPredecessorDataTransfer
    {
        public int ProjectId { get; set; }

        public int SelectedTaskId { get; set; }

        public ScheduleTaskDetailItem ScheduleTaskItemToEdit { get; set; }
    }
}

using SyreRa.Core.Entities.Responses.Projects.Schedule;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule
{
    /// <summary>
    /// Sent to the edit predecessor page: the task being edited, the predecessor to add or edit,
    /// and the project.
    /// </summary>
    public class EditScheduleTaskPredecessorDataTransfer
    {
        public ScheduleTaskDetailItem ScheduleTaskToEdit { get; set; }

        public ScheduleTaskPredecessor PredecessorToAddEdit { get; set; }

        public int ProjectId { get; set; }
    }
}

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule
{
    /// <summary>
    /// Sent to the move task page: the project and the task being moved.
    /// </summary>
    public class MoveScheduleTaskSequenceDataTransfer
    {
        public int ProjectId { get; set; }

        public int SelectedTaskId { get; set; }
    }
}

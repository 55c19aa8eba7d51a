using System;

using SyreRa.Core.Entities.Enums;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks
{
    /// <summary>
    /// Sent to a task's details page: the task, what kind of item it is, and its project; schedule
    /// items also carry their start and finish dates.
    /// </summary>
    public class TaskItemDetailDataTransfer
    {
        public int TaskId { get; set; }

        public ItemType TaskItemType { get; set; }

        public int ProjectId { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime FinishDate { get; set; }
    }
}

using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Tasks;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks
{
    /// <summary>
    /// Sent to the tasks filter page: the assignee and due-date filters the tasks list shows now.
    /// </summary>
    public class TaskFilterItemDataTransfer
    {
        public TaskAssigneeFilterItem AssigneeFilter { get; set; }

        public TaskItemDueDateFilterType DueDateFilterType { get; set; }
    }
}

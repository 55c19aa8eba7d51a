/*
 * Records one assignee of a task: who is assigned, by id and UserType, how to show them, and
 * whether, when and by whom the assignment was confirmed.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Shared.TaskAssignments;

public class TaskAssignment
{
    public bool IsConfirmed { get; set; }

    public int AssignmentOId { get; set; }

    public DateTime ConfirmationDateTime { get; set; }

    public int ConfirmedByOId { get; set; }

    public string DisplayName { get; set; }

    public string AssigneeThumbnail { get; set; }

    public string AvatarText { get; set; }

    public int AssigneeUserId { get; set; }

    public int AssigneeOId { get; set; }

    public UserType AssigneeType { get; set; }

    public int TaskId { get; set; }

    public UserType ConfirmedByType { get; set; }
}

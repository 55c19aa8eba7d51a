namespace SyreRa.Core.Entities.Shared.TaskAssignments;

public class TaskAssignment
{
    public string DisplayName { get; set; }

    public string AssigneeThumbnail { get; set; }

    public string AvatarText { get; set; }

    public int AssigneeUserId { get; set; }

    public int AssigneeOId { get; set; }

    public string AssigneeType { get; set; }

    public bool IsConfirmed { get; set; }

    public int AssignmentOId { get; set; }

    public int TaskId { get; set; }

    public DateTime ConfirmationDateTime { get; set; }

    public string ConfirmedByType { get; set; }

    public int ConfirmedByOId { get; set; }
}

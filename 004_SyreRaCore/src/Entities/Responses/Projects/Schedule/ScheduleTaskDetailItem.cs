/*
 * Carries what a task detail screen shows: dates, work days, percent complete, notes, attachments
 * and the latest comment, plus predecessor links as ScheduleTaskPredecessor items and assignees as
 * TaskAssignment items.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Shared.TaskAssignments;

namespace SyreRa.Core.Entities.Responses.Projects.Schedule;

public class ScheduleTaskDetailItem
{
    public int TaskId { get; set; }

    public List<ScheduleTaskPredecessor> PredecessorList { get; set; }

    public int SequenceNumber { get; set; }

    /// <summary>
    /// The draft flag and both permission flags describe the schedule and the user, not the task,
    /// yet are sent with each task.
    /// </summary>
    public bool IsScheduleInDraftMode { get; set; }

    public bool CanUpdateSchedulePermission { get; set; }

    public bool CanMarkScheduleTasksCompletePermission { get; set; }

    public string TaskName { get; set; }

    public DateTime StartDate { get; set; }

    public DateTime FinishDate { get; set; }

    public int WorkDays { get; set; }

    public int PercentComplete { get; set; }

    public List<TaskAssignment> TaskAssignmentList { get; set; }

    public string PublicNote { get; set; }

    public string PrivateNote { get; set; }

    public List<FileAttachment> FileAttachmentList { get; set; }

    public int CommentCount { get; set; }

    public Comment LatestComment { get; set; }

    public ProjectStatus ProjectStatus { get; set; }

    public DateTime PublishedDate { get; set; }
}

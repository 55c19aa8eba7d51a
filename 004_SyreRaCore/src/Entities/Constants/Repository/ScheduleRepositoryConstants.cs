/*
 * Builds schedule document ids as a fixed prefix, an underscore and one or two ids. Most are keyed
 * by project and task details by task id. The closest task is keyed by project and sequence
 * number, so project 5 with sequence 3 gives closestScheduleTaskDocument_5_3.
 */
namespace SyreRa.Core.Entities.Constants.Repository;

public static class ScheduleRepositoryConstants
{
    public const string LastPublishedTaskInfoDataDocumentId = "lastPusblishedTaskInfoDataDocument";
    public const string ScheduleTaskDetailsDocumentId = "scheduleTaskDetailsDocument";
    public const string ClosestScheduleTaskDocumentId = "closestScheduleTaskDocument";
    public const string ProjectWorkDayScheduleDocumentId = "projectWorkDayScheduleDocument";

    public static string GetLastPublishedTaskInfo(int projectId) => $"{LastPublishedTaskInfoDataDocumentId}_{projectId}";

    public static string GetScheduleTaskDetails(int taskId) => $"{ScheduleTaskDetailsDocumentId}_{taskId}";

    public static string GetClosestScheduleTask(int projectId, int sequenceNumber) => $"{ClosestScheduleTaskDocumentId}_{projectId}_{sequenceNumber}";

    public static string GetProjectWorkDaySchedule(int projectId) => $"{ProjectWorkDayScheduleDocumentId}_{projectId}";
}

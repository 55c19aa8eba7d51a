namespace SyreRa.Core.Entities.Responses.Projects.Schedule;

public class PublishedScheduleTaskBasicInfo
{
    public int SequenceNumber { get; set; }
}

namespace SyreRa.Core.Entities.Responses.Projects.Schedule;

public class PublishedScheduleTaskBasicInfo
{
    public int SequenceNumber { get; set; }

    public string Name { get; set; }

    public double PercentComplete { get; set; }

    public string FinishDate { get; set; }
}

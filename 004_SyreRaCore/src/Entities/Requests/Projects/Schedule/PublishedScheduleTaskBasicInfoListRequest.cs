namespace SyreRa.Core.Entities.Requests.Projects.Schedule;

public class PublishedScheduleTaskBasicInfoListRequest
{
    public int ProjectId { get; set; }
}

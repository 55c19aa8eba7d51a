/*
 * Summarizes a published schedule task; FinishDate is text while StartDate and PublishedDate are
 * DateTime values, so only those two compare directly.
 */
namespace SyreRa.Core.Entities.Responses.Projects;

public class PublishedScheduleTaskBasicInfo
{
    public int PublishedTaskId { get; set; }

    public int SequenceNumber { get; set; }

    public string Name { get; set; }

    public int PercentComplete { get; set; }

    public string FinishDate { get; set; }

    public DateTime StartDate { get; set; }

    public DateTime PublishedDate { get; set; }
}

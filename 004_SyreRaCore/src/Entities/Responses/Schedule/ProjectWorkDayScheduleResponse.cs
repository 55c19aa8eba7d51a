/*
 * Gives a project's work days as DayOfWeek values and the contractor's holiday dates.
 */
namespace SyreRa.Core.Entities.Responses.Schedule;

public class ProjectWorkDayScheduleResponse
{
    public List<DateTime> ContractorHolidayList { get; set; }

    public List<DayOfWeek> ProjectWorkDays { get; set; }
}

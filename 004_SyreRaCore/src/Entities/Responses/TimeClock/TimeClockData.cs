/*
 * Gathers what a time clock screen needs: day and week logged time, a GMT offset, the current
 * entry, activity and entry type lists, and projects as ProjectBasicInfo.
 */
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Financials;

namespace SyreRa.Core.Entities.Responses.TimeClock;

public class TimeClockData
{
    public long LoggedTimeForTheDay { get; set; }

    public long LoggedTimeForTheWeek { get; set; }

    public long ActualGMTOffSetMilliSeconds { get; set; }

    public TimeClockEntry CurrentEntry { get; set; }

    public List<MappedType> Activities { get; set; }

    public List<MappedType> EntryTypes { get; set; }

    public List<ProjectBasicInfo> Projects { get; set; }
}

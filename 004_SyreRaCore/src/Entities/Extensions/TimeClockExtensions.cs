/*
 * Adds Clone for time clock entries, which builds a new TimeClockEntry and assigns each listed
 * property from the source. Editing the clone's own properties, such as its note or end time,
 * leaves the source entry's properties unchanged.
 */
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Core.Entities.Extensions;

public static class TimeClockExtensions
{
    /// <summary>
    /// Only the properties named in this initializer carry over. Any TimeClockEntry property not
    /// listed here keeps its default value in the clone, so a new property on the entry must also
    /// be added here to be copied.
    /// </summary>
    public static TimeClockEntry Clone(this TimeClockEntry entry) => new()
    {
        AccountingSystemItemId = entry.AccountingSystemItemId,
        Approved = entry.Approved,
        AreHoursCalculated = entry.AreHoursCalculated,
        ClockInGpsAccuracyRadius = entry.ClockInGpsAccuracyRadius,
        ClockInPosition = entry.ClockInPosition,
        ClockOutGpsAccuracyRadius = entry.ClockOutGpsAccuracyRadius,
        ClockOutPosition = entry.ClockOutPosition,
        ContractorId = entry.ContractorId,
        ContractorTimeEntryTypeId = entry.ContractorTimeEntryTypeId,
        ContractorTimeEntryTypeName = entry.ContractorTimeEntryTypeName,
        CostCodeId = entry.CostCodeId,
        CostCodeName = entry.CostCodeName,
        EndTime = entry.EndTime,
        EnteredById = entry.EnteredById,
        EntryDate = entry.EntryDate,
        EntryGUID = entry.EntryGUID,
        JobSiteRadius = entry.JobSiteRadius,
        LoggedTime = entry.LoggedTime,
        Note = entry.Note,
        ProjectId = entry.ProjectId,
        ProjectName = entry.ProjectName,
        ProjectPosition = entry.ProjectPosition,
        StartTime = entry.StartTime,
        StartTimeUtc = entry.StartTimeUtc,
        TimeEntryId = entry.TimeEntryId,
        UpdatedById = entry.UpdatedById,
        UpdatedDate = entry.UpdatedDate,
        UserFirstName = entry.UserFirstName,
        UserId = entry.UserId,
        UserLastName = entry.UserLastName,
        UserLocalStartTime = entry.UserLocalStartTime,
        UserLocalEndTime = entry.UserLocalEndTime
    };
}

/*
 * Describes one time clock entry: the user, project and cost code, start and end in several time
 * forms, GPS positions and accuracy, approval, and a change record with its reason and list of
 * changes.
 */
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Entities.Responses.TimeClock;

public class TimeClockEntry
{
    public bool Approved { get; set; }

    public bool AreHoursCalculated { get; set; }

    public Position ClockInPosition { get; set; }

    public int ClockOutGpsAccuracyRadius { get; set; }

    public Position ClockOutPosition { get; set; }

    public int? ContractorTimeEntryTypeId { get; set; }

    public string ContractorTimeEntryTypeName { get; set; }

    public int? CostCodeId { get; set; }

    public string CostCodeName { get; set; }

    public DateTime? EndTime { get; set; }

    public DateTime? EntryDate { get; set; }

    /// <summary>
    /// JobSiteRadius is a double while both GPS accuracy radii are ints.
    /// </summary>
    public double JobSiteRadius { get; set; }

    public int? LoggedTime { get; set; }

    public string Note { get; set; }

    public int? ProjectId { get; set; }

    public string ProjectName { get; set; }

    public Position ProjectPosition { get; set; }

    /// <summary>
    /// StartTime, StartTimeUtc and UserLocalStartTime are three separate fields; nothing here ties
    /// them together or fills one from another.
    /// </summary>
    public DateTime? StartTime { get; set; }

    public DateTime? StartTimeUtc { get; set; }

    /// <summary>
    /// TimeEntryId is nullable, as are the ids above it, while the ids from AccountingSystemItemId
    /// on are plain ints that default to 0.
    /// </summary>
    public int? TimeEntryId { get; set; }

    public string UserFirstName { get; set; }

    public int? UserId { get; set; }

    public string UserLastName { get; set; }

    public DateTime? UserLocalStartTime { get; set; }

    public DateTime? UserLocalEndTime { get; set; }

    public Guid EntryGUID { get; set; }

    public int AccountingSystemItemId { get; set; }

    public int ClockInGpsAccuracyRadius { get; set; }

    public int ContractorId { get; set; }

    public int EnteredById { get; set; }

    public int UpdatedById { get; set; }

    public DateTime UpdatedDate { get; set; }

    public DateTime ChangeDate { get; set; }

    public string ChangeMadeByUserDisplayName { get; set; }

    public string ReasonForChange { get; set; }

    public List<string> ChangeList { get; set; }
}

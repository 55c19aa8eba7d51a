/*
 * No explicit values: members number from 0 in order, so the last is 5 and reordering changes
 * them.
 */
namespace SyreRa.Core.Entities.Responses.TimeClock;

public enum ValidationErrors
{
    AttemptToUpdateEntryToOverlapWithOtherExistingEntries,
    EmployeeTimeEntryOverlapsWithExistingEntries,
    CanOnlyEditExistingEntries,
    EmployeeMustHaveAWorkDayAssociated,
    CanNotCreateEntryInFuture,
    EndTimeMustBeAfterStartTime
}

using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Core.Repositories;

/// <summary>
/// Selections shared by the time clock pages: the employees that can be picked and the project,
/// activity and entry type chosen last.
/// </summary>
public class TimeClockHelper : ITimeClockHelper
{
    public List<TimeClockUser> AvailableEmployeesWithTimeZone { get; } = [];
    public int PreviouslySelectedProjectId { get; set; }
    public int PreviouslySelectedActivityId { get; set; }
    public int PreviouslySelectedEntryTypeId { get; set; }

    /// <summary>
    /// Forgets the employees and the last selections, so the next page load fills them again.
    /// </summary>
    public void ResetHelper()
    {
        AvailableEmployeesWithTimeZone.Clear();
        PreviouslySelectedProjectId = PreviouslySelectedActivityId = PreviouslySelectedEntryTypeId = 0;
    }
}

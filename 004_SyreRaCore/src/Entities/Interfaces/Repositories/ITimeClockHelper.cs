using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Core.Entities.Interfaces.Repositories;

/// <summary>Time clock selections kept between the time clock pages.</summary>
public interface ITimeClockHelper
{
    List<TimeClockUser> AvailableEmployeesWithTimeZone { get; }
    int PreviouslySelectedProjectId { get; set; }
    int PreviouslySelectedActivityId { get; set; }
    int PreviouslySelectedEntryTypeId { get; set; }
    void ResetHelper();
}

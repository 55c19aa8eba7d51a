/*
 * Holds the string keys of three release toggles: offline storage, offline time clock and cost to
 * complete.
 */
namespace SyreRa.Core.Entities.Constants;
public class ReleaseToggleNames
{
    public const string MobileOfflineStorage = "mobile-offline-storage";
    public const string MobileOfflineTimeClock = "mobile-offline-timeclock";
    public const string CostToComplete = "cost-to-complete";
}

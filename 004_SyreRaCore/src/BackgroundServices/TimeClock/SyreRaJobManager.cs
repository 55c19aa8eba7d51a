/*
 * Starts and cancels background work through the one time-clock queue service injected at
 * construction. StartAll maps to its Schedule and CancelAll to its Cancel, and each is skipped
 * when the service is null.
 */
using SyreRa.Core.Entities.Interfaces.BackgroundServices;
using SyreRa.Core.Entities.Interfaces.BackgroundServices.TimeClock;

namespace SyreRa.Core.BackgroundServices.TimeClock;

public class SyreRaJobManager : ISyreRaJobManager
{
    private readonly ITimeClockQueueMessagingService _timeClockQueueMessagingService;

    public SyreRaJobManager(ITimeClockQueueMessagingService timeClockQueueMessagingService) => _timeClockQueueMessagingService = timeClockQueueMessagingService;

    public void CancelAll()
    {
        _timeClockQueueMessagingService?.Cancel();
    }
    
    public void StartAll()
    {
        _timeClockQueueMessagingService?.Schedule();
    }
}

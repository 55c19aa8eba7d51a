/*
 * Contract with two calls for the time clock queue work: Schedule and Cancel.
 */
namespace SyreRa.Core.Entities.Interfaces.BackgroundServices.TimeClock;

public interface ITimeClockQueueMessagingService
{
    void Schedule();
    void Cancel();
}

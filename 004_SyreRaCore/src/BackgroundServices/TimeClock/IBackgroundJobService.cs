/*
 * Contract for a background job that can be started and stopped.
 */
namespace SyreRa.Core.BackgroundServices.TimeClock;

public interface IBackgroundJobService
{
    void Start();
    void Stop();
}

namespace MAUI.Core.Entities.Interfaces.BackgroundServices.TimeClock;

public interface ICommonJobService
{
    /// <summary>Sends the queued offline time-clock operations.</summary>
    Task ProcessQueueMessagesAsync();
}

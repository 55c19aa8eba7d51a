namespace MAUI.Core.Entities.Interfaces.BackgroundServices.TimeClock;

/// <summary>Sends the queued offline time-clock operations.</summary>
public interface ICommonJobService
{
    Task ProcessQueueMessagesAsync();
}

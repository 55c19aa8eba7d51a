/*
 * Starts the injected background job only while the persisted offline time-clock setting is true,
 * and stops it on Cancel. The constructor subscribes to time-clock queue messages on the default
 * weak-reference messenger. Any such message whose text is "Online" reruns Schedule, so the job
 * restarts then if the setting is still on.
 */
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Events;
using SyreRa.Core.Entities.Interfaces.BackgroundServices.TimeClock;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Messages;

namespace SyreRa.Core.BackgroundServices.TimeClock;

public class TimeClockQueueMessagingService : ITimeClockQueueMessagingService
{
    private readonly IPersistedDataWrapper _persistedDataWrapper;
    private readonly IBackgroundJobService _backgroundJobService;

    public TimeClockQueueMessagingService(IPersistedDataWrapper persistedDataWrapper, IBackgroundJobService backgroundJobService)
    {
        _backgroundJobService = backgroundJobService;
        _persistedDataWrapper = persistedDataWrapper;

        WeakReferenceMessenger.Default.Register<TimeClockQueueMessage>(this, (recipient, message) => OnAppStatusChanged(null, message.Value));
    }

    public void Schedule()
    {
        // Defaults to false, so a missing setting leaves the job unstarted.
        var isOfflineTimeClockEnabled = _persistedDataWrapper.GetObject<bool>("IsOfflineTimeClockEnabled", false);
        if (isOfflineTimeClockEnabled)
            _backgroundJobService.Start();
    }

    public void Cancel()
    {
        _backgroundJobService.Stop();
    }

    private void OnAppStatusChanged(object sender, MessageEventArgs e)
    {
        if (e.Message == "Online")
            Schedule();
    }
}

/*
 * Resolves the time-clock repository from the static container and has it process queued messages.
 * When that reports received remote data, it broadcasts a finished-processing message to
 * weak-reference subscribers.
 */
using SyreRa.Core.Entities.Interfaces.Repositories.TimeClock;
using MAUI.Core.Entities.Interfaces.BackgroundServices.TimeClock;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Initializers;

namespace SyreRa.Core.BackgroundServices.TimeClock;

public class CommonJobService : ICommonJobService
{
    public async Task ProcessQueueMessagesAsync()
    {
        var timeClockRepository = CoreInitializer.Container.GetService<ITimeClockRepository>();
        var receivedRemoteData = await timeClockRepository?.ProcessQueueMessages();

        // Nothing is sent when no remote data arrived, so subscribers are only notified after real
        // incoming data.
        if (receivedRemoteData)
            WeakReferenceMessenger.Default.Send(new TimeClockQueueMessageServiceFinishedProcessingMessage());
    }
}

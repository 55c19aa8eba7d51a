using SyreRa.Core.Entities.Interfaces.Repositories.TimeClock;
using MAUI.Core.Entities.Interfaces.BackgroundServices.TimeClock;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using SyreRa.Core.Initializers;

namespace SyreRa.Core.BackgroundServices.TimeClock;

public class CommonJobService : ICommonJobService
{
    /// <summary>
    /// The repository comes from the global container; a message is sent only when processing
    /// reports it received remote data.
    /// </summary>
    public async Task ProcessQueueMessagesAsync()
    {
        var timeClockRepository = CoreInitializer.Container.GetService<ITimeClockRepository>();
        var receivedRemoteData = await timeClockRepository?.ProcessQueueMessages();

        if (receivedRemoteData)
            MessagingCenter.Instance.Send<object>(this, "TimeClockQueueMessageServiceFinishedProcessing");
    }
}

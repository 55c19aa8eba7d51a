/*
 * Runs the shared queue-processing job on Android. Start processes the queue once right away, then
 * schedules a repeating wakeup alarm whose broadcast reaches AlarmReceiver. AlarmReceiver resolves
 * the job service from the container on each broadcast and processes the queue again. Stop cancels
 * that alarm through the PendingIntent kept by Start, so it only has an effect after Start has
 * run.
 */
using Android.App;
using Android.Content;
using Android.OS;
using SyreRa.Core.BackgroundServices.TimeClock;
using SyreRa.Core.Initializers;
using SyreRa.Core.Logging.Extensions.Logging;
using MAUI.Core.Entities.Interfaces.BackgroundServices.TimeClock;
using Microsoft.Extensions.DependencyInjection;

namespace MAUI.Core.BackgroundServices.TimeClock;

[Service]
public class BackgroundJobService : Service, IBackgroundJobService
{
    private readonly ICommonJobService _commonJobService = CoreInitializer.Container.GetService<ICommonJobService>();
    /// <summary>
    /// Alarm period in milliseconds: 900000 ms is 15 minutes, used as both the trigger time and the
    /// repeat interval.
    /// </summary>
    private const int Min15 = 900000;
    private AlarmManager _alarmManager;
    private PendingIntent _pendingIntent;

    public override IBinder OnBind(Intent intent)
    {
        return null;
    }

    public void Start()
    {
        // Fire-and-forget: the queue run begins before the alarm is set up, and Start does not
        // wait for it.
        OnReceive();
        _alarmManager = Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
        var intent = new Intent(Application.Context, typeof(AlarmReceiver));
        _pendingIntent = PendingIntent.GetBroadcast(Application.Context, 0, intent, PendingIntentFlags.Immutable);
        _alarmManager?.SetRepeating(AlarmType.ElapsedRealtimeWakeup, Min15, Min15, _pendingIntent);
    }

    public void Stop()
    {
        _alarmManager?.Cancel(_pendingIntent);
    }

    private async void OnReceive()
    {
        if (_commonJobService != null)
            await _commonJobService.ProcessQueueMessagesAsync();
    }
}

[BroadcastReceiver(
    Enabled = true,
    Exported = true)]
public class AlarmReceiver : BroadcastReceiver
{
    public override async void OnReceive(Context context, Intent intent)
    {
        var jobService = CoreInitializer.Container.GetService<ICommonJobService>();
        if (jobService != null)
            await jobService.ProcessQueueMessagesAsync();
    }
}

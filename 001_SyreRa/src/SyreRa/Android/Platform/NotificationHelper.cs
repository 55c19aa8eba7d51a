/*
 * Posts local notifications that reopen MainActivity with the title and message as intent extras,
 * and checks or requests the notification permission. The first SendNotification sets up the
 * channel and NotificationManager lazily, or Initialize sets them up eagerly. Show relies on that
 * setup: with a null manager, Notify silently does nothing. Two counters give each notification
 * and its pending intent distinct ids, so earlier notifications stay visible and keep their own
 * extras.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.App;
using SyreRa.Core.Entities.Interfaces.Platform;
using Microsoft.Maui.ApplicationModel;
using _Microsoft.Android.Resource.Designer;

using Permissions = Microsoft.Maui.ApplicationModel.Permissions;

#nullable disable
namespace SyreRa.Android.Platform
{
    public class NotificationHelper : INotificationHelper
    {
        private const string ChannelId = "syrera_local_notification_channel";
        private const string ChannelName = "SyreRa Notifications";
        private const string ChannelDescription = "SyreRa Local Notification Channel.";
        private const string PostNotificationsPermission = "android.permission.POST_NOTIFICATIONS";

        /// <summary>
        /// These are the extra names under which Show stores the title and message on the
        /// MainActivity intent.
        /// </summary>
        public const string TitleKey = "title";
        public const string MessageKey = "message";

        /// <summary>
        /// This is per-instance state. The class is registered as a singleton in the platform
        /// initializer, so the counters keep increasing for the whole process.
        /// </summary>
        private bool _channelInitialized = false;
        private int _messageId = 0;
        private int _pendingIntentId = 0;
        private NotificationManager _manager;

        public void SendNotification(string title, string message)
        {
            if (!_channelInitialized)
            {
                CreateNotificationChannel();
            }

            Show(title, message);
        }

        public void Initialize()
        {
            CreateNotificationChannel();
        }

        public async Task<PermissionStatus> RequestPermissionAsync()
        {
            return await Permissions.RequestAsync<Permissions.PostNotifications>();
        }

        private void Show(string title, string message)
        {
            var intent = new Intent(Application.Context, typeof(MainActivity));
            intent.PutExtra(TitleKey, title);
            intent.PutExtra(MessageKey, message);

            // The request code increases on each call, so each notification gets its own
            // PendingIntent. With a shared code, UpdateCurrent would overwrite the extras of
            // earlier ones. Android 12 and later require a mutability flag such as Immutable.
            var pendingIntent = PendingIntent.GetActivity(Application.Context, _pendingIntentId++, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            // Max priority, sound and vibration set alerting on versions before channels. From
            // Android 8, the channel's importance governs alerting instead.
            var notification = new NotificationCompat.Builder(Application.Context, ChannelId)
                .SetContentIntent(pendingIntent)
                .SetContentTitle(title)
                .SetLargeIcon(BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.notification))
                .SetSmallIcon(Resource.Drawable.notification)
                .SetOngoing(true)
                .SetPriority(NotificationCompat.PriorityMax)
                .SetDefaults((int)NotificationDefaults.Sound | (int)NotificationDefaults.Vibrate)
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(message))
                .Build();

            // A fresh id each time adds a new notification rather than replacing the previous one.
            _manager?.Notify(_messageId++, notification);
        }

        private void CreateNotificationChannel()
        {
            // The manager is fetched even below Android 8, where no channel is created, so Show
            // still has something to post through.
            _manager = Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;

            // Channels exist only from API 26. Creating a channel with an existing id does not add
            // a second one, so repeated Initialize calls are harmless.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var channelNameJava = new Java.Lang.String(ChannelName);
                var channel = new NotificationChannel(ChannelId, channelNameJava, NotificationImportance.Max)
                {
                    Description = ChannelDescription
                };
                channel.EnableLights(true);
                channel.EnableVibration(true);
                channel.LockscreenVisibility = NotificationVisibility.Public;
                channel.SetShowBadge(true);

                _manager?.CreateNotificationChannel(channel);
            }

            _channelInitialized = true;
        }

        public async Task<bool> AreNotificationsPermittedAsync()
        {
            // Below API 33 there is no runtime notification permission, so the user's app-level
            // notification switch is the answer. From API 33, the POST_NOTIFICATIONS grant is
            // checked instead.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu)
            {
                return NotificationManagerCompat.From(Application.Context).AreNotificationsEnabled();
            }

            return AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Application.Context, PostNotificationsPermission) == global::Android.Content.PM.Permission.Granted;
        }
    }
}

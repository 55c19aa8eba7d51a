using System;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.PushNotifications;
using SyreRa.UI.Entities.PushNotifications;

namespace SyreRa.Android.GoogleServices
{
    /// <summary>
    /// Not exported: only this app's own pending intents can trigger it.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] { "com.syrera.directreply.REPLY" })]
    public class MessageReplyReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (!FcmListenerService.ReplyAction.Equals(intent.Action)) return;

            var createRequestCode = intent.GetIntExtra(GoogleServices.FcmListenerService.RequestCode, -1);
            // -1 means the RequestCode extra was absent, i.e. the intent was not built by
            // FcmListenerService.
            if (createRequestCode == -1) return;

            string reply = GetMessageText(intent);
            // Empty text means the notification body was tapped rather than a reply sent, so the
            // app is opened with the same message context.
            if (reply == string.Empty)
            {
                var openAppIntent = new Intent(context, typeof(MainActivity));
                // NewTask is required to start an activity from a receiver context.
                openAppIntent.AddFlags(ActivityFlags.NewTask);
                openAppIntent.PutExtra("projectId", intent.GetStringExtra("projectId"));
                openAppIntent.PutExtra("commentFK", intent.GetStringExtra("commentFK"));
                openAppIntent.PutExtra("commentType", intent.GetStringExtra("commentType"));
                openAppIntent.PutExtra("associatedItemName", intent.GetStringExtra("associatedItemName"));
                openAppIntent.PutExtra("questionId", intent.GetStringExtra("questionId"));

                context.StartActivity(openAppIntent);
                return;
            }
            // Unparsable or missing ids become 0; NumberStyles.None also rejects signs and
            // whitespace, so "-5" gives 0.
            int.TryParse(intent.GetStringExtra("projectId"), NumberStyles.None, CultureInfo.InvariantCulture, out var projectId);
            int.TryParse(intent.GetStringExtra("commentFK"), NumberStyles.None, CultureInfo.InvariantCulture, out var commentFK);
            int.TryParse(intent.GetStringExtra("commentType"), NumberStyles.None, CultureInfo.InvariantCulture, out var commentType);
            var associatedItemName = intent.GetStringExtra("associatedItemName");
            var payload = new CommentNotificationPayload()
            {
                ProjectId = projectId,
                CommentFK = commentFK,
                CommentType = (CommentType)commentType,
                AssociatedItemName = associatedItemName
            };

            try
            {
                // The send is not awaited, so the catch below only sees exceptions thrown while
                // scheduling, not send failures.
                Task.Run(async () => await QuickReplyHelper.SendQuickReply(reply, payload));
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            using (var notificationManager = NotificationManager.FromContext(context))
            {
                // Cancels every notification from this app, not just the one replied to.
                notificationManager?.CancelAll();
            }
        }

        public static string GetMessageText(Intent intent)
        {
            var remoteInput = RemoteInput.GetResultsFromIntent(intent);
            // Returns empty when the intent carries no RemoteInput results, e.g. from a plain
            // content tap.
            return remoteInput?.GetCharSequence(GoogleServices.FcmListenerService.KeyTextReply) ?? string.Empty;
        }

        private void SendErrorNotification(Context context)
        {
            var notification = new Notification.Builder(context, "syrera_default")
                .SetContentTitle("Unable To Send Message")
                .SetContentText("Something went wrong. Check your connection or try again later.")
                .SetAutoCancel(true)
                .SetSmallIcon(Resource.Drawable.notification)
                .Build();

            using (var notificationManager = NotificationManager.FromContext(context))
            {
                notificationManager?.Notify(0, notification);
            }
        }
    }
}

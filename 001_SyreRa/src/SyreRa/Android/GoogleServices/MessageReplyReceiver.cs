/*
 * Handles the broadcast fired by the push notification's reply action or by a tap on it. With no
 * typed text, it reopens MainActivity and copies the project and comment extras from the
 * broadcast. With text, it builds a CommentNotificationPayload and sends the reply through
 * QuickReplyHelper on a background task, and GoAsync keeps the broadcast alive until the send
 * ends. A successful send clears the app's notifications; a failed one posts an error notification
 * instead.
 */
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
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] { "com.syrera.directreply.REPLY" })]
    public class MessageReplyReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // Both checks drop broadcasts that FcmListenerService did not build: the action must
            // match, and the request-code extra must be present, since that service puts 0 and -1
            // means the extra is absent.
            if (!FcmListenerService.ReplyAction.Equals(intent.Action)) return;

            var createRequestCode = intent.GetIntExtra(GoogleServices.FcmListenerService.RequestCode, -1);
            if (createRequestCode == -1) return;

            string reply = GetMessageText(intent);
            // An empty reply is what a plain tap on the notification body delivers, because the
            // tap shares this intent; NewTask is needed to start an activity from a receiver's
            // context.
            if (reply == string.Empty)
            {
                var openAppIntent = new Intent(context, typeof(MainActivity));
                openAppIntent.AddFlags(ActivityFlags.NewTask);
                openAppIntent.PutExtra("projectId", intent.GetStringExtra("projectId"));
                openAppIntent.PutExtra("commentFK", intent.GetStringExtra("commentFK"));
                openAppIntent.PutExtra("commentType", intent.GetStringExtra("commentType"));
                openAppIntent.PutExtra("associatedItemName", intent.GetStringExtra("associatedItemName"));
                openAppIntent.PutExtra("questionId", intent.GetStringExtra("questionId"));

                context.StartActivity(openAppIntent);
                return;
            }
            // NumberStyles.None accepts digits only, so "42" parses to 42, while "", null, " 42"
            // or "-1" leave the value at 0.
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

            // GoAsync lets the send outlive OnReceive. Finish must run exactly once: the inner
            // finally runs it after the send, and the outer catch runs it if Task.Run itself
            // throws.
            var pendingResult = GoAsync();
            try
            {
                // The send runs in the background; send failures show an error notification,
                // and notifications are only cleared once the reply has been sent.
                Task.Run(async () =>
                {
                    try
                    {
                        await QuickReplyHelper.SendQuickReply(reply, payload);

                        using (var notificationManager = NotificationManager.FromContext(context))
                        {
                            // Cancels every notification the app has posted, not only the one that
                            // was replied to.
                            notificationManager?.CancelAll();
                        }
                    }
                    catch (Exception sendError)
                    {
                        Console.WriteLine(sendError);
                        SendErrorNotification(context);
                    }
                    finally
                    {
                        pendingResult.Finish();
                    }
                });
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                pendingResult.Finish();
                throw;
            }
        }

        // Returns the text typed in the notification's reply field, or an empty string when the
        // intent carries no RemoteInput results or no value under KeyTextReply.
        public static string GetMessageText(Intent intent)
        {
            var remoteInput = RemoteInput.GetResultsFromIntent(intent);
            return remoteInput?.GetCharSequence(GoogleServices.FcmListenerService.KeyTextReply) ?? string.Empty;
        }

        // Uses the fixed id 0 with no tag, so repeated failures replace a single error
        // notification, and it cannot collide with the tagged notifications that
        // FcmListenerService posts.
        private void SendErrorNotification(Context context)
        {
            // Posted on the push channel, which exists once the replied-to notification was shown;
            // a channel that was never created shows nothing on Android 8 and newer.
            var notification = new Notification.Builder(context, "syrera_push_notification_channel")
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

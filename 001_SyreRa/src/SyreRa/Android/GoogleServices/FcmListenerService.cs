/*
 * Receives Firebase Cloud Messaging callbacks on Android. A new registration token is stored
 * locally and registered with the auth service. Each incoming message either becomes a system
 * notification with an inline reply action or triggers a data refresh. A notification is shown
 * only when the message data does not mark it silent and the app's process is not in the
 * foreground; otherwise the messaging view models are told to reload. The notification's tap and
 * its reply both go through one PendingIntent carrying the message's project and comment fields.
 * On API 23 and above MessageReplyReceiver reads those fields back, and on older versions
 * MainActivity does. Services are looked up from CoreInitializer.Container at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs.Infrastructure;
using Android.App;
using AndroidX.Core.App;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.Navigation;
using Firebase.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Application = Android.App.Application;
using Console = System.Console;
using Debug = System.Diagnostics.Debug;
using RemoteInput = AndroidX.Core.App.RemoteInput;

namespace SyreRa.Android.GoogleServices
{
    [Service(Exported = true, Name = "syrera.FCMListenerService")]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FcmListenerService : FirebaseMessagingService
    {
        // Extra and action keys shared with MessageReplyReceiver, which reads the typed reply
        // under KeyTextReply and ignores broadcasts whose action or request-code extra do not
        // match.
        public const string KeyTextReply = "key_text_reply";
        public const string ReplyAction = "com.syrera.directreply.REPLY";
        public const string RequestCode = "request_code";

        // Channel id for push notifications; MessageReplyReceiver posts its error notification to
        // this same literal id, so the two must stay equal.
        const string NotificationChannel = "syrera_push_notification_channel";

        public override void OnNewToken(string refreshedToken)
        {
            Log.Info("FcmListenerService", "FireBaseMessagingService Token");
            // A blank token means the device cannot be registered: the user gets a translated
            // error dialog, and nothing is saved or sent.
            if (refreshedToken.IsBlank())
            {
                var messageDialogService = CoreInitializer.Container.GetService<IMessageDialogService>();
                messageDialogService?.ShowMessage(TranslateExtension.GetValue("PushNotificationErrorTitle", false, false), TranslateExtension.GetValue("NotificationsDisabled", false, false), null);
                return;
            }

            Log.Info("FcmListenerService", "FCM Registration Token received");
            SaveRegistrationInformation(refreshedToken);
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                // A missing or unparsable "silent" value leaves isSilent false, so the message is
                // shown; only a value TryParse reads as true, such as "True", suppresses it.
                bool.TryParse(GetValueOrDefault(message.Data, "silent", "false"), out bool isSilent);
                if (!isSilent && !ApplicationInForeground())
                {
                    global::Android.App.NotificationChannel channel = null;
                    // Notification channels exist only from API 26; on older versions channel
                    // stays null and the channel-creation step below is skipped.
                    if ((int)global::Android.OS.Build.VERSION.SdkInt >= 26)
                    {
                        channel = new global::Android.App.NotificationChannel(NotificationChannel, "SyreRa Notifications", NotificationImportance.High)
                        {
                            Description = "SyreRa Communication Push Notification Channel"
                        };
                        channel.EnableLights(true);
                        channel.EnableVibration(true);
                        channel.SetShowBadge(true);
                        channel.LockscreenVisibility = NotificationVisibility.Private;
                    }

                    global::Android.Content.Intent intent;
                    PendingIntent pendingIntent;

                    if ((int)global::Android.OS.Build.VERSION.SdkInt >= 23)
                    {
                        //Marshmallow and above handle pendingIntents a bit differently
                        intent = new global::Android.Content.Intent(this, typeof(MessageReplyReceiver))
                            .AddFlags(global::Android.Content.ActivityFlags.IncludeStoppedPackages)
                            .SetAction(ReplyAction)
                            .PutExtra(RequestCode, 0);

                        intent.PutExtra("projectId", GetValueOrDefault(message.Data, "projectId", ""));
                        intent.PutExtra("commentFK", GetValueOrDefault(message.Data, "commentFK", ""));
                        intent.PutExtra("commentType", GetValueOrDefault(message.Data, "commentType", ""));
                        intent.PutExtra("associatedItemName", GetValueOrDefault(message.Data, "associatedItemName", ""));
                        intent.PutExtra("questionId", GetValueOrDefault(message.Data, "questionId", ""));

                        // Casting Ticks to int keeps the low 32 bits, which gives a request code
                        // that varies between messages. With UpdateCurrent, a repeated code would
                        // overwrite the extras of an earlier notification's intent instead of
                        // making a new one.
                        var randomPendingIntentId = (int)DateTimeOffset.Now.Ticks;
                        // Mutable lets the system add the RemoteInput result to this intent when
                        // the user sends a reply.
                        pendingIntent = PendingIntent.GetBroadcast(this, randomPendingIntentId, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable);
                    }
                    else
                    {
                        // Below API 23 both the tap and the reply action open MainActivity
                        // directly with the same extras, so the broadcast receiver is not
                        // involved.
                        intent = new global::Android.Content.Intent(this, typeof(MainActivity));
                        intent.PutExtra("projectId", GetValueOrDefault(message.Data, "projectId", ""));
                        intent.PutExtra("commentFK", GetValueOrDefault(message.Data, "commentFK", ""));
                        intent.PutExtra("commentType", GetValueOrDefault(message.Data, "commentType", ""));
                        intent.PutExtra("associatedItemName", GetValueOrDefault(message.Data, "associatedItemName", ""));
                        intent.PutExtra("questionId", GetValueOrDefault(message.Data, "questionId", ""));

                        var randomPendingIntentId = (int)DateTimeOffset.Now.Ticks;
                        pendingIntent = PendingIntent.GetActivity(this, randomPendingIntentId, intent, PendingIntentFlags.UpdateCurrent);
                    }

                    var replyLabel = new Java.Lang.String("Reply to message...");
                    // The typed reply is stored under KeyTextReply, the key
                    // MessageReplyReceiver.GetMessageText reads.
                    var remoteInput = new RemoteInput.Builder(KeyTextReply)
                        .SetLabel(replyLabel)
                        .Build();

                    var replyAction = new NotificationCompat.Action.Builder(Resource.Drawable.notification, replyLabel, pendingIntent)
                        .AddRemoteInput(remoteInput)
                        .Build();

                    // Tapping the body uses the same pendingIntent as the reply action; with no
                    // typed text, the receiver treats the tap as a request to open the app.
                    var notification = new NotificationCompat.Builder(this, NotificationChannel)
                        .SetContentTitle(GetValueOrDefault(message.Data, "title", ""))
                        .SetContentText(GetValueOrDefault(message.Data, "body", ""))
                        .SetContentIntent(pendingIntent)
                        .SetAutoCancel(true)
                        .SetDefaults((int)NotificationDefaults.All) // Set the notification to vibrate, use sound, and use the lights
                        .AddAction(replyAction)
                        .SetSmallIcon(Resource.Drawable.notification)
                        .Build();

                    using (var notificationManager = NotificationManager.FromContext(this))
                    {
                        // The new id is one more than the first active notification's id, so an
                        // active notification with id 4 leads to id 5, and with none active the id
                        // is 0. Only the first entry of the active list is consulted.
                        var positionToInsertNotification = 0;
                        var activeNotifications = notificationManager?.GetActiveNotifications();
                        if (activeNotifications != null && activeNotifications.Any())
                        {
                            positionToInsertNotification = activeNotifications.First().Id + 1;
                        }

                        // Android allows creating an existing channel id again, so this runs for
                        // every shown message.
                        if (channel != null && channel.IsAssigned() && notificationManager != null)
                        {
                            notificationManager.CreateNotificationChannel(channel);
                        }

                        using (var notificationManagerCompat = NotificationManagerCompat.From(this))
                        {
                            // The tag is the fixed prefix plus the same number that is used as the
                            // id.
                            notificationManagerCompat.Notify("cocopn" + positionToInsertNotification, positionToInsertNotification, notification);
                        }
                    }
                }
                else
                {
                    // Silent messages, and messages received while the app is in the foreground,
                    // post nothing and only refresh the conversation screens.
                    RefreshData();
                }
                Log.Debug("FCMListenerService", "From:    " + message.From);
                Log.Debug("FCMListenerService", "Message: " + message.Data);
            }
            catch (Exception)
            {
            }

        }

        // Returns the value for key, or defaultValue when the message data lacks it; a null
        // dictionary throws, and OnMessageReceived's catch absorbs that.
        string GetValueOrDefault(IDictionary<string, string> dictionary, string key, string defaultValue = "")
        {
            return dictionary.ContainsKey(key) ? dictionary[key] : defaultValue;
        }

        // Pushes true to four messaging view models through INavigationHelper so their pages
        // reload, and sends any exception to IAnalyticsService instead of letting it escape. It
        // awaits only a completed task, so the whole body runs synchronously on the caller's
        // thread.
        async void RefreshData()
        {
            var container = CoreInitializer.Container;
            try
            {
                container.GetService<INavigationHelper>()?.SendDataToModel<IMessageBaseViewModel, IConversationThreadPageViewModel>(true);
                container.GetService<INavigationHelper>()?.SendDataToModel<IMessageBaseViewModel, IConversationsPageViewModel>(true);
                container.GetService<INavigationHelper>()?.SendDataToModel<IMessageBaseViewModel, ICommunicationsPageViewModel>(true);
                container.GetService<INavigationHelper>()?.SendDataToModel<IMessageBaseViewModel, IBidConversationsPageViewModel>(true);
            }
            catch (Exception e)
            {
                var analyticsService = container.GetService<IAnalyticsService>();
                analyticsService?.LogException(e);
            }

            await System.Threading.Tasks.Task.CompletedTask;
        }

        bool ApplicationInForeground()
        {
            // Only the first entry of the running-process list is checked. The app counts as
            // foreground when that entry's lowercased name equals PackageName and its importance
            // is Foreground; a null manager or process list gives false.
            var activityManager = GetSystemService(ActivityService) as ActivityManager;
            var runningAppProcesses = activityManager?.RunningAppProcesses?.ToList();

            var isForeground = false;
            if (runningAppProcesses?.ElementAt(0).ProcessName?.ToLowerInvariant().Equals(PackageName) == true
                && runningAppProcesses.ElementAt(0).Importance == Importance.Foreground)
            {
                isForeground = true;
            }

            return isForeground;
        }

        // Stores the token locally under "RegisteredMobileDevice" first, then awaits server
        // registration; when no IAuthService is registered, the await completes at once. Because
        // this is async void, OnNewToken returns before registration finishes.
        async void SaveRegistrationInformation(string token)
        {
            var container = CoreInitializer.Container;
            var registeredMobileDevice = new MobileDeviceInformation(token, MobileDeviceType.GoogleServices);
            container.GetService<IPersistedDataWrapper>()?.PersistObject("RegisteredMobileDevice", registeredMobileDevice);

            var authService = container.GetService<IAuthService>();
            await (authService?.RegisterDevice(token, MobileDeviceType.GoogleServices) ?? Task.CompletedTask);
        }
    }
}

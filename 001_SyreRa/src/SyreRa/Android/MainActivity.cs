using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using CommunityToolkit.Mvvm.Messaging;
using MAUI.Core.Messages;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Android.Platform;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Interfaces.Platform;

namespace SyreRa.Android
{
    /// <summary>
    /// The app's one activity, started by SplashActivity, by tapped notifications and by launcher
    /// shortcuts. A notification's extras become the deep-link options the app navigates with.
    /// </summary>
    [Activity(Theme = "@style/Maui.MainTheme.NoActionBar", LaunchMode = LaunchMode.SingleTop, Exported = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
        static readonly string[] PayloadKeys = { "projectId", "commentFK", "commentType", "associatedItemName", "questionId" };

        public static MainActivity Instance { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Instance = this;
            // The web view's file chooser asks for an activity through the messenger and hears
            // its result the same way.
            WeakReferenceMessenger.Default.Register<StartActivityForResultMessage>(this, (_, message) =>
                StartActivityForResult(message.Value.Intent, message.Value.ActivityId));
            SendNotificationPayload(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            SendNotificationPayload(intent);
        }

        /// <summary>
        /// Activity results go to the web view's file chooser and to speech recognition
        /// (SpeechRecognitionService.StartRecording started it).
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            WeakReferenceMessenger.Default.Send(new HandleResultMessage(new ResultMessage { RequestCode = requestCode, ResultCode = resultCode, Data = data }));
            (CoreInitializer.Container?.GetService<ISpeechRecognitionServiceBase>() as SpeechRecognitionService)?.HandleResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// While a page asks for the back key, its listeners get it instead of the navigation.
        /// </summary>
        public override void OnBackPressed()
        {
            var controller = CoreInitializer.Container?.GetService<IBackButtonNotificationController>();
            if (controller is { CanNotify: true })
            {
                controller.NotifyBackButtonPressed(CancellationToken.None);
                return;
            }
            base.OnBackPressed();
        }

        static void SendNotificationPayload(Intent intent)
        {
            var options = PayloadKeys.Where(key => intent?.HasExtra(key) == true)
                .ToDictionary(key => key, key => (object)intent.GetStringExtra(key));
            if (options.Count > 0)
            {
                WeakReferenceMessenger.Default.Send(new DeepLinkNavigationMessage(options));
            }
        }
    }
}

/*
 * Registers the Android implementations of platform services in the dependency injection
 * container, on top of what the base core initializer adds. Every registration here is a
 * singleton, so each interface resolves to one shared instance for the app's lifetime.
 */
using SyreRa.Android.Platform;
using SyreRa.Core.Android.Initialization;
using SyreRa.Core.BackgroundServices.TimeClock;
using SyreRa.Core.Entities.Interfaces.BackgroundServices.TimeClock;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Platform;
using MAUI.Core.BackgroundServices.TimeClock;
using MAUI.Core.Entities.Interfaces.BackgroundServices.TimeClock;
using Microsoft.Extensions.DependencyInjection;
using Acr.UserDialogs;

#nullable disable
namespace SyreRa.Android.Initializers
{
    public class PlatformInitializer : CorePlatformInitializer
    {
        public override void InitializePlatform(IServiceCollection builder)
        {
            // Base registrations run first. With Microsoft.Extensions.DependencyInjection, the
            // last registration of an interface is the one a single resolve returns, so the
            // entries below override any base entry for the same interface.
            base.InitializePlatform(builder);

            // Registers the existing UserDialogs.Instance object itself, under its static type, so
            // the container hands out that same object rather than building one.
            builder.AddSingleton(UserDialogs.Instance);
            builder.AddSingleton<IBackButtonNotificationController, BackButtonNotificationController>();
            builder.AddSingleton<ILauncherShortcut, LauncherShortcut>();
            builder.AddSingleton<ISpeechRecognitionServiceBase, SpeechRecognitionService>();
            // IToastHelper and IShareFileService come from the UI initializer (its ToastHelper and
            // ShareFileService), which registers after this one and so wins.
            builder.AddSingleton<IFileDownloadService, FileDownloadService>();
            builder.AddSingleton<ICustomAlertHelper, CustomAlertHelper>();
            builder.AddSingleton<INotificationHelper, NotificationHelper>();
            builder.AddSingleton<ICommonJobService, CommonJobService>();
            builder.AddSingleton<IBackgroundJobService, BackgroundJobService>();
            builder.AddSingleton<ITimeClockQueueMessagingService, TimeClockQueueMessagingService>();
        }

    }
}

using CommunityToolkit.Maui;
using Syncfusion.Maui.Core.Hosting;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Initializers;
using SyreRa.Core.Initializers;
using SyreRa.UI.Initializers;
using SyreRa.Core.Entities.Shared;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using SyreRa.Components.Effects;
using SyreRa.Components.Buttons;
using SyreRa.Components.ListViews;
using SyreRa.Components.Maps;
using FFImageLoading.Maui;

using SkiaSharp.Views.Maui.Controls.Hosting;
using SyreRa.Components.Search;
using SyreRa.Components.DataEntry;
using Syncfusion.Maui.TabView;
using SyreRa.Components.Web;
using SyreRa.Components.Layouts;
using SyreRa.Components.Labels;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Components;
using SyreRa.Components.Globals;
using Microsoft.Maui.LifecycleEvents;
using SyreRa.UI.Pages;
using SyreRa.Components.Layouts;
#if ANDROID
using Android.App;
using SyreRa.Handlers;
using FFImageLoading.Maui.Handlers;
using SyreRa.Android.Initializers;
using SyreRa.Android.Renderers;
using Microsoft.Maui.Controls.Compatibility.Hosting;
using SyreRa.Components.Android.Renderers.Effects;
using SyreRa.Components.Android.Handlers;
using SyreRa.Components.Android.Renderers.Switches;
using SyreRa.Components.Android.Renderers.Web;
using SyreRa.Android.Initializers;
using SyreRa.Android.Renderers.Web;
using Plugin.Firebase.Shared;
using Plugin.Firebase.Android;
using Plugin.Firebase.Auth;
using SyreRa.Components.Android.Renderers.ListViews;
using SyreRa.Components.Android.Renderers.Buttons;
using SyreRa.Android.Renderers;
using SyreRa.Components.Android.Renderers.Labels;
using SyreRa.Components.Android.Renderers.DataEntry;
using Firebase;
using SyreRa.Components.Android.Renderers.Layouts;
#endif

namespace SyreRa
{
	public static class MauiProgram
	{
		/// <summary>
		/// Static and public, and nothing in this class assigns it.
		/// </summary>
		public static MauiContext MauiContext;

		/// <summary>
		/// The platform passes its own service implementations; the Android build gives its
		/// PlatformInitializer when none is passed.
		/// </summary>
		public static MauiApp CreateMauiApp(IPlatformInitializer platformInitializer = null)
		{
			var builder = MauiApp.CreateBuilder();
			builder.UseMauiApp<App>()
				.UseMauiCommunityToolkit()
				.ConfigureSyncfusionCore()
				.UseFFImageLoading()
				.UseSkiaSharp()
				.RegisterEffects()
				.RegisterHandlers();
#if ANDROID
			builder.RegisterFirebaseServices();
			platformInitializer ??= new PlatformInitializer();
#endif
			return builder.RegisterIoCContainer(platformInitializer);
		}

		private static MauiAppBuilder RegisterEffects(this MauiAppBuilder builder)
		{
			builder.ConfigureEffects(effects =>
			{
				// Each pair maps a shared effect type to the Android implementation that shares
				// its name.
				effects.Add<Components.Effects.DisabledScrollEffect, Components.Android.Renderers.Effects.DisabledScrollEffect>();
#if ANDROID
				effects.Add<Components.Effects.ConversationListViewAutoScrollEffect, Components.Android.Renderers.Effects.ConversationListViewAutoScrollEffect>();
				effects.Add<Components.Effects.FontWeightEffect, Components.Android.Renderers.Effects.FontWeightEffect>();
#endif
				effects.Add<Components.Effects.ListViewSeparatorEffect, Components.Android.Renderers.Effects.ListViewSeparatorEffect>();
			});

			return builder;
		}

		private static MauiAppBuilder RegisterHandlers(this MauiAppBuilder builder)
		{
			builder.ConfigureMauiHandlers(handlers =>
			{
#if ANDROID
				handlers.AddHandler<DefaultMap, MapHandler>();

				handlers.AddHandler<CustomSearchBar, SearchBarExHandler>();
				handlers.AddHandler<ChatEditor, ChatEditorHandler>();
				handlers.AddHandler<NullableTimePicker, NullableTimePickerHandler>();
				handlers.AddHandler<BorderlessDatePicker, BorderlessDatePickerHandler>();
				handlers.AddHandler<BorderlessPicker, BorderlessPickerHandler>();

				// Keeps up to five tab pages alive off-screen in the ViewPager2, so switching tabs
				// does not destroy and rebuild their views. The cast assumes the tabbed view's
				// platform view is a ViewPager2 and throws if it is not.
				TabbedViewHandler.Mapper.AppendToMapping("FixMultiTab", (handler, view) =>
				{
					((AndroidX.ViewPager2.Widget.ViewPager2)handler.PlatformView).OffscreenPageLimit = 5;
				});

				// Compatibility renderers run through the Xamarin.Forms renderer layer instead of
				// MAUI handlers.
				handlers.AddCompatibilityRenderer<HybridWebView, HybridWebViewRenderer>();
				
				handlers.AddCompatibilityRenderer<ChatTextLabel, ChatTextLabelRenderer>();
				handlers.AddCompatibilityRenderer<EnhancedButton, EnhancedButtonRenderer>();
				// Applies to every stock Switch in the app.
				handlers.AddCompatibilityRenderer<Switch, DefaultSwitchRenderer>();
				handlers.AddCompatibilityRenderer<CustomLabel, CustomLabelRenderer>();
				handlers.AddCompatibilityRenderer<CustomTextView, CustomTextViewRenderer>();

				handlers.AddCompatibilityRenderer<CustomReturnEntry, CustomReturnEntryRenderer>();
				handlers.AddCompatibilityRenderer<GradientColorStacklayout, GradientColorStacklayoutRenderer>();
				// Replaces the renderer for every stock Button in the app, not only a custom
				// subclass.
				handlers.AddCompatibilityRenderer<Button, FlatButtonRenderer>();

				handlers.AddCompatibilityRenderer<MainTabPage, MainTabPageRenderer>();
        
				handlers.AddCompatibilityRenderer<CustomListView, CustomListViewRenderer>();

				handlers.AddCompatibilityRenderer<CustomFrame, CustomFrameRenderer>();
#endif
			});

			return builder;
		}

		private static MauiApp RegisterIoCContainer(this MauiAppBuilder builder, IPlatformInitializer platformInitializer)
		{
			// Init builds the app, so every service registration must come before this call.
			// ComponentsInitializer gets the built provider and can only resolve services
			// registered by CoreInitializer and the platform and UI initializers.
			var app = CoreInitializer.Init(builder,
				platformInitializer,
				new UIInitializer(),
				GetBuildConfiguration()
			);

			ComponentsInitializer.Init(app.Services);
			return app;
		}

		private static MSBuildConfiguration GetBuildConfiguration()
		{
			return new MSBuildConfiguration
			{
				Platform = DeviceInfo.Platform == DevicePlatform.Android ? BuildPlatforms.Android : BuildPlatforms.iOS,
				Configuration = BuildConfigurations.Debug
			};
		}

#if ANDROID
		private static MauiAppBuilder RegisterFirebaseServices(this MauiAppBuilder builder)
		{
			builder.ConfigureLifecycleEvents(events =>
			{
				events.AddAndroid(android =>
				{
					android.OnCreate((activity, state) =>
					{
						// Runs on each Android activity OnCreate, so Firebase is set up once an
						// activity and its saved state exist, not while the builder is being
						// configured.
						CrossFirebase.Initialize(activity, state, CreateCrossFirebaseSettings());
					});
				});

			});
			
			// Resolved lazily on first request, so CrossFirebaseAuth.Current is read after the
			// lifecycle initialisation has run rather than at registration time.
			builder.Services.AddSingleton<IFirebaseAuth>(_ => CrossFirebaseAuth.Current);
			return builder;
		}

		private static CrossFirebaseSettings CreateCrossFirebaseSettings()
		{
			// The arguments are positional booleans followed by three nulls; changing their order
			// changes which Firebase features are turned on.
			return new CrossFirebaseSettings(
				false,
				true,
				true,
				false,
				false,
				false,
				false,
				false,
				null,
				null,
				null);
		}
#endif
	}
}

// Stand-in for Syncfusion.Maui.Core's hosting extension ConfigureSyncfusionCore.
namespace Syncfusion.Maui.Core.Hosting
{
	public static class AppHostBuilderExtensions
	{
		/// <summary>The stand-in controls are plain MAUI views, so there are no handlers to register.</summary>
		public static MauiAppBuilder ConfigureSyncfusionCore(this MauiAppBuilder builder) => builder;
	}
}

// Stand-in for CommunityToolkit.Maui's hosting extensions (UseMauiCommunityToolkit, UseMauiCommunityToolkitMediaElement).
namespace CommunityToolkit.Maui
{
	public static class AppBuilderExtensions
	{
		/// <summary>The stand-in's controls are plain MAUI views, so there are no handlers to register.</summary>
		public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;

		public static MauiAppBuilder UseMauiCommunityToolkitMediaElement(this MauiAppBuilder builder) => builder;
	}
}

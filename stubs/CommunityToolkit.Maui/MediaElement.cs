// Stand-in for CommunityToolkit.Maui's MediaElement: holds the media source and playback settings that the screen shows.
namespace CommunityToolkit.Maui.Views
{
	public class MediaSource
	{
		public Uri Uri { get; init; }

		public static implicit operator MediaSource(string source) =>
			string.IsNullOrWhiteSpace(source) ? null : new MediaSource { Uri = new Uri(source, UriKind.RelativeOrAbsolute) };

		public override string ToString() => Uri?.ToString() ?? "";
	}

	/// <summary>
	/// This view only stores its settings and plays nothing, and it has no Play, Pause or Stop,
	/// which the toolkit's MediaElement provides.
	/// </summary>
	public class MediaElement : View
	{
		public static readonly BindableProperty SourceProperty =
			BindableProperty.Create(nameof(Source), typeof(MediaSource), typeof(MediaElement));

		public static readonly BindableProperty ShouldAutoPlayProperty =
			BindableProperty.Create(nameof(ShouldAutoPlay), typeof(bool), typeof(MediaElement), false);

		public static readonly BindableProperty ShouldShowPlaybackControlsProperty =
			BindableProperty.Create(nameof(ShouldShowPlaybackControls), typeof(bool), typeof(MediaElement), true);

		public MediaSource Source
		{
			get => (MediaSource)GetValue(SourceProperty);
			set => SetValue(SourceProperty, value);
		}

		public bool ShouldAutoPlay
		{
			get => (bool)GetValue(ShouldAutoPlayProperty);
			set => SetValue(ShouldAutoPlayProperty, value);
		}

		public bool ShouldShowPlaybackControls
		{
			get => (bool)GetValue(ShouldShowPlaybackControlsProperty);
			set => SetValue(ShouldShowPlaybackControlsProperty, value);
		}
	}
}

// Stand-in for FFImageLoading.Maui's CachedImage and SvgCachedImage: a MAUI Image with the caching settings XAML and code set.
using FFImageLoading.Cache;
using FFImageLoading.Work;

namespace FFImageLoading.Maui
{
	/// <summary>
	/// These settings are only stored: images load as in a plain MAUI Image, with no cache,
	/// retries, delay, placeholder, fade or transformations, all of which FFImageLoading's
	/// CachedImage applies.
	/// </summary>
	public class CachedImage : Image
	{
		public static readonly BindableProperty CacheTypeProperty =
			BindableProperty.Create(nameof(CacheType), typeof(CacheType), typeof(CachedImage), CacheType.All);

		public static readonly BindableProperty CacheDurationProperty =
			BindableProperty.Create(nameof(CacheDuration), typeof(TimeSpan?), typeof(CachedImage));

		public static readonly BindableProperty DownsampleToViewSizeProperty =
			BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

		public static readonly BindableProperty LoadingPriorityProperty =
			BindableProperty.Create(nameof(LoadingPriority), typeof(LoadingPriority), typeof(CachedImage), LoadingPriority.Normal);

		public static readonly BindableProperty LoadingDelayProperty =
			BindableProperty.Create(nameof(LoadingDelay), typeof(int?), typeof(CachedImage));

		public static readonly BindableProperty LoadingPlaceholderProperty =
			BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));

		public static readonly BindableProperty RetryCountProperty =
			BindableProperty.Create(nameof(RetryCount), typeof(int), typeof(CachedImage), 3);

		public static readonly BindableProperty BitmapOptimizationsProperty =
			BindableProperty.Create(nameof(BitmapOptimizations), typeof(bool?), typeof(CachedImage));

		public static readonly BindableProperty FadeAnimationEnabledProperty =
			BindableProperty.Create(nameof(FadeAnimationEnabled), typeof(bool?), typeof(CachedImage));

		public static readonly BindableProperty FadeAnimationForCachedImagesProperty =
			BindableProperty.Create(nameof(FadeAnimationForCachedImages), typeof(bool?), typeof(CachedImage));

		public static readonly BindableProperty TransformPlaceholdersProperty =
			BindableProperty.Create(nameof(TransformPlaceholders), typeof(bool?), typeof(CachedImage));

		public static readonly BindableProperty TransformationsProperty =
			BindableProperty.Create(nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage),
				defaultValueCreator: _ => new List<ITransformation>());

		public CacheType CacheType
		{
			get => (CacheType)GetValue(CacheTypeProperty);
			set => SetValue(CacheTypeProperty, value);
		}

		public TimeSpan? CacheDuration
		{
			get => (TimeSpan?)GetValue(CacheDurationProperty);
			set => SetValue(CacheDurationProperty, value);
		}

		public bool DownsampleToViewSize
		{
			get => (bool)GetValue(DownsampleToViewSizeProperty);
			set => SetValue(DownsampleToViewSizeProperty, value);
		}

		public LoadingPriority LoadingPriority
		{
			get => (LoadingPriority)GetValue(LoadingPriorityProperty);
			set => SetValue(LoadingPriorityProperty, value);
		}

		public int? LoadingDelay
		{
			get => (int?)GetValue(LoadingDelayProperty);
			set => SetValue(LoadingDelayProperty, value);
		}

		public ImageSource LoadingPlaceholder
		{
			get => (ImageSource)GetValue(LoadingPlaceholderProperty);
			set => SetValue(LoadingPlaceholderProperty, value);
		}

		public int RetryCount
		{
			get => (int)GetValue(RetryCountProperty);
			set => SetValue(RetryCountProperty, value);
		}

		public bool? BitmapOptimizations
		{
			get => (bool?)GetValue(BitmapOptimizationsProperty);
			set => SetValue(BitmapOptimizationsProperty, value);
		}

		public bool? FadeAnimationEnabled
		{
			get => (bool?)GetValue(FadeAnimationEnabledProperty);
			set => SetValue(FadeAnimationEnabledProperty, value);
		}

		public bool? FadeAnimationForCachedImages
		{
			get => (bool?)GetValue(FadeAnimationForCachedImagesProperty);
			set => SetValue(FadeAnimationForCachedImagesProperty, value);
		}

		public bool? TransformPlaceholders
		{
			get => (bool?)GetValue(TransformPlaceholdersProperty);
			set => SetValue(TransformPlaceholdersProperty, value);
		}

		public List<ITransformation> Transformations
		{
			get => (List<ITransformation>)GetValue(TransformationsProperty);
			set => SetValue(TransformationsProperty, value);
		}
	}

	/// <summary>A CachedImage whose sources may be SVG files.</summary>
	public class SvgCachedImage : CachedImage
	{
	}
}

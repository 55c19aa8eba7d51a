// Stand-in for FFImageLoading's ImageService: downloads images into a disk cache, pauses while lists scroll, and drops cache entries.
using System.Security.Cryptography;
using System.Text;
using FFImageLoading.Cache;

namespace FFImageLoading.Cache
{
	[Flags]
	public enum CacheType
	{
		None = 0,
		Memory = 1,
		Disk = 2,
		All = Memory | Disk
	}
}

namespace FFImageLoading
{
	public interface IImageService
	{
		TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null);
		void SetPauseWork(bool pauseWork, bool cancelExisting = false);
		Task InvalidateCacheEntryAsync(string key, CacheType cacheType, bool removeSimilar = false);
	}

	public class ImageService : IImageService
	{
		private static readonly HttpClient Http = new();
		private readonly object _pauseLock = new();
		private TaskCompletionSource _resume;

		public static IImageService Instance { get; } = new ImageService();

		internal static string CacheDirectory { get; } = Path.Combine(Path.GetTempPath(), "FFImageLoading");

		public TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null)
			=> new(url, cacheDuration ?? TimeSpan.FromDays(30));

		/// <summary>While paused, downloads wait; resuming lets them go on.</summary>
		public void SetPauseWork(bool pauseWork, bool cancelExisting = false)
		{
			lock (_pauseLock)
			{
				if (pauseWork)
				{
					_resume ??= new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
				}
				else
				{
					_resume?.TrySetResult();
					_resume = null;
				}
			}
		}

		public Task InvalidateCacheEntryAsync(string key, CacheType cacheType, bool removeSimilar = false)
		{
			if (cacheType.HasFlag(CacheType.Disk))
			{
				var file = CacheFile(key);
				if (File.Exists(file)) File.Delete(file);
			}
			return Task.CompletedTask;
		}

		internal Task WaitIfPausedAsync()
		{
			lock (_pauseLock) return _resume?.Task ?? Task.CompletedTask;
		}

		internal static string CacheFile(string key)
			=> Path.Combine(CacheDirectory, Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))));

		internal static async Task DownloadToCacheAsync(string url, TimeSpan cacheDuration)
		{
			var file = CacheFile(url);
			if (File.Exists(file) && DateTime.UtcNow - File.GetLastWriteTimeUtc(file) < cacheDuration) return;
			var bytes = await Http.GetByteArrayAsync(url);
			Directory.CreateDirectory(CacheDirectory);
			await File.WriteAllBytesAsync(file, bytes);
		}
	}

	/// <summary>One image request: its URL, how long it stays cached, and which caches keep it.</summary>
	public class TaskParameter
	{
		internal TaskParameter(string url, TimeSpan cacheDuration)
		{
			Url = url;
			CacheDuration = cacheDuration;
		}

		internal string Url { get; }
		internal TimeSpan CacheDuration { get; }
		internal CacheType CacheType { get; private set; } = CacheType.All;

		public TaskParameter WithCache(CacheType cacheType)
		{
			CacheType = cacheType;
			return this;
		}

		/// <summary>Fetches the image into the disk cache without decoding it for display.</summary>
		public async Task DownloadOnlyAsync<T>(IImageService imageService)
		{
			if (imageService is ImageService service) await service.WaitIfPausedAsync();
			if (!CacheType.HasFlag(CacheType.Disk)) return;
			await ImageService.DownloadToCacheAsync(Url, CacheDuration);
		}
	}
}

namespace FFImageLoading.Maui
{
	public static class MauiAppHostBuilderExtensions
	{
		/// <summary>Registers the image service, so pages and view models can take IImageService.</summary>
		public static MauiAppBuilder UseFFImageLoading(this MauiAppBuilder builder)
		{
			builder.Services.AddSingleton(ImageService.Instance);
			return builder;
		}
	}
}

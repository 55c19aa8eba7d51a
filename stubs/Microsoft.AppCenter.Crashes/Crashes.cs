// Stand-in for Microsoft.AppCenter.Crashes: errors go to the log; an unhandled crash is kept on disk and reported as the last session's crash on the next start.
using System.Text.Json;

namespace Microsoft.AppCenter.Crashes
{
	public static class Crashes
	{
		private static bool _enabled = true;
		private static readonly ErrorReport _lastSessionReport;

		private static string CrashFile => Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
			"AppCenter", "last-crash.json");

		// Runs when AppCenter.Start names Crashes: picks up the crash the previous session left and
		// records the next unhandled exception for the session after this one.
		static Crashes()
		{
			try
			{
				if (File.Exists(CrashFile))
				{
					_lastSessionReport = JsonSerializer.Deserialize<ErrorReport>(File.ReadAllText(CrashFile));
					File.Delete(CrashFile);
				}
			}
			catch (Exception e) when (e is IOException or JsonException or UnauthorizedAccessException)
			{
				AppCenter.Log($"last crash report unreadable: {e.Message}");
			}

			AppDomain.CurrentDomain.UnhandledException += (_, e) =>
			{
				if (!IsActive || e.ExceptionObject is not Exception exception) return;
				var report = new ErrorReport
				{
					Id = Guid.NewGuid().ToString(),
					AppErrorTime = DateTimeOffset.Now,
					StackTrace = exception.ToString(),
					Device = Device.Current(),
				};
				AppCenter.Log($"crash {exception.GetType().Name}: {exception.Message}");
				Directory.CreateDirectory(Path.GetDirectoryName(CrashFile)!);
				File.WriteAllText(CrashFile, JsonSerializer.Serialize(report));
			};
		}

		private static bool IsActive => _enabled && AppCenter.IsStarted(typeof(Crashes));

		public static Task<bool> IsEnabledAsync() => Task.FromResult(IsActive);

		public static Task SetEnabledAsync(bool enabled)
		{
			_enabled = enabled;
			return Task.CompletedTask;
		}

		public static Task<bool> HasCrashedInLastSessionAsync() => Task.FromResult(IsActive && _lastSessionReport != null);

		public static Task<ErrorReport> GetLastSessionCrashReportAsync() => Task.FromResult(IsActive ? _lastSessionReport : null);

		public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
		{
			if (!IsActive) return;
			var details = properties == null ? "" : " " + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
			AppCenter.Log($"error {exception.GetType().Name}: {exception.Message}{details}"
				+ (attachments.Length > 0 ? $" ({attachments.Length} attachments)" : ""));
		}
	}

	public class ErrorReport
	{
		public string Id { get; set; }
		public DateTimeOffset AppErrorTime { get; set; }
		public string StackTrace { get; set; }
		public Device Device { get; set; }
	}

	/// <summary>A file or text attached to a tracked error.</summary>
	public class ErrorAttachmentLog
	{
	}
}

// Stand-in for Microsoft.AppCenter.Analytics: tracked events go to the log while the service is started and enabled.
namespace Microsoft.AppCenter.Analytics
{
	public static class Analytics
	{
		private static bool _enabled = true;

		private static bool IsActive => _enabled && AppCenter.IsStarted(typeof(Analytics));

		public static Task<bool> IsEnabledAsync() => Task.FromResult(IsActive);

		public static Task SetEnabledAsync(bool enabled)
		{
			_enabled = enabled;
			return Task.CompletedTask;
		}

		public static void TrackEvent(string name, IDictionary<string, string> properties = null)
		{
			if (!IsActive) return;
			var details = properties == null ? "" : " " + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
			AppCenter.Log($"event {name}{details}");
		}
	}
}

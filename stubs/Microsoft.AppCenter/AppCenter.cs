// Stand-in for Microsoft.AppCenter's AppCenter class: starts the listed services and keeps the user id, writing to the log.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Microsoft.AppCenter.Analytics")]
[assembly: InternalsVisibleTo("Microsoft.AppCenter.Crashes")]

namespace Microsoft.AppCenter
{
	public static class AppCenter
	{
		internal static readonly HashSet<Type> StartedServices = new();

		internal static string UserId { get; private set; }

		/// <summary>Starts each service type given (Analytics, Crashes); a service starts once.</summary>
		public static void Start(string appSecret, params Type[] services)
		{
			foreach (var service in services)
			{
				lock (StartedServices)
				{
					if (!StartedServices.Add(service)) continue;
				}
				Log($"{service.Name} started");
				// The service's static constructor does its own start work (Crashes installs its handler).
				RuntimeHelpers.RunClassConstructor(service.TypeHandle);
			}
		}

		public static void SetUserId(string userId)
		{
			UserId = userId;
			Log($"user id set to {userId}");
		}

		internal static bool IsStarted(Type service)
		{
			lock (StartedServices) return StartedServices.Contains(service);
		}

		internal static void Log(string text) => Console.Error.WriteLine($"[appcenter] {text}");
	}
}

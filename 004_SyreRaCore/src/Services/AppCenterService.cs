/*
 * Wraps the App Center SDK behind three injected proxies and uses two public flags to decide
 * whether analytics events and error reports are sent. StartAnalyticsServiceAsync starts the SDK
 * with a key and sets each flag from what the SDK reports after trying to enable that feature.
 * StopAnalyticsServiceAsync disables both features. Until the flags turn true, LogEvent,
 * LogException and ReportLastCrashAsync return without doing anything.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace SyreRa.Core.Services;

public class AppCenterService : IAnalyticsService
{
	/// <summary>
	/// Defaults to false, so events are dropped until StartAnalyticsServiceAsync reads it back as
	/// true or a caller sets it.
	/// </summary>
	public bool IsAnalyticsEnabled { get; set; }

	public bool IsCrashReportingEnabled { get; set; }

	private Dictionary<string, string> UserDimensions { get; set; }

	private IAnalyticsProxy Analytics { get; }

	private IAppCenterProxy AppCenter { get; }

	private ICrashesProxy Crashes { get; }

	public AppCenterService(IAnalyticsProxy analytics, IAppCenterProxy appCenter, ICrashesProxy crashes)
	{
		Analytics = analytics;
		AppCenter = appCenter;
		Crashes = crashes;
	}

	public void LogEvent(string eventName, Dictionary<string, string> properties)
	{
		if (!IsAnalyticsEnabled) return;
		Analytics.TrackEvent(eventName, properties);
	}
	
	/// <summary>
	/// The event carries a single property built from key and value, with a null value sent as an
	/// empty string.
	/// </summary>
	public void LogEvent(string eventName, string key, string value = null)
	{
		if (!IsAnalyticsEnabled) return;
		value ??= string.Empty;
		Analytics.TrackEvent(eventName, new Dictionary<string, string>{ { key , value } });
	}

	public void LogException(Exception ex, Dictionary<string, string> properties)
	{
		if (!IsCrashReportingEnabled) return;
		Crashes.TrackError(ex, properties);
	}
	
	/// <summary>
	/// Resends the previous session's crash as a newly tracked error whose message is the crash's
	/// stack trace, tagged with OS, OS version, device model and error time. It returns early when
	/// crash reporting is off, the SDK reports no crash, or no report is available.
	/// </summary>
	public async Task ReportLastCrashAsync()
	{
		if (!IsCrashReportingEnabled) return;
		var didAppCrash = await Crashes.HasCrashedInLastSessionAsync();
		if (!didAppCrash) return;
		var crashReport = await Crashes.GetLastSessionCrashReportAsync();
		if (crashReport == null) return;

		var details = new Dictionary<string, string>
		{
			{ "OS", crashReport.Device.OsName},
			{ "OSVersion", crashReport.Device.OsVersion },
			{ "DeviceModel", crashReport.Device.Model },
			{ "AppErrorTime", crashReport.AppErrorTime.ToString() },
		};

		Crashes.TrackError(new Exception(crashReport.StackTrace), details);
	}

	public async Task StartAnalyticsServiceAsync(MSBuildConfiguration buildConfiguration, string secretKey)
	{
		// Returns early when both features are already on, so a repeated call does not start the
		// SDK again. A blank key also returns early and leaves the flags unchanged.
		if ((IsAnalyticsEnabled && IsCrashReportingEnabled) || secretKey.IsBlank()) return;

		try
		{
			AppCenter.Start(secretKey, typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));
			IsAnalyticsEnabled = await Analytics.IsEnabledAsync();
			IsCrashReportingEnabled = await Crashes.IsEnabledAsync();

			// Flags reflect the SDK state read back after Start; any feature still off is switched
			// on and its flag is read back again.
			if (IsAnalyticsEnabled && IsCrashReportingEnabled) return;

			if (!IsAnalyticsEnabled) await Analytics.SetEnabledAsync(true);
			IsAnalyticsEnabled = await Analytics.IsEnabledAsync();

			if (!IsCrashReportingEnabled) await Crashes.SetEnabledAsync(true);
			IsCrashReportingEnabled = await Crashes.IsEnabledAsync();
		}
		catch (Exception ex)
		{
			// In production or staging the failure is swallowed, and the flags keep whatever
			// values were set before the throw. Elsewhere a new exception is thrown, wrapping the
			// caught exception's inner exception.
			if (!ClientConstants.IsProductionOrStaging)
			{
				 throw new Exception("Error starting AppCenter Reporting", ex.InnerException);
			}
		}
	}
 
	public async Task StopAnalyticsServiceAsync()
	{
		// Each flag is refreshed from the SDK before disabling, so after this call both flags
		// are false.
		IsAnalyticsEnabled = await Analytics.IsEnabledAsync();
		if (IsAnalyticsEnabled) await Analytics.SetEnabledAsync(false);
		IsAnalyticsEnabled = false;

		IsCrashReportingEnabled = await Crashes.IsEnabledAsync();
		if (IsCrashReportingEnabled) await Crashes.SetEnabledAsync(false);
		IsCrashReportingEnabled = false;
	}

	public void UpdateUserDimensions(IDictionary<string, string> dimensions)
	{
		// At runtime the argument must be a Dictionary<string, string>, or the cast throws
		// InvalidCastException. The same instance is stored.
		UserDimensions = (Dictionary<string, string>) dimensions;
	}
	
	public void SetUserId(string userId)
	{
		// Passed straight to the SDK proxy, and not gated by either flag.
		AppCenter.SetUserId(userId);
	}
}

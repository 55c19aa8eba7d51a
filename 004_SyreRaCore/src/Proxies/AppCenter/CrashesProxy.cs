/*
 * Wraps the static App Center Crashes calls behind ICrashesProxy, so callers can check whether the
 * previous session crashed, fetch its report, toggle crash reporting and report handled
 * exceptions.
 */
using Microsoft.AppCenter.Crashes;
using SyreRa.Core.Entities.Interfaces.Proxies;

namespace SyreRa.Core.Proxies.AppCenter;

public class CrashesProxy : ICrashesProxy
{
    public Task<ErrorReport> GetLastSessionCrashReportAsync()
    {
        return Crashes.GetLastSessionCrashReportAsync();
    }

    public Task<bool> HasCrashedInLastSessionAsync()
    {
        return Crashes.HasCrashedInLastSessionAsync();
    }

    public Task<bool> IsEnabledAsync()
    {
        return Crashes.IsEnabledAsync();
    }

    public Task SetEnabledAsync(bool enabled)
    {
        return Crashes.SetEnabledAsync(enabled);
    }

    public void TrackError(Exception exception, IDictionary<string, string> properties = null)
    {
        // An empty attachment array is passed, so errors reported through this proxy carry no
        // attachment logs.
        Crashes.TrackError(exception, properties, Array.Empty<ErrorAttachmentLog>());
    }
}

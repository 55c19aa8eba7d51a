/*
 * Wraps App Center crash reporting: the enabled state, whether the last session crashed along with
 * its report, and tracking handled exceptions with optional properties.
 */
using Microsoft.AppCenter.Crashes;

namespace SyreRa.Core.Entities.Interfaces.Proxies;

public interface ICrashesProxy
{
    Task<ErrorReport> GetLastSessionCrashReportAsync();
    Task<bool> HasCrashedInLastSessionAsync();
    Task<bool> IsEnabledAsync();
    Task SetEnabledAsync(bool enabled);
    void TrackError(Exception exception, IDictionary<string, string> properties = null);
}

/*
 * Wraps the static App Center Analytics calls behind IAnalyticsProxy, so callers can read or
 * change whether analytics is enabled and can send named events with optional string properties.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using SyreRa.Core.Entities.Interfaces.Proxies;

namespace SyreRa.Core.Proxies.AppCenter;

public class AnalyticsProxy : IAnalyticsProxy
{
    public Task<bool> IsEnabledAsync()
    {
        return Analytics.IsEnabledAsync();
    }

    public Task SetEnabledAsync(bool enabled)
    {
        return Analytics.SetEnabledAsync(enabled);
    }

    public void TrackEvent(string name, IDictionary<string, string> properties = null)
    {
        Analytics.TrackEvent(name, properties);
    }
}

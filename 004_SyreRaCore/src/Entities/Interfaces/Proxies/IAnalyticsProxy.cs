/*
 * Contract to read or set whether analytics is on, and to track named events with optional
 * properties.
 */
namespace SyreRa.Core.Entities.Interfaces.Proxies;

public interface IAnalyticsProxy
{
    Task<bool> IsEnabledAsync();
    Task SetEnabledAsync(bool enabled);
    void TrackEvent(string name, IDictionary<string, string> properties = null);
}

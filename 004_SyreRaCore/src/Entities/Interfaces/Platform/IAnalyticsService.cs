/*
 * Declares what the app sends to analytics: named events with string properties, exceptions with
 * optional properties, and the user's id and dimensions.
 */
namespace SyreRa.Core.Entities.Interfaces.Platform;

/// <summary>Logs events and exceptions to the analytics back end.</summary>
public interface IAnalyticsService
{
    void LogEvent(string eventName, Dictionary<string, string> properties);
    /// <summary>
    /// An event with a single key and value; value may be left out and is then null.
    /// </summary>
    void LogEvent(string eventName, string key, string value = null);
    void LogException(Exception exception, Dictionary<string, string> properties = null);
    void SetUserId(string userId);
    void UpdateUserDimensions(IDictionary<string, string> dimensions);
}

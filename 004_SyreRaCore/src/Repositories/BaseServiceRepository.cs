using SyreRa.Core.Entities.Extensions;
using Newtonsoft.Json;

namespace SyreRa.Core.Repositories;

public class BaseServiceRepository
{
    protected bool NeedsToRefresh(DateTime lastRefreshTime, int secondsToRefresh)
    {
        // Returns true only once strictly more than secondsToRefresh seconds have passed.
        // lastRefreshTime is expected to be in UTC.
        return DateTime.UtcNow - lastRefreshTime > TimeSpan.FromSeconds(secondsToRefresh);
    }
    
    protected T DeserializeRawContent<T>(string rawContent)
    {
        // Blank content yields default(T), for example null for reference types, instead of a JSON
        // error.
        return !rawContent.IsBlank() ? JsonConvert.DeserializeObject<T>(rawContent) : default;
    }
}

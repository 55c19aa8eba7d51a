using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Repository;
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

    /// <summary>
    /// Keyed caches of the service repositories: the entry is fetched again when missing, fetched
    /// for another contractor, or older than secondsToRefresh.
    /// </summary>
    protected async Task<T> GetOrRefresh<TKey, T>(Dictionary<TKey, GenericBaseRepositoryResponse<T>> cache, TKey key, int contractorId, int secondsToRefresh, Func<Task<T>> fetch)
    {
        if (!cache.TryGetValue(key, out var cached) || cached.ContractorId != contractorId || NeedsToRefresh(cached.LastRefreshTime, secondsToRefresh))
        {
            cached = new GenericBaseRepositoryResponse<T>
            {
                Result = await fetch(),
                ContractorId = contractorId,
                LastRefreshTime = DateTime.UtcNow
            };
            cache[key] = cached;
        }

        return cached.Result;
    }

    /// <summary>
    /// Reads a document through the local store, which fetches it with retrievalTask when asked
    /// to, and deserializes what it holds.
    /// </summary>
    protected async Task<T> RetrieveDocument<T>(IDataStorageServices dataStorageServices, string documentId, string documentKey, Func<Task<string>> retrievalTask, bool shouldFetchFromService, bool shouldReturnLocalDataFirst)
    {
        var baseDocument = new DocumentBase
        {
            DocumentId = documentId,
            DocumentKey = documentKey,
            RetrievalTask = retrievalTask
        };

        var document = await dataStorageServices.Retrieve(baseDocument, shouldFetchFromService, shouldReturnLocalDataFirst);
        return DeserializeRawContent<T>(document.RawContent);
    }
}

namespace SyreRa.Core.Entities.Repository;

/// <summary>
/// A document whose content is a typed object instead of raw text. Local content counts as fresh
/// while CheckForLastRefreshTime is set and the last sync is less than MinutesToRefresh old.
/// </summary>
public class DocumentPOCO<T> : DocumentBase
{
    public new T RawContent { get; set; }

    public new Func<Task<T>> RetrievalTask { get; set; }

    public bool CheckForLastRefreshTime { get; set; }

    public double MinutesToRefresh { get; set; }

    public bool DidFetchFromServer { get; set; }
}

using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

namespace SyreRa.Core.Entities.Repository;

public class DocumentPOCO<T>
{
    public string DocumentId { get; set; }

    public Task<SelectionItemBasicInfoListResponse> RawContent { get; set; }

    public string LastSynced { get; set; }

    public bool CheckForLastRefreshTime { get; set; }

    public double MinutesToRefresh { get; set; }

    public bool IsLocalDataAvailable { get; set; }

    public Func<Task<T>> RetrievalTask { get; set; }

    public bool DidFetchFromServer { get; set; }

    public bool DidRetrievalTaskFailed { get; set; }
}

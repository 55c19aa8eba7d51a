/*
 * State of one stored document: its id and key, a function that returns its content as a string,
 * the raw content, availability and sync flags, last sync time, and the failure flag, exception
 * and HTTP status from the server.
 */
using System.Net;

namespace SyreRa.Core.Entities.Repository;

public class DocumentBase
{
    public string DocumentId { get; set; }

    public string DocumentKey { get; set; }

    public Func<Task<string>> RetrievalTask { get; set; }

    public string RawContent { get; set; }

    public bool IsLocalDataAvailable { get; set; }

    public bool IsNewDataAvailableFromFetchSync { get; set; }

    public DateTime LastSynced { get; set; }

    public bool DidRetrievalTaskFailed { get; set; }

    public Exception LastDocumentException { get; set; }

    public HttpStatusCode StatusDataFromServer { get; set; }
}

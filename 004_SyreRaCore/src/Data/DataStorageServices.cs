/*
 * Keeps server documents and file attachments in a per-user local database reached through the
 * injected proxy, and refreshes them from server retrieval tasks. InitializeLocalDataStoreForUser
 * must succeed first: until then Save throws, and both Retrieve overloads record that failure on
 * the request instead. Each Retrieve reads the stored copy when the offline-storage setting is on,
 * and stops early when offline, under maintenance or with no retrieval task. Otherwise it fetches,
 * stores non-empty results and raises DocumentsChangeStatus. File uploads gather bytes,
 * downloading any that are missing, then clear and rewrite the target directories in one proxy
 * database operation.
 */
using System.Net;
using SyreRa.Core.Entities.Exceptions;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses.Comments;
using LiteDB;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SyreRa.Core.Data;

public class DataStorageServices : IDataStorageServices
{
    private readonly IAppStatusHelper _appStatusHelper;
    private readonly IAnalyticsService _analyticsService;
    private readonly ILocalDBProxy _localDBProxy;
    private readonly IPersistedDataWrapper _persistedDataWrapper;
    /// <summary>
    /// Set only by InitializeLocalDataStoreForUser and cleared by ClearLocalDataStore. Save and
    /// both Retrieve overloads refuse to work while it is false.
    /// </summary>
    private bool IsInitialized { get; set; }
    /// <summary>
    /// Read from persisted settings on every access and defaults to false. While it is false,
    /// Retrieve ignores stored copies and fetched results are not written locally, so the store
    /// acts as a pass-through.
    /// </summary>
    private bool IsOfflineFeatureEnabled => _persistedDataWrapper.GetObject<bool>("IsOfflineStorageEnabled", false);


    public DataStorageServices(IPersistedDataWrapper persistedDataWrapper, IAppStatusHelper appStatusHelper, IAnalyticsService analyticsService, ILocalDBProxy localDBProxy)
    {
        _appStatusHelper = appStatusHelper;
        _analyticsService = analyticsService;
        _localDBProxy = localDBProxy;
        _persistedDataWrapper = persistedDataWrapper;
    }

    /// <summary>
    /// Raised with the request on Retrieve's offline path and at its end. It is raised again later
    /// from FetchAndStoreSync when a background refresh brings new content or an HTTP error. Early
    /// returns that skip the fetch do not raise it.
    /// </summary>
    public event EventHandler<DocumentBase> DocumentsChangeStatus;
    
    /// <summary>
    /// Builds two maps keyed by local storage path, each value pairing the attachment name with its
    /// bytes, then writes them. Bytes already on an attachment are used as they are; missing ones
    /// are downloaded from its URL and written back to the attachment. Two attachments with the
    /// same local path make Dictionary.Add throw before anything is written.
    /// </summary>
    public async Task UploadFilesToStorage(List<FileAttachment> localFilePathAttachments, string mainFileDirectoryPath, string thumbNailDirectoryPath, bool clearExistingFilesInDirectory = true)
    {
        var mainFileDictionaryMapping = new Dictionary<string, KeyValuePair<string, byte[]>>();
        var thumbnailFileDictionaryMapping = new Dictionary<string, KeyValuePair<string, byte[]>>();
        // One client serves every download and is disposed when the method returns, after the
        // database work.
        using var client = new WebClient();
        foreach (var currentFileAttachment in localFilePathAttachments)
        {
            if (currentFileAttachment.DataArray is null)
            {
                currentFileAttachment.DataArray = await UpdateFileDictionaryMappingToSave(dictionary: mainFileDictionaryMapping, client: client, 
                    fileUrl: currentFileAttachment.FileAttachmentUrl, fileAttachmentName: currentFileAttachment.FileAttachmentName, 
                    localFileStoragePath: currentFileAttachment.LocalMainFileStoragePath);
            }
            else
            {
                mainFileDictionaryMapping.Add(key: currentFileAttachment.LocalMainFileStoragePath, value: new KeyValuePair<string, byte[]>(key: currentFileAttachment.FileAttachmentName, value: currentFileAttachment.DataArray));
            }

            // Thumbnails are handled independently of main files, so an attachment can end up with
            // main bytes and no thumbnail, or the reverse.
            if (currentFileAttachment.ThumbnailDataArray is null)
            {
                currentFileAttachment.ThumbnailDataArray = await UpdateFileDictionaryMappingToSave(dictionary: thumbnailFileDictionaryMapping, client: client, 
                    fileUrl: currentFileAttachment.ThumbNailFileUrl, fileAttachmentName: currentFileAttachment.FileAttachmentName, 
                    localFileStoragePath: currentFileAttachment.LocalThumbnailStoragePath);
            }
            else
            {
                thumbnailFileDictionaryMapping.Add(key: currentFileAttachment.LocalThumbnailStoragePath, value: new KeyValuePair<string, byte[]>(key: currentFileAttachment.FileAttachmentName, value: currentFileAttachment.ThumbnailDataArray));
            }
        }

        // Each directory must be deleted before files are uploaded into it; reversing the order
        // would delete the files just written. With clearExistingFilesInDirectory false, new files
        // are added beside the existing ones. All four steps share the one database instance
        // handed to the callback.
        _localDBProxy.PerformLiteDBOperations((LiteDatabase database) => 
        {
            if (clearExistingFilesInDirectory)
                _localDBProxy.DeleteFilesFromLocalStorageDirectory(localStorageDirectoryPath: mainFileDirectoryPath, database: database);

            _localDBProxy.UploadFilesToStorage(localStorageFileDictionaryMapping: mainFileDictionaryMapping, database: database);

            if (clearExistingFilesInDirectory)
                _localDBProxy.DeleteFilesFromLocalStorageDirectory(localStorageDirectoryPath: thumbNailDirectoryPath, database: database);
            
            _localDBProxy.UploadFilesToStorage(localStorageFileDictionaryMapping: thumbnailFileDictionaryMapping, database: database);
        });
    }

    /// <summary>
    /// Returns null without adding an entry when the URL is blank, so such an attachment keeps a
    /// null array and nothing is stored for it. Otherwise it reads the whole response into memory,
    /// adds it under localFileStoragePath and returns the same bytes.
    /// </summary>
    private async Task<byte[]> UpdateFileDictionaryMappingToSave(Dictionary<string, KeyValuePair<string, byte[]>> dictionary, WebClient client, string fileUrl, string fileAttachmentName, string localFileStoragePath)
    {
        if (string.IsNullOrWhiteSpace(fileUrl))
            return null;

        await using var stream = await client.OpenReadTaskAsync(fileUrl);
        await using var memoryStream = new MemoryStream();
        await stream.CopyToAsync(memoryStream);
        var byteArray = memoryStream.ToArray();
        dictionary.Add(key: localFileStoragePath, new KeyValuePair<string, byte[]>(key: fileAttachmentName, value: byteArray));

        return byteArray;
    }

    public Dictionary<string, byte[]> GetFiles(string directoryPathToGetFiles)
    {
        return _localDBProxy.GetFiles(directoryPathToGetFiles);
    }
    
    /// <summary>
    /// Loads both directories once, then matches each attachment by its local main and thumbnail
    /// paths. An attachment with no stored file keeps whatever array it already had.
    /// </summary>
    public void AssignByteArrayToFileAttachments(List<FileAttachment> fileAttachments, string mainFilesDirectory, string thumbnailFilesDirectory)
    {
        var mainFiles = GetFiles(directoryPathToGetFiles: mainFilesDirectory);
        var thumbnailFiles = GetFiles(directoryPathToGetFiles: thumbnailFilesDirectory);

        foreach (var fileAttachment in fileAttachments)
        {
            if (mainFiles.ContainsKey(fileAttachment.LocalMainFileStoragePath))
                fileAttachment.DataArray = mainFiles[fileAttachment.LocalMainFileStoragePath];

            if (thumbnailFiles.ContainsKey(fileAttachment.LocalThumbnailStoragePath))
                fileAttachment.ThumbnailDataArray = thumbnailFiles[fileAttachment.LocalThumbnailStoragePath];
        }
    }

    /// <summary>
    /// Delete an object from a table based on the key
    /// </summary>
    /// <param name="documentId"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool DeleteObject(string documentId, BsonValue key)
    {
        return _localDBProxy.DeleteObject(documentId: documentId, key: key);
    }

    /// <summary>
    /// Delete a file that was written to the local document storage directory
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public bool DeleteFile(string filePath)
    {
        return _localDBProxy.DeleteFile(filePath: filePath);
    }

    public async Task<LocalStorageDocument<T>> GetLocalStorageDocument<T>(string documentId)
    {
        // The proxy read is synchronous and the awaited task is already complete, so the method
        // finishes before it returns its task.
        var objectToReturn = _localDBProxy.GetLocalStorageDocument<LocalStorageDocument<T>>(documentId);
        await Task.CompletedTask;
        return objectToReturn;
    }

    public bool InitializeLocalDataStoreForUser(string encryptionKey, int userId)
    {
        try
        {
            // One database per user: userId 42 gives the fixed prefix followed by _42, so each
            // user opens a separate store.
            string localDbName = $"BelroVikMobileDB_{userId}";
            IsInitialized = _localDBProxy.InitializeDatabase(dataBaseName: localDbName, encryptionKey: encryptionKey);

            if (IsInitialized)
            {
                // The event is logged only on success; a false result from the proxy is returned
                // without logging.
                _analyticsService.LogEvent("Local Storage Initialized", new Dictionary<string, string>());
            }

            return IsInitialized;
        }
        catch (Exception exception)
        {
            // Any exception is logged and reported as false. IsInitialized keeps its previous
            // value, because the assignment never ran.
            _analyticsService.LogException(exception: exception);
            return false;
        }
    }
    
    /// <summary>
    /// Seeds a document with a default-constructed T only when none exists under this id and key,
    /// so existing data is never overwritten. T needs a public parameterless constructor, and the
    /// store must be initialized or Save throws.
    /// </summary>
    public void InitializeDocument<T>(string documentId, string documentKey)
    {
        bool objectExists = _localDBProxy.CheckIfDocumentExists(documentId: documentId, documentKey: documentKey);

        if (!objectExists)
        {
            var newObject = Activator.CreateInstance<T>();
            Save(mainId: documentId, valueKey: documentKey, objectToSave: newObject);
        }
    }
    
    #region Document and DocumentPOCO Access Methods

    public async Task<DocumentBase> Retrieve(DocumentBase request, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false)
    {
        try
        {
            // This is thrown inside the try, so the generic catch turns it into a recorded
            // exception on the request instead of passing it to the caller.
            if(!IsInitialized)
                throw new InvalidOperationException("Local DB Data Services must be initialized before use!");

            // With offline storage off, the request starts from an empty string, so
            // IsLocalDataAvailable is false.
            var result = IsOfflineFeatureEnabled ? _localDBProxy.GetString(mainId: request.DocumentId, valueKey: request.DocumentKey) : string.Empty;
            request.RawContent = result;
            request.IsLocalDataAvailable = !string.IsNullOrEmpty(request.RawContent);
            request.IsNewDataAvailableFromFetchSync = false;
            
            // Offline: returns whatever local copy exists and notifies listeners, without
            // contacting the server.
            if (_appStatusHelper.IsOffline)
            {
                DocumentsChangeStatus?.Invoke(this, request);
                return request;
            }

            // These exits return the local copy without raising DocumentsChangeStatus.
            if (!shouldFetchFromService || request.RetrievalTask is null || _appStatusHelper.IsSiteUnderMaintenance)
                return request;

            if (shouldReturnLocalDataFirst && request.IsLocalDataAvailable)
            {
                // Not awaited: the caller gets the local copy now, and listeners may get a second
                // DocumentsChangeStatus when the background fetch finishes with different content.
                FetchAndStoreSync(request);
            }
            else
            {
                // A blank server result keeps the local copy in RawContent and leaves LastSynced
                // unchanged.
                result = await FetchAndStoreAsync(mainId: request.DocumentId, valueKey: request.DocumentKey, retrievalTask: request.RetrievalTask);
                if (!result.IsBlank())
                {
                    request.LastSynced = DateTime.UtcNow;
                    request.RawContent = result;
                    request.DidRetrievalTaskFailed = false;
                }
            }
        }
        catch (CustomHttpException ex)
        {
            // An Unauthorized response wipes the stored copy by saving an empty string, so it is
            // not served later. The handler below then reports no local data, because RawContent
            // is empty.
            if (ex.StatusCode == HttpStatusCode.Unauthorized)
            {
                await Save(mainId: request.DocumentId, valueKey: request.DocumentKey, objectToSave: string.Empty);
                request.RawContent = string.Empty;
            }
            HandleCustomExceptionFromServiceCall(exception: ex, request: request);
        }
        catch (Exception ex)
        {
            // Any other failure, including the not-initialized case, discards the content.
            HandleGenericExceptionFromServiceCall(exception: ex, request: request);
        }

        DocumentsChangeStatus?.Invoke(this, request);
        return request;  
    }

    /// <summary>
    /// Throws when not initialized. The write is synchronous and the returned task is already
    /// complete, so callers that do not await it, such as InitializeDocument, still have the value
    /// stored on return.
    /// </summary>
    public Task Save(string mainId, string valueKey, object objectToSave)
    {
        if(!IsInitialized)
            throw new InvalidOperationException("Local DB Data Services must be initialized before use!");

        //don't serialize if object saved is of type string, as we're assuming the calling code has handled that case. If we do, the serialized version will be stored in the DB
        string valueToStore = objectToSave is string s ? s : JsonConvert.SerializeObject(objectToSave);
        _localDBProxy.SetString(mainId: mainId, valueKey: valueKey, valueToStore);
        //pattern followed from https://docs.microsoft.com/en-us/dotnet/standard/async-in-depth
        return Task.CompletedTask;
    }

    /// <summary>
    /// Unlike Save, this has no initialization check; the document goes straight to the proxy.
    /// </summary>
    public async Task SaveLocalStorageDocument<T>(string documentId, LocalStorageDocument<T> documentToSave)
    {
        await Task.CompletedTask;
        _localDBProxy.SaveLocalStorageDocument<LocalStorageDocument<T>>(documentToStore: documentToSave, documentId: documentId);
    }

    /// <summary>
    /// On success the flag is cleared, so Save and Retrieve fail until
    /// InitializeLocalDataStoreForUser runs again. On failure the exception is logged and the flag
    /// is unchanged.
    /// </summary>
    public bool ClearLocalDataStore()
    {
        try
        {
            _localDBProxy.ClearLocalDataStore();
            IsInitialized = false;
            return true;
        }
        catch(Exception ex)
        {
            _analyticsService.LogException(exception: ex);
            return false;
        }
    }

    #endregion

    #region RetrieveLocalStorageAsync Access Methods

    #region Unified Methods

    /// <summary>
    /// Follows the same flow as the string overload. Here the stored document carries its last sync
    /// time, so a recent local copy can replace the server call.
    /// </summary>
    public async Task<DocumentPOCO<T>> Retrieve<T>(DocumentPOCO<T> request, bool shouldFetchFromService = true)
    {
        try
        {
            if (!IsInitialized)
                throw new InvalidOperationException("LiteDB Data Services must be initialized before use!");

            var result = IsOfflineFeatureEnabled ? await GetLocalStorageDocument<T>(documentId: request.DocumentId): null;
            var returnLocalData = false;
            
            if (result is not null)
            {
                request.RawContent = result.ObjectToSave;
                request.LastSynced = result.LastSyncedDateTime;
                // Local data is returned without a fetch when refresh checking is on and the copy
                // is younger than MinutesToRefresh. With 10 minutes, a copy synced 4 minutes ago
                // (4 < 10) is used, and one synced 12 minutes ago is fetched again.
                returnLocalData = request.CheckForLastRefreshTime && DateTime.UtcNow - result.LastSyncedDateTime < TimeSpan.FromMinutes(request.MinutesToRefresh);
            }

            if (_appStatusHelper.IsOffline)
            {
                // IsLocalDataAvailable is set only on this offline path and by the exception
                // handlers.
                request.IsLocalDataAvailable = !request.RawContent.IsNull();
                DocumentsChangeStatus?.Invoke(this, request);
                return request;
            }

            // These exits, including the recent-local-copy case, return without raising
            // DocumentsChangeStatus.
            if (!shouldFetchFromService || request.RetrievalTask is null || _appStatusHelper.IsSiteUnderMaintenance || returnLocalData)
                return request;

            // The helper wraps the server result in a new document stamped with the current UTC
            // time.
            result = await FetchAndStoreLocalStorageDocumentAsync(documentId: request.DocumentId, retrievalTask: request.RetrievalTask);
            if (!result.IsNull())
            {
                request.DidFetchFromServer = true;
                request.LastSynced = result.LastSyncedDateTime;
                request.RawContent = result.ObjectToSave;
                request.DidRetrievalTaskFailed = false;
            }
        }
        catch (CustomHttpException ex)
        {
            // Unlike the string overload, an Unauthorized response does not clear the stored copy
            // here.
            HandleCustomExceptionFromServiceCall(exception: ex, request: request);
        }
        catch (Exception ex)
        {
            HandleGenericExceptionFromServiceCall(exception: ex, request: request);
        }
        DocumentsChangeStatus?.Invoke(this, request);
        return request;
    }

    #endregion

    /// <summary>
    /// Keeps RawContent, so callers can still show the local copy. It records the failure, the
    /// exception and its HTTP status.
    /// </summary>
    private void HandleCustomExceptionFromServiceCall(CustomHttpException exception, DocumentBase request)
    {
        request.IsLocalDataAvailable = !string.IsNullOrEmpty(request.RawContent);
        request.DidRetrievalTaskFailed = true;
        request.LastDocumentException = exception;
        request.StatusDataFromServer = exception.StatusCode;
    }

    /// <summary>
    /// Clears the content and availability and records the exception; DidRetrievalTaskFailed is
    /// left as it was.
    /// </summary>
    private void HandleGenericExceptionFromServiceCall(Exception exception, DocumentBase request)
    {
        request.RawContent = null;
        request.IsLocalDataAvailable = false;
        request.LastDocumentException = exception;
    }

    /// <summary>
    /// Exceptions from retrievalTask pass on to the caller's catch blocks. A non-blank result is
    /// stored only when offline storage is on, and it is returned either way.
    /// </summary>
    private async Task<string> FetchAndStoreAsync(string mainId, string valueKey, Func<Task<string>> retrievalTask)
    {
        var result = await retrievalTask();

        //If there is a valid result, update the database
        if (!result.IsBlank() && IsOfflineFeatureEnabled)
            await Save(mainId: mainId, valueKey: valueKey, objectToSave: result);

        return result;
    }

    /// <summary>
    /// Async void: the caller does not wait for it, and exceptions other than CustomHttpException
    /// are logged without changing the document.
    /// </summary>
    private async void FetchAndStoreSync(DocumentBase documentBase)
    {
        // The values are copied before the await, so the comparison uses the content the caller
        // already received.
        string mainId = documentBase.DocumentId;
        string valueKey = documentBase.DocumentKey;
        var retrievalTask = documentBase.RetrievalTask;
        string rawContent = documentBase.RawContent;
        try 
        {
            var result = await retrievalTask();

            //If there is a valid result, update the database
            if (!result.IsBlank() && IsOfflineFeatureEnabled && !JToken.DeepEquals(result, rawContent))
            {
                await Save(mainId: mainId, valueKey: valueKey, objectToSave: result);
                documentBase.LastSynced = DateTime.UtcNow;
                documentBase.RawContent = result;
                documentBase.DidRetrievalTaskFailed = false;
                documentBase.IsNewDataAvailableFromFetchSync = true;
                DocumentsChangeStatus?.Invoke(this,documentBase);
            }
        }
        catch (Exception ex) when (ex is not CustomHttpException)
        {
            // The filter on the previous handler leaves CustomHttpException to the next handler.
            // Other failures are only logged and never rethrown, because the caller cannot observe
            // exceptions from this async void method.
            _analyticsService.LogException(exception: ex);
        }
        catch (CustomHttpException ex)
        {
            // Same Unauthorized handling as in Retrieve: the stored copy is replaced with an empty
            // string.
            if (ex.StatusCode == HttpStatusCode.Unauthorized)
            {  
                await Save(mainId: mainId, valueKey: valueKey, objectToSave: string.Empty);
                documentBase.RawContent = string.Empty;
            }          
            HandleCustomExceptionFromServiceCall(exception: ex, request: documentBase);
            // Listeners are told of the failure, with the flag saying that no new data arrived.
            documentBase.IsNewDataAvailableFromFetchSync = false;
            DocumentsChangeStatus?.Invoke(this,documentBase);
            
        }
    }


    /// <summary>
    /// Unless retrievalTask throws, this returns a new document stamped with the current UTC time,
    /// even for a null result. It stores that document only when result.IsNull() is false and
    /// offline storage is on.
    /// </summary>
    private async Task<LocalStorageDocument<T>> FetchAndStoreLocalStorageDocumentAsync<T>(string documentId, Func<Task<T>> retrievalTask)
    {
        var result = await retrievalTask();
        var documentToReturn = new LocalStorageDocument<T>
        {
            LastSyncedDateTime = DateTime.UtcNow,
            ObjectToSave = result
        };
        //If there is a valid result, update the database
        if (!result.IsNull() && IsOfflineFeatureEnabled)
            await SaveLocalStorageDocument(documentId: documentId, documentToSave: documentToReturn);
        
        return documentToReturn;
    }
    #endregion
}

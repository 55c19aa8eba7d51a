/*
 * Contract for the local store built on LiteDB, whose keys are BsonValue. It covers initializing
 * the store for one user with an encryption key, saving and reading documents by id and key, and
 * holding file attachments as byte arrays under main and thumbnail directories. The Retrieve flags
 * choose between fetching from the service and returning local data first, and
 * DocumentsChangeStatus raises document changes. UploadFilesToStorage clears existing files by
 * default unless false is passed.
 */
using SyreRa.Core.Entities.Responses.Comments;
using LiteDB;
using SyreRa.Core.Entities.Repository;

namespace SyreRa.Core.Entities.Interfaces.Data;

public interface IDataStorageServices
{
    event EventHandler<DocumentBase> DocumentsChangeStatus;
    Task UploadFilesToStorage(List<FileAttachment> localFilePathAttachments, string mainFileDirectoryPath, string thumbNailDirectoryPath, bool clearExistingFilesInDirectory = true);
    Dictionary<string, byte[]> GetFiles(string directoryPathToGetFiles);
    void AssignByteArrayToFileAttachments(List<FileAttachment> fileAttachments, string mainFilesDirectory, string thumbnailFilesDirectory);
    bool DeleteObject(string documentId, BsonValue key);
    bool DeleteFile(string filePath);
    Task<LocalStorageDocument<T>> GetLocalStorageDocument<T>(string documentId);
    bool InitializeLocalDataStoreForUser(string encryptionKey, int userId);
    void InitializeDocument<T>(string documentId, string documentKey);
    Task<DocumentBase> Retrieve(DocumentBase request, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
    Task Save(string mainId, string valueKey, object objectToSave);
    Task SaveLocalStorageDocument<T>(string documentId, LocalStorageDocument<T> documentToSave);
    bool ClearLocalDataStore();
    Task<DocumentPOCO<T>> Retrieve<T>(DocumentPOCO<T> request, bool shouldFetchFromService = true);
}

/*
 * Contract over a LiteDB database. It opens the database by name with an encryption key and runs
 * arbitrary operations through PerformLiteDBOperations. It stores documents and strings under ids
 * and keys, and keeps files as byte arrays keyed by path. The file upload and directory delete
 * calls take an ILiteDatabase, so they work on a database handle the caller already holds, such as
 * one given to an operation.
 */
using LiteDB;

namespace SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;

public interface ILocalDBProxy
{
    bool InitializeDatabase(string dataBaseName, string encryptionKey);
    void PerformLiteDBOperations(Action<LiteDatabase> dbOperationToInvoke);
    void DeleteFilesFromLocalStorageDirectory(string localStorageDirectoryPath, ILiteDatabase database);
    void ClearLocalDataStore();
    string GetString(string mainId, string valueKey);
    void SaveLocalStorageDocument<T>(T documentToStore, string documentId);
    T GetLocalStorageDocument<T>(string documentId);
    void UploadFilesToStorage(Dictionary<string, KeyValuePair<string, byte[]>> localStorageFileDictionaryMapping, ILiteDatabase database);
    Dictionary<string, byte[]> GetFiles(string directoryPathToGetFiles);
    bool DeleteObject(string documentId, BsonValue key);
    bool DeleteFile(string filePath);
    void SetString(string mainId, string valueKey, string stringToSave);
    bool CheckIfDocumentExists(string documentId, string documentKey);
}

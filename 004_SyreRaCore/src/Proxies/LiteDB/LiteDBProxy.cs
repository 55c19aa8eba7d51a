/*
 * Keeps app data in a password-protected LiteDB file under the local application data folder,
 * offering key/value strings, typed documents and a file store. InitializeDatabase must run first,
 * because it records the store name and key that GetDataBase reads. Only GetString and SetString
 * check the initialized flag. The other members rely on GetDataBase, which throws when its IsNull
 * check on the name or key fails. Each public operation opens a fresh LiteDatabase and disposes it
 * when done, except the two file helpers that take an open ILiteDatabase, meant for use inside
 * PerformLiteDBOperations. ClearLocalDataStore deletes the files on disk and resets the state, so
 * initialization can run again.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using LiteDB;

namespace SyreRa.Core.Proxies.LiteDB;

public class LiteDBProxy : ILocalDBProxy
{
    private bool _isInitialized;
    private string _encryptionKey;
    private string _localDataStoreName;
    /// <summary>
    /// Prepended to every file id on upload and delete and cut off by length in GetFiles, e.g. path
    /// "docs/a.pdf" is stored as "$/docs/a.pdf" and returned as "docs/a.pdf".
    /// </summary>
    private const string LocalFileStoragePathPrefix = "$/";
    private const string LocalDataDirectoryName = "LocalDBHolder";

    public bool InitializeDatabase(string localDataStoreName, string encryptionKey)
    {
        // The blank-key check comes before the initialized check, so a blank key returns false
        // even when the store is already open.
        if (encryptionKey.IsBlank()) return false;
        // Once initialized, later calls keep the first name and key, so ClearLocalDataStore must
        // run before switching stores.
        if (_isInitialized) return true;

        _localDataStoreName = localDataStoreName;
        _encryptionKey = encryptionKey;
        var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),LocalDataDirectoryName);
        // Create local data directory if not exist.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        // Opening and disposing once creates or opens the file now, so a failure throws before
        // _isInitialized is set.
        using var localDatabase = this.GetDataBase();

        _isInitialized = true;
        return true;
    }

    private LiteDatabase GetDataBase()
    {
        if (_localDataStoreName.IsNull() || _encryptionKey.IsNull())
        {
            throw new Exception("Invalid Data Store Connection String.");
        }

        var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),LocalDataDirectoryName,_localDataStoreName);

        var mapper = new BsonMapper();
        // DateTimes are stored as invariant round-trip "o" strings and parsed back with
        // RoundtripKind, which keeps their Kind and full precision on reading.
        mapper.RegisterType<DateTime>(value => value.ToString("o", System.Globalization.CultureInfo.InvariantCulture),bson => DateTime.ParseExact(bson.AsString, "o", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind));

        // Setting Password makes LiteDB encrypt the file with the stored key.
        return new LiteDatabase(new ConnectionString
        {
            Filename = path,
            Password = _encryptionKey
        },mapper);
    }

    public void PerformLiteDBOperations(Action<LiteDatabase> dbOperationToInvoke)
    {
        using var localDatabase = this.GetDataBase();
        // A null action still opens and closes the database.
        dbOperationToInvoke?.Invoke(localDatabase);
    }

    public void DeleteFilesFromLocalStorageDirectory(string localStorageFileDirectoryPath, ILiteDatabase db)
    {
        // Get currently available files with file path containing the given local file path string.
        var allFiles = db.FileStorage.Find(i => i.Id.Contains(localStorageFileDirectoryPath)).ToList();

        // Delete the files in the existing directory if available.
        foreach (var file in allFiles)
        {
            db.FileStorage.Delete(file.Id);
        }
    }

    public void ClearLocalDataStore()
    {
        // Get the data store root path.
        var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),LocalDataDirectoryName);

        // When the root folder is missing, only the in-memory state is reset.
        if (Directory.Exists(path))
        {
            // Get the data store root path as Directory Info.
            DirectoryInfo di = new DirectoryInfo(path);

            // Get All data store files under root.
            FileInfo[] files = di.GetFiles();

            // Delete it one by one.
            foreach (FileInfo file in files)
            {
                file.Delete();
            }

            // Get all sub directories under the root.
            DirectoryInfo[] directories = di.GetDirectories();

            // Delete it one by one.
            foreach (DirectoryInfo d in directories)
            {
                d.Delete(true);
            }
        }

        // Clearing these makes GetDataBase throw and lets InitializeDatabase run fully on its next
        // call.
        _encryptionKey = null;
        _localDataStoreName = null;
        _isInitialized = false;
    }

    public string GetString(string documentId, string documentKey)
    {
        // An uninitialized store and a missing key both return an empty string.
        if (_isInitialized == false) return string.Empty;

        using var localDatabase = this.GetDataBase();
        var collectionOfValuesAsDocument = localDatabase.GetCollection(documentId);
        var bsonDocuments = collectionOfValuesAsDocument.FindAll();
        // The first document holding the key is used, and SetString keeps at most one per key.
        var value = bsonDocuments.FirstOrDefault(i => i.Keys.Contains(documentKey));

        return value == null ? string.Empty : value[documentKey].AsString;
    }

    public bool SetObject<T>(string documentId, T objectToSave, BsonValue primaryKey)
    {
        using var localDatabase = this.GetDataBase();
        var collWithCustomPk = localDatabase.GetCollection<T>(documentId);
        // LiteDB's Upsert returns true when it inserts a new document and false when it updates an
        // existing one.
        var result = collWithCustomPk.Upsert(primaryKey, objectToSave);
        return result;
    }

    public void SaveLocalStorageDocument<T>(T localDocumentToStore, string documentId)
    {
        using var localDatabase = this.GetDataBase();
        var localDocumentCollection = localDatabase.GetCollection<T>(documentId);
        // Deleting everything before inserting keeps a single document per collection, which
        // GetLocalStorageDocument then reads back.
        localDocumentCollection.DeleteAll();
        localDocumentCollection.Insert(localDocumentToStore);
    }

    public T GetLocalStorageDocument<T>(string documentId)
    {
        using var localDatabase = this.GetDataBase();
        var localDocumentCollection = localDatabase.GetCollection<T>(documentId);
        var records = localDocumentCollection.FindAll();
        // Returns default(T) when the collection is empty.
        return records.FirstOrDefault();
    }

    public void UploadFilesToStorage(Dictionary<string, KeyValuePair<string, byte[]>> localFilePathAttachmentDictionary, ILiteDatabase db)
    {
        foreach (var path in localFilePathAttachmentDictionary.Keys)
        {
            // Get file.
            var file = localFilePathAttachmentDictionary[path];

            // Memory stream to store byte array.
            using var stream = new MemoryStream(file.Value);

            // The dictionary key becomes the file id, while the pair's Key is the file name and
            // its Value the content.
            var localFileDirectoryPath = LocalFileStoragePathPrefix + path;

            // Upload the memory stream containing the given file.
            db.FileStorage.Upload(localFileDirectoryPath, file.Key, stream);
        }
    }

    public Dictionary<string,byte[]> GetFiles(string directoryPathToGetFiles)
    {
        // Find files with file path containing the input string.
        using var localDatabase = this.GetDataBase();
        // This uses the same substring match as DeleteFilesFromLocalStorageDirectory, so prefixes
        // and partial names also match.
        var allFiles = localDatabase.FileStorage.Find(i => i.Id.Contains(directoryPathToGetFiles)).ToList();
        var idByteArrayMapping = new Dictionary<string, byte[]>();

        allFiles.ForEach(x =>
        {
            using var stream = new MemoryStream();
            x.CopyTo(stream); //copies file's contents to a stream
            var bytes = stream.ToArray(); //converts the stream to a byte array
            // Stripping the "$/" prefix gives back the dictionary keys used in
            // UploadFilesToStorage. File ids are unique, so Add never meets a duplicate.
            var key = x.Id.Substring(LocalFileStoragePathPrefix.Length);
            idByteArrayMapping.Add(key, bytes);
        });

        return idByteArrayMapping;
    }

    public bool DeleteObject(string documentId, BsonValue key)
    {
        using var localDatabase = this.GetDataBase();
        var collectionOfValuesAsDocument = localDatabase.GetCollection(documentId);
        var result = collectionOfValuesAsDocument.Delete(key);
        return result;
    }

    public bool DeleteFile(string filePath)
    {
        using var localDatabase = this.GetDataBase();
        // The filePath takes the un-prefixed form used as a dictionary key in
        // UploadFilesToStorage.
        var result = localDatabase.FileStorage.Delete(LocalFileStoragePathPrefix + filePath);
        return result;
    }

    public List<T> GetObjects<T>(string documentId, Func<T, bool> expression)
    {
        using var localDatabase = this.GetDataBase();
        var collectionOfValuesAsDocument = localDatabase.GetCollection<T>(documentId);
        var documents = collectionOfValuesAsDocument.FindAll();
        if (expression != null)
        {
            // The filter runs in memory after all documents are loaded, not as a database query.
            return documents.Where(expression).ToList();
        }

        return documents.ToList();
    }

    public T GetObjectById<T>(string documentId, BsonValue primaryKey)
    {
        using var localDatabase = this.GetDataBase();
        var collWithCustomPk = localDatabase.GetCollection<T>(documentId);
        var record = collWithCustomPk.FindById(primaryKey);
        return record;
    }

    // Set string value into local storage.
    public void SetString(string mainId, string valueKey, string stringToSave)
    {
        try
        {
            // An uninitialized store makes this a silent no-op.
            if (_isInitialized == false) return;
            using var localDatabase = this.GetDataBase();
            var collectionOfValuesAsDocument = localDatabase.GetCollection(mainId);
            var bsonDocuments = collectionOfValuesAsDocument.FindAll();
            // ToList snapshots the matches before the loop deletes from the same collection.
            var matchingDocuments = bsonDocuments.Where(i => i.Keys.Contains(valueKey)).ToList();
            foreach (var doc in matchingDocuments)
            {
                var id = doc["_id"];
                localDatabase.BeginTrans();
                collectionOfValuesAsDocument.Delete(id);
                localDatabase.Commit();
            }
            // The new document holds only this key, so each key maps to one document.
            var bsonDoc = new BsonDocument
            {
                {valueKey,stringToSave}
            };
            localDatabase.BeginTrans();
            collectionOfValuesAsDocument.Insert(bsonDoc);
            localDatabase.Commit();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            // The exception is written to the console, then rethrown with its original stack.
            throw;
        }
    }

    public bool CheckIfDocumentExists(string mainId, string valueKey)
    {
        using var localDatabase = this.GetDataBase();
        var bsonDocuments = localDatabase.GetCollection(mainId).FindAll();
        return bsonDocuments != null && bsonDocuments.Any(c => c.Keys.Contains(valueKey));
    }
}

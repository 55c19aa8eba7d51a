/*
 * Contract for app key-value persistence: typed persist calls and get-with-default reads for
 * strings, ints, bools and objects, removal, and clearing of data or preferences. It also holds
 * the signed-in user's auth data and offers async secured storage for strings. Persist calls
 * report success as a bool, and GetAuthData and secured reads may return null.
 */
using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Core.Entities.Interfaces.Data;

public interface IPersistedDataWrapper
{
    void ClearData();
    void ClearPreferences();
    bool Contains(string key);
    UserData? GetAuthData();
    T GetObject<T>(string key, T defaultValue = default);
    int GetValueOrDefault(string key, int defaultValue);
    string GetValueOrDefault(string key, string defaultValue);
    T GetValueOrDefault<T>(string key, T defaultValue);
    bool PersistAuthData(UserData userData);
    bool PersistObject<T>(string key, T value);
    bool PersistValue(string key, string value);
    bool PersistValue(string key, int value);
    bool PersistValue(string key, bool value);
    void RemoveValue(string key);
    Task<bool> PersistKeyToSecuredStorageAsync(string key, string value);
    Task<string?> GetValueFromSecuredStorageAsync(string key);
}

using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authentication;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace SyreRa.Core.Services;

/// <summary>
/// Accesses and modifies stored data on the device in various ways
/// </summary>
public partial class PersistedDataService : IPersistedDataWrapper
{
    /// <summary>
    /// Every Preferences call in this class passes this sharing name, which keeps its keys apart
    /// from the default store.
    /// </summary>
    private const string FileName = "cfntyaXhgl";
    /// <summary>
    /// The saved account list is stored under this id.
    /// </summary>
    private const string ServiceId = "ALKJSLKJHD";

    private readonly IAnalyticsService _analyticsService;
    private readonly ISecureAccountStorageMigrationService _secureAccountStorageMigrationService;

    public PersistedDataService(IAnalyticsService analyticsService, ISecureAccountStorageMigrationService secureAccountStorageMigrationService, IUserDataHelper userDataHelper)
    {
        _analyticsService = analyticsService;
        _secureAccountStorageMigrationService = secureAccountStorageMigrationService;
    }

    /// <summary>
    /// Clears out all secured values from data store
    /// </summary>
    public void ClearData()
    {
        _secureAccountStorageMigrationService.ClearAccountStoreAsync(ServiceId);
        return;
    }

    /// <summary>
    /// Clears out everything contained in Preferences, used as part of logout process, but not when changing contractors
    /// </summary>
    public void ClearPreferences()
    {
        // Clear removes every key in the named store, including the "ASMigrated" flag, so the flag
        // is written again right afterwards.
        Preferences.Clear(FileName);
        PersistValue("ASMigrated", true);
    }

    /// <summary>
    /// Checks if Preferences contains a given key, note if the given value is valid, must be getter to see
    /// </summary>
    /// <param name="key">Key to check for</param>
    /// <returns>Bool indicating whether key is present</returns>
    public bool Contains(string key)
    {
        // This reports only whether the key is present; the stored value is not read or checked.
        return Preferences.ContainsKey(key, FileName);
    }

    /// <summary>
    /// Retrieves Authentication Data For Contractor (Shared or otherwise, utilized by fetching token and user data)
    /// </summary>
    /// <returns></returns>
    public UserData? GetAuthData()
    {
        try
        {
            // .Result blocks the calling thread until the lookup finishes. Any failure is logged
            // and returns null.
            var accounts = _secureAccountStorageMigrationService.FindAccountsForServiceAsync(ServiceId).Result;
            // Only the first stored account is returned. A null or empty list gives null.
            var userData = accounts?.ToList().FirstOrDefault();
            return userData.IsNull() ? null : userData;
        }
        catch (Exception ex)
        {
            _analyticsService.LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// Get an object stored in data store for a given key
    /// </summary>
    /// <typeparam name="T">Type of object stored</typeparam>
    /// <param name="key">Key for accessing storage</param>
    /// <param name="defaultValue">Default value to send back in case of errors, or if no object matching given key is found</param>
    /// <returns></returns>
    public T GetObject<T>(string key, T defaultValue = default)
    {
        // A missing key and a stored empty string both count as absent and return defaultValue.
        var json = GetValueOrDefault(key, string.Empty);
        if (json.IsEmpty())
            return defaultValue;

        try
        {
            // Malformed JSON is logged and falls back to defaultValue instead of throwing.
            return JsonConvert.DeserializeObject<T>(json);
        }
        catch (Exception ex)
        {
            _analyticsService.LogException(ex);
            return defaultValue;
        }
    }

    /// <summary>
    /// Takes a given int value for the given key, and converts to pass into internal function to get primitive values
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public int GetValueOrDefault(string key, int defaultValue)
    {
        // The int and string overloads read from the same named store.
        return Preferences.Get(key, defaultValue, FileName);
    }

    /// <summary>
    /// Takes a given string value for the given key, and converts to pass into internal function to get primitive values
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public string GetValueOrDefault(string key, string defaultValue)
    {
        return Preferences.Get(key, defaultValue, FileName);
    }

    /// <summary>
    /// Persists Auth Data to device storage
    /// </summary>
    /// <param name="userData"></param>
    /// <returns></returns>
    public bool PersistAuthData(UserData userData)
    {
        try
        {
            _secureAccountStorageMigrationService.SaveAsync(userData, ServiceId);
            return true;
        }
        catch (Exception ex)
        {
            _analyticsService.LogException(ex);
            return false;
        }
    }

    /// <summary>
    /// Persists an object to device storage - object needs to be serializable
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key">Key the value is stored with on device storage</param>
    /// <param name="value">Value to be stored in device storage</param>
    /// <returns></returns>
    public bool PersistObject<T>(string key, T value)
    {
        try
        {
            var json = JsonConvert.SerializeObject(value);

            // The object is stored as a JSON string, so GetObject must be called with a type that
            // matches this serialization.
            return PersistValue(key, json);
        }
        catch (Exception ex)
        {
            _analyticsService.LogException(ex);
            return false;
        }
    }

    /// <summary>
    /// Removes stored value from Preferences for a given key
    /// </summary>
    /// <param name="key">Key to remove from Preferences</param>
    public void RemoveValue(string key)
    {
        Preferences.Remove(key, FileName);
    }

    /// <summary>
    /// These two read and write through the migration service, not the named store used elsewhere
    /// in this class.
    /// </summary>
    public Task<bool> PersistKeyToSecuredStorageAsync(string key, string value) => _secureAccountStorageMigrationService.SetAsync(key, value);

    public Task<string?> GetValueFromSecuredStorageAsync(string key) => _secureAccountStorageMigrationService.GetAsync(key);
}

using Microsoft.Maui.Storage;

namespace SyreRa.Core.Services;

/// <summary>
/// The rest of PersistedDataService: primitive values are written to, and read generically from,
/// the same named Preferences store the other getters read from.
/// </summary>
public partial class PersistedDataService
{
    /// <summary>
    /// Reads a primitive value of any type Preferences stores, from the same named store.
    /// </summary>
    public T GetValueOrDefault<T>(string key, T defaultValue) => Preferences.Default.Get(key, defaultValue, FileName);

    public bool PersistValue(string key, string value) => Persist(() => Preferences.Set(key, value, FileName));

    public bool PersistValue(string key, int value) => Persist(() => Preferences.Set(key, value, FileName));

    public bool PersistValue(string key, bool value) => Persist(() => Preferences.Set(key, value, FileName));

    /// <summary>
    /// A failed write is logged and reported as false.
    /// </summary>
    private bool Persist(Action setValue)
    {
        try
        {
            setValue();
            return true;
        }
        catch (Exception ex)
        {
            _analyticsService.LogException(ex);
            return false;
        }
    }
}

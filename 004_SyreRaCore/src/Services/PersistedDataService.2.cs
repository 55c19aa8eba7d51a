using Microsoft.Maui.Storage;

namespace SyreRa.Core.Services;

/// <summary>
/// The writing half of PersistedDataService: primitive values go to the same named Preferences
/// store the getters read from.
/// </summary>
public partial class PersistedDataService
{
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

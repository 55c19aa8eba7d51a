using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authentication;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace SyreRa.Core.Services;

/// <summary>
/// Handles reading and writing secure preferences.
/// <remarks> Internally the <see cref="Preferences"/> class check for platform and automatically delegates to
/// <c>NSUserDefaults</c> when running on iOS and to <c>SharedPreferences</c> when on Android.
/// Note that key, value pairs are not encrypted and data stored in
/// <see href="https://developer.apple.com/icloud/">iCloud</see> will be synced to all
/// <see href="https://developer.apple.com/support/app-store/">connected devices</see> which is not
/// recommended for storing sensitive information.
/// </remarks></summary>
public class PreferencesStorageService(IAnalyticsService analyticsService) : ISecureAccountStorageMigrationService
{
    private IAnalyticsService _analyticsService = analyticsService;

    /// <summary>
    /// Clears all preference data for the given service id
    /// </summary>
    /// <param name="serviceId"></param>
    /// <returns></returns>
    public async Task ClearAccountStoreAsync(string serviceId)
    {
        // If no accounts are stored, the method returns early and nothing is removed.
        List<UserData> accounts = await FindAccountsForServiceAsync(serviceId);
        if (accounts?.Any() != true)
        {
            return;
        }

        // These calls pass no sharing name, so they act on the default store. Clear then removes
        // every key in that store, not only this service's entry.
        Preferences.Remove(serviceId);
        Preferences.Clear();
    }

    /// <summary>
    /// Saves an account to secure storage.
    /// </summary>
    /// <param name="account">Account to be saved.</param>
    /// <param name="serviceId">Service the account is for, usually the app name.</param>
    /// <returns>Task</returns>
    public async Task SaveAsync(UserData account, string serviceId)
    {
        var accounts = await FindAccountsForServiceAsync(serviceId);
        // Only one account is kept per ContractorId. Saving again replaces the old entry and moves
        // it to the end of the list.
        var existingAccount = accounts.FirstOrDefault(i => i.ContractorId == account.ContractorId);
        if (existingAccount != null)
        {
            accounts.Remove(existingAccount);
        }

        accounts.Add(account);

        var json = JsonConvert.SerializeObject(accounts);
        // The whole list is rewritten as one JSON string under the service id.
        Preferences.Set(serviceId, json);
    }

    /// <summary>
    /// Finds all the accounts for the given service.
    /// </summary>
    /// <param name="serviceId">Service the account is for, usually the app name.</param>
    /// <returns>Accounts found</returns>
    public async Task<List<UserData>?> FindAccountsForServiceAsync(string serviceId)
    {
        // A missing key yields an empty list, and unreadable JSON is logged and also yields an
        // empty list.
        var json = Preferences.Get(serviceId, null);
        if (json == null) return new List<UserData>();

        try
        {
            return JsonConvert.DeserializeObject<List<UserData>>(json);
        }
        catch (Exception ex)
        {
            _analyticsService.LogException(ex);
            return new List<UserData>();
        }
    }

    public Task<bool> SetAsync(string key, string value)
    {
        Preferences.Set(key, value);
        // The result reports whether the key is present after the write, not whether the stored
        // value matches.
        return Task.FromResult(Preferences.ContainsKey(key));
    }

    public Task<string> GetAsync(string key)
    {
        string? value = Preferences.Get(key, null);
        return Task.FromResult(value);
    }
}

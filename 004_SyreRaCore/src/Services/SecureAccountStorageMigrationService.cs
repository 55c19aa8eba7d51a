/*
 * Stores a list of UserData accounts as one JSON string in SecureStorage under a service id, and
 * also offers plain key/value get and set helpers. SaveAsync and ClearAccountStoreAsync both read
 * the current list through FindAccountsForServiceAsync first. A missing entry yields an empty
 * list, and so does a deserialization failure, which is also logged to the analytics service.
 */
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authentication;
using Newtonsoft.Json;

namespace SyreRa.Core.Services;
public class SecureAccountStorageMigrationService : ISecureAccountStorageMigrationService
{
	private IAnalyticsService _analyticsService;
	public SecureAccountStorageMigrationService(IAnalyticsService analyticsService) => _analyticsService = analyticsService;
	public async Task ClearAccountStoreAsync(string serviceId)
	{
		var accounts = await FindAccountsForServiceAsync(serviceId);
		// When the service id holds no accounts, nothing is removed. Otherwise the entry is
		// removed, and then RemoveAll clears every key in SecureStorage, including keys written
		// through SetAsync.
		if (!accounts.Any()) return;

		SecureStorage.Default.Remove(serviceId);
		SecureStorage.Default.RemoveAll();
	}

	public async Task SaveAsync(UserData account, string serviceId)
	{
		var accounts = await FindAccountsForServiceAsync(serviceId);

		// Accounts are matched by ContractorId. Saving ContractorId 2 into [1, 2] drops the first
		// match and appends the new account, giving [1, 2-new]. The whole list is then rewritten
		// under serviceId.
		var existingAccount = accounts.FirstOrDefault(i => i.ContractorId == account.ContractorId);

		if (existingAccount is not null)
		{
			accounts.Remove(existingAccount);
		}
		accounts.Add(account);

		var json = JsonConvert.SerializeObject(accounts);
		await SecureStorage.Default.SetAsync(serviceId, json);
	}
	public async Task<List<UserData>> FindAccountsForServiceAsync(string serviceId)
	{
		string? json;
		if (DeviceInfo.Platform == DevicePlatform.Android)
		{
			// On Android the read runs on a pool thread, and the caller blocks on Result until it
			// finishes. Other platforms await the read directly.
			json = Task.Run(async () => await SecureStorage.Default.GetAsync(serviceId)).Result;
		}
		else
		{
			json = await SecureStorage.Default.GetAsync(serviceId);
		}

		if (json == null)
			return new List<UserData>();

		try
		{
			return JsonConvert.DeserializeObject<List<UserData>>(json);
		}
		catch (Exception exc)
		{
			_analyticsService.LogException(exc);
		}

		return new List<UserData>();
	}

    public async Task<bool> SetAsync(string key, string value)
    {
		try
		{
			await SecureStorage.Default.SetAsync(key, value);
			return true;
		}
		catch (Exception)
		{
			
			return false;
		}

    }

    /// <summary>
    /// A missing key comes back as null from SecureStorage, while any exception during the read
    /// comes back as an empty string.
    /// </summary>
    public async Task<string> GetAsync(string key)
    {
		try
		{
			var data = await SecureStorage.Default.GetAsync(key);
			return data;

		}
		catch (Exception)
		{
			
			return string.Empty;
		}

    }
}

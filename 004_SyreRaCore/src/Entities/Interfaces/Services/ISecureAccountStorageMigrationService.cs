using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Core.Entities.Interfaces.Services;

/// <summary>Secure storage of the saved accounts and of single secured values.</summary>
public interface ISecureAccountStorageMigrationService
{
    Task ClearAccountStoreAsync(string serviceId);
    Task SaveAsync(UserData account, string serviceId);
    Task<List<UserData>> FindAccountsForServiceAsync(string serviceId);
    Task<bool> SetAsync(string key, string value);
    Task<string> GetAsync(string key);
}

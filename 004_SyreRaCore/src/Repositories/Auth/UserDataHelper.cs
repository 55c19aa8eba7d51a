using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Core.Repositories.Auth;

/// <summary>
/// Keeps the signed-in user's data in memory for the whole app; persisting it is the caller's
/// job (AuthService persists through IPersistedDataWrapper).
/// </summary>
public class UserDataHelper : IUserDataHelper
{
    private UserData _userData;

    /// <summary>
    /// Null when nobody is signed in.
    /// </summary>
    public UserData GetUserData() => _userData;

    /// <summary>
    /// Null signs the user out of memory.
    /// </summary>
    public void UpdateUserData(UserData userData) => _userData = userData;

    /// <summary>
    /// The profile is kept on the user data, so it is dropped with it at sign-out.
    /// </summary>
    public void UpdateUserInfo(UserInfo userInfo)
    {
        if (_userData is null) return;
        _userData.UserInfo = userInfo;
    }

    public void UpdateContractorUserInfo(ContractorUserInfo contractorUserInfo)
    {
        if (_userData is null) return;
        _userData.ContractorUserInfo = contractorUserInfo;
    }
}

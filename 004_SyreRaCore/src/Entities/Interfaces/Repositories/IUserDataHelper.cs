using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Core.Entities.Interfaces.Repositories;

/// <summary>Holds the signed-in user's data in memory; null when nobody is signed in.</summary>
public interface IUserDataHelper
{
    UserData GetUserData();
    void UpdateUserData(UserData userData);
    void UpdateUserInfo(UserInfo userInfo);
    void UpdateContractorUserInfo(ContractorUserInfo contractorUserInfo);
}

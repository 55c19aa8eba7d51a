using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Authentication;

/// <summary>
/// The signed-in user: who they are, the user type they act as, and the token the server checks.
/// </summary>
public class UserData
{
    public UserData()
    {
    }

    /// <summary>
    /// A copy of other; UserInfo and ContractorUserInfo are shared, not copied.
    /// </summary>
    public UserData(UserData other)
    {
        UserId = other.UserId;
        CurrentUserType = other.CurrentUserType;
        ValidationToken = other.ValidationToken;
        UserInfo = other.UserInfo;
        ContractorUserInfo = other.ContractorUserInfo;
        LastRefreshTime = other.LastRefreshTime;
        UserIsValid = other.UserIsValid;
        ContractorId = other.ContractorId;
        DoesUserHaveMultipleAccounts = other.DoesUserHaveMultipleAccounts;
    }

    public int UserId { get; set; }

    public UserType CurrentUserType { get; set; }

    public string ValidationToken { get; set; }

    public UserInfo UserInfo { get; set; }

    public ContractorUserInfo ContractorUserInfo { get; set; }

    public DateTime LastRefreshTime { get; set; }

    public bool UserIsValid { get; set; }

    public int ContractorId { get; set; }

    public bool DoesUserHaveMultipleAccounts { get; set; }
}

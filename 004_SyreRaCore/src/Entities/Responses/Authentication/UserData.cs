using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Authentication;

public class UserData
{
    public int ContractorId { get; set; }

    public int UserId { get; set; }

    public UserType CurrentUserType { get; set; }

    public string ValidationToken { get; set; }

    public UserInfo UserInfo { get; set; }

    public ContractorUserInfo ContractorUserInfo { get; set; }

    public DateTime LastRefreshTime { get; set; }

    public bool UserIsValid { get; set; }
}

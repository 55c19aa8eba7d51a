using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests;

/// <summary>
/// What every authenticated call sends: who asks and for which contractor. HttpHelper's
/// GetBaseRequest fills it from the signed-in user.
/// </summary>
public class BaseRequest
{
    public int ContractorId { get; set; }

    public UserType CurrentUserType { get; set; }

    public int CurrentUserId { get; set; }
}

using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Core.Entities.Extensions;

public static class UserDataExtensions
{
    /// <summary>
    /// True only when the current user type is Client or Partner. Every other user type, including
    /// Contractor, gives false.
    /// </summary>
    public static bool IsClientOrPartner(this UserData user) => user.CurrentUserType is UserType.Client or UserType.Partner;
}

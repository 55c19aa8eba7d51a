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

    /// <summary>
    /// How long a validation token stays good after the sign-in or refresh that issued it.
    /// </summary>
    private static readonly TimeSpan ValidationTokenLifetime = TimeSpan.FromHours(24);

    /// <summary>
    /// A missing token counts as expired; otherwise the token expires ValidationTokenLifetime after
    /// LastRefreshTime (UTC).
    /// </summary>
    public static bool IsValidationTokeExpired(this UserData user) =>
        string.IsNullOrEmpty(user.ValidationToken) || DateTime.UtcNow - user.LastRefreshTime > ValidationTokenLifetime;
}

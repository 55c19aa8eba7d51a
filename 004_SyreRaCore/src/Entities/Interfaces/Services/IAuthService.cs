/*
 * Sign-in, sign-out, password reset, token refresh, device registration, a maintenance-mode check
 * and user-info updates; every method returns a bool except RefreshToken, which returns UserData.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IAuthService
{
    Task<bool> IsSiteUnderMaintenanceMode();
    Task<UserData> RefreshToken();
    Task<bool> RegisterDevice(string deviceToken, MobileDeviceType deviceType);
    Task<bool> ResetPassword(string email);
    Task<bool> SignIn(string email, string password);
    Task<bool> SignOut(bool shouldUnRegisterDevice = false);
    Task<bool> UpdateContractorUserInfo();
    Task<bool> UpdateUserInfo();
}

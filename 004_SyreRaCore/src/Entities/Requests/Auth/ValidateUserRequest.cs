/*
 * Sign-in request carrying user name, password and a device id.
 */
namespace SyreRa.Core.Entities.Requests.Auth;

public class ValidateUserRequest
{
    public string DeviceId { get; set; }

    public string Password { get; set; }

    public string UserName { get; set; }
}

/*
 * Request body carrying the email address for a password reset.
 */
namespace SyreRa.Core.Entities.Requests.Auth;

public class ResetRequest
{
    public string EmailAddress { get; set; }
}

/*
 * A basic project user, made up of a user OID, display name, avatar text and photo name.
 */
namespace SyreRa.Core.Entities.Responses.Authentication;

public class ProjectUserInfo
{
    public int UserOId { get; set; }

    public string DisplayName { get; set; }

    public string AvatarText { get; set; }

    public string PhotoName { get; set; }
}

/*
 * A user who can be assigned or mentioned, with two user types, confirmation and active flags, and
 * display details.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects;

public class AssignableUser
{
    public int UserOId { get; set; }

    /// <summary>
    /// UserInfo's constructor takes its UserOId from this field, not from the UserOId field above.
    /// </summary>
    public int AssigneeOId { get; set; }

    public UserType CoConUserType { get; set; }

    public bool IsConfirmed { get; set; }

    public bool IsActive { get; set; }

    public UserType BelroVikUserType { get; set; }

    public string DisplayName { get; set; }

    public string PhotoName { get; set; }

    public string AvatarText { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Email { get; set; }
}

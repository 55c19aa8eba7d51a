/*
 * User details shown in comments and conversations, which can also be built from an AssignableUser
 * picked from the mention list.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Responses.Authentication;

public class UserInfo
{
    public UserInfo()
    {
    }

    // A user picked from the assignable (mention) list, e.g. a mentioned partner added to a conversation.
    public UserInfo(AssignableUser user)
    {
        // The assignee OID becomes UserOId here, not the assignable user's own UserOId.
        UserOId = user.AssigneeOId;
        DisplayName = user.DisplayName;
        AvatarText = user.AvatarText;
        PhotoName = user.PhotoName;
        FirstName = user.FirstName;
        LastName = user.LastName;
        Email = user.Email;
        BelroVikUserType = user.BelroVikUserType;
        // The fields not copied here keep their defaults: DateFormat, HasProfilePic, FullName,
        // GMTOffset, ObservesDST and ContractorUserCurrencySymbol.
        CoConUserType = user.CoConUserType;
    }

    public DateFormat DateFormat { get; set; }

    public string DisplayName { get; set; }

    public bool HasProfilePic { get; set; }

    public int UserOId { get; set; }

    public string AvatarText { get; set; }

    public string PhotoName { get; set; }

    public string FullName { get; set; }

    public double GMTOffset { get; set; }

    public UserType BelroVikUserType { get; set; }

    public UserType CoConUserType { get; set; }

    public bool ObservesDST { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Email { get; set; }

    public string ContractorUserCurrencySymbol { get; set; }
}

using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Authentication;

public class UserInfo
{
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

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
}

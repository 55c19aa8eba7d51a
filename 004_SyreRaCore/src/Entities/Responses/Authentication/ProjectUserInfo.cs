namespace SyreRa.Core.Entities.Responses.Authentication;

public class ProjectUserInfo
{
    public int UserOId { get; set; }
}

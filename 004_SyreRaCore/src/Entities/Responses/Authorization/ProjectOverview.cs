namespace SyreRa.Core.Entities.Responses.Authorization;

public class ProjectOverview
{
    public string MenuItems { get; set; }
}

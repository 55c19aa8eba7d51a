using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Responses.Authorization;

public class ProjectOverview
{
    public List<MenuItemModel> MenuItems { get; set; }
}

/*
 * One project menu entry, with its type, name, icon URL, web app URL, and upcoming and overdue
 * counts.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects;

public class MenuItemModel
{
    public int UpcomingCount { get; set; }

    public int OverDueCount { get; set; }

    public MenuItemType MenuItemType { get; set; }

    public string IconUrl { get; set; }

    public string Name { get; set; }

    public string WebAppUrl { get; set; }
}

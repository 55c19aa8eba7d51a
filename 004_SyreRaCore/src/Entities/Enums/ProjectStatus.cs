/*
 * Sixteen project statuses, from Prospect at 0 to Bid at 15. NULL is a real member with the value
 * 3, and pairs such as Complete and Completed are distinct.
 */
namespace SyreRa.Core.Entities.Enums;

public enum ProjectStatus
{
    Prospect,
    Active,
    Warranty,
    NULL,
    Inactive,
    All,
    Pending,
    Template,
    Complete,
    Concept,
    Archived,
    Lead,
    ProjectArchived,
    Prospecting,
    Completed,
    Bid
}

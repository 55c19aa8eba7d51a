namespace SyreRa.Core.Entities.Enums;

public enum ProjectProgressStatuses
{
    Bid
}

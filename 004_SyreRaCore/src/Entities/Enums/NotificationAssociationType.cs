namespace SyreRa.Core.Entities.Enums;

public enum NotificationAssociationType
{
}

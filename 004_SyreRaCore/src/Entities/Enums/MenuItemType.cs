/*
 * Fifteen project menu entries, numbered from ProjectInfo at 0 to BudgetedHours at 14. The default
 * value is ProjectInfo.
 */
namespace SyreRa.Core.Entities.Enums;

public enum MenuItemType
{
    ProjectInfo,
    ToDo,
    Schedule,
    ChangeOrder,
    Discussion,
    Question,
    Warranty,
    Selection,
    JobLog,
    Files,
    SharedMedia,
    Budget,
    PartnerMyTasks,
    PurchaseOrder,
    BudgetedHours
}

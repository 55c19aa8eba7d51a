using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Contacts;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

namespace SyreRa.Core.Entities.Enums;

public enum ItemType
{
    ApprovalDocument,
    Bidder,
    Comment,
    ContractActivity,
    DraftTask,
    Message,
    PublishedTask,
    PurchaseOrder,
    Question,
    SelectionItem,
    TemplateTask,
    TodoItem,
    UserFile,
    WarrantyItem,
    Todo,
    ScheduleItem,
    ContactActivity,
    Warantee,
    Bid,
    CEODasboard,
    Schedule,
    GeneralProjectAssistance,
    ProjectMessages,
    ChangeOrders,
    SyreRaConversation,
    PartnerAccount,
    Designer,
    RfiConversation,
    ActionItems,
    DailyLog,
    PunchList,
    Tasks,
    ShowSomething,
    CalendarEvent,
    ToDo,
    Task,
    Discussion,
    RequestForInformation,
    SelectionCategory,
    ChangeOrder,
    Submittal,
    ClientInquiry,
    ScheduleTask
}

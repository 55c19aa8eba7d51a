/*
 * The kind of a conversation; EnumExtensions turns it into the item it belongs to and the
 * notification setting that governs it.
 */
namespace SyreRa.Core.Entities.Enums;

public enum CommentType
{
    ToDo,
    Message,
    Selectionhanged,
    ScheduleChanged,
    DraftToDoAssigned,
    Warranty,
    BidInvitationSent,
    QuestionSent,
    PurchaseOrder,
    Question,
    ProjectMessage,
    AccountConversation,
    Bid,
    ScheduleTaskMessage,
    General,
    /// <summary>
    /// No case in EnumExtensions names it, so both conversions give Message for it.
    /// </summary>
    AllConversations,
    CommunicationLegacyMove,
    BidRequest,
    ContractorInquiry,
    SpecAndSelection,
    ScheduleTask
}

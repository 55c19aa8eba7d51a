using System.ComponentModel;
using System.Reflection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Extensions;

/// <summary>
/// Enum descriptions and the conversions between the conversation kinds.
/// </summary>
public static class EnumExtensions
{
    /// <summary>
    /// The member's Description attribute, or defaultValue when it has none.
    /// </summary>
    public static string GetEnumDescription(this Enum value, string defaultValue = null)
    {
        var field = value.GetType().GetField(value.ToString());
        return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? defaultValue;
    }

    /// <summary>
    /// The kind of conversation that a listed item opens.
    /// </summary>
    public static CommentType ToCommentType(this ItemType itemType) => itemType switch
    {
        ItemType.TodoItem or ItemType.Todo or ItemType.ToDo or ItemType.DraftTask
            or ItemType.ActionItems or ItemType.DailyLog or ItemType.PunchList => CommentType.ToDo,
        ItemType.WarrantyItem or ItemType.Warantee => CommentType.Warranty,
        ItemType.Question or ItemType.RequestForInformation or ItemType.RfiConversation => CommentType.Question,
        ItemType.PurchaseOrder => CommentType.PurchaseOrder,
        ItemType.Bid or ItemType.Bidder => CommentType.Bid,
        ItemType.SelectionItem or ItemType.SelectionCategory => CommentType.SpecAndSelection,
        ItemType.ScheduleItem or ItemType.ScheduleTask or ItemType.PublishedTask or ItemType.TemplateTask
            or ItemType.Schedule or ItemType.Task or ItemType.Tasks => CommentType.ScheduleTask,
        ItemType.GeneralProjectAssistance => CommentType.General,
        ItemType.ContactActivity or ItemType.ClientInquiry => CommentType.ContractorInquiry,
        ItemType.ProjectMessages or ItemType.Discussion or ItemType.SyreRaConversation => CommentType.ProjectMessage,
        _ => CommentType.Message
    };

    /// <summary>
    /// The kind of item a conversation of this type belongs to (the reverse of ToCommentType).
    /// </summary>
    public static ItemType ToItemType(this CommentType commentType) => commentType switch
    {
        CommentType.ToDo or CommentType.DraftToDoAssigned => ItemType.ToDo,
        CommentType.Warranty => ItemType.WarrantyItem,
        CommentType.Question or CommentType.QuestionSent => ItemType.RequestForInformation,
        CommentType.PurchaseOrder => ItemType.PurchaseOrder,
        CommentType.Bid or CommentType.BidRequest or CommentType.BidInvitationSent => ItemType.Bid,
        CommentType.SpecAndSelection or CommentType.Selectionhanged => ItemType.SelectionCategory,
        CommentType.ScheduleTask or CommentType.ScheduleTaskMessage or CommentType.ScheduleChanged => ItemType.ScheduleTask,
        CommentType.General => ItemType.GeneralProjectAssistance,
        CommentType.ContractorInquiry => ItemType.ClientInquiry,
        CommentType.ProjectMessage => ItemType.Discussion,
        _ => ItemType.Message
    };

    /// <summary>
    /// The notification setting that governs a conversation of this kind.
    /// </summary>
    public static NotificationAssociationType ToNotificationAssociationType(this CommentType commentType) => commentType switch
    {
        CommentType.ToDo or CommentType.DraftToDoAssigned => NotificationAssociationType.ToDo,
        CommentType.Warranty => NotificationAssociationType.Warranty,
        CommentType.Question or CommentType.QuestionSent => NotificationAssociationType.Question,
        CommentType.PurchaseOrder => NotificationAssociationType.PurchaseOrder,
        CommentType.Bid or CommentType.BidRequest or CommentType.BidInvitationSent => NotificationAssociationType.Bid,
        CommentType.SpecAndSelection or CommentType.Selectionhanged => NotificationAssociationType.SpecAndSelection,
        CommentType.ScheduleTask or CommentType.ScheduleTaskMessage or CommentType.ScheduleChanged => NotificationAssociationType.ScheduleTask,
        CommentType.General => NotificationAssociationType.General,
        _ => NotificationAssociationType.Message
    };

    /// <summary>
    /// The settings page lists two fixed choices before the real groups: id 0 is "None" and id 1
    /// is "All"; any other id is a project group.
    /// </summary>
    public static NotificationSourceType ToNotificationSourceType(this ProjectGroup projectGroup) => projectGroup.ContractorProjectGroupId switch
    {
        0 => NotificationSourceType.None,
        1 => NotificationSourceType.AllUserProjects,
        _ => NotificationSourceType.ProjectGroup
    };
}

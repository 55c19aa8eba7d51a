/*
 * Maps an ItemType to one of many values set in XAML, with one property per item kind, so each use
 * of the converter can supply whatever objects it needs. Two pairs of types share a value, and any
 * type without a case falls back to MessageValue.
 */
using System;
using System.Globalization;
using SyreRa.Core.Entities.Enums;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
    public class ItemTypeToCustomValueConverter : IValueConverter
    {
        /// <summary>
        /// Every property starts as null. A type whose property XAML leaves unset converts to null,
        /// not to the MessageValue fallback.
        /// </summary>
        public object ApprovalDocumentValue { get; set; }
        public object BidderValue { get; set; }
        public object CommentValue { get; set; }
        public object ContractActivityValue { get; set; }
        public object DraftTaskValue { get; set; }
        public object MessageValue { get; set; }
        public object PublishedTaskValue { get; set; }
        public object PurchaseOrderValue { get; set; }
        public object QuestionValue { get; set; }
        public object SelectionItemValue { get; set; }
        public object TemplateTaskValue { get; set; }
        public object TodoItemValue { get; set; }
        public object UserFileValue { get; set; }
        public object WarrantyItemValue { get; set; }
        /// <summary>
        /// CEODasboardValue keeps the enum member's spelling, so XAML must use that same name.
        /// </summary>
        public object CEODasboardValue { get; set; }
        public object ScheduleValue { get; set; }
        public object GeneralProjectAssistanceValue { get; set; }
        public object ProjectMessagesValue { get; set; }
        public object ChangeOrdersValue { get; set; }
        public object SyreRaConversationValue { get; set; }
        public object PartnerAccountValue { get; set; }
        public object DesignerValue { get; set; }
        public object RfiConversationValue { get; set; }
        public object ActionItemsValue { get; set; }
        public object DailyLogValue { get; set; }
        public object PunchListValue { get; set; }
        public object TasksValue { get; set; }
        public object ShowSomethingValue { get; set; }
        public object BidValue { get; set; }
        public object SelectionCategoryValue { get; set; }
        public object SubmittalValue { get; set; }
        public object ClientInquiryValue { get; set; }



        /// <summary>
        /// Looks the value up in a switch each time. Nothing is cached, so a property changed in
        /// code takes effect the next time the binding converts.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value gives null rather than MessageValue.
            if (value == null)
                return null;

            // The unboxing cast throws InvalidCastException for a value such as a string.
            var convertValue = (ItemType)value;

            // Each case returns the property of the same name. Adding an ItemType member therefore
            // needs both a new property and a new case here; otherwise the new member shows
            // MessageValue.
            switch (convertValue)
            {
                case ItemType.ApprovalDocument:
                    return ApprovalDocumentValue;
                case ItemType.Bidder:
                    return BidderValue;
                case ItemType.Comment:
                    return CommentValue;
                case ItemType.ContractActivity:
                    return ContractActivityValue;
                case ItemType.DraftTask:
                    return DraftTaskValue;
                case ItemType.Message:
                    return MessageValue;
                case ItemType.PublishedTask:
                    return PublishedTaskValue;
                case ItemType.PurchaseOrder:
                    return PurchaseOrderValue;
                case ItemType.Question:
                    return QuestionValue;
                case ItemType.SelectionItem:
                    return SelectionItemValue;
                case ItemType.TemplateTask:
                    return TemplateTaskValue;
                case ItemType.TodoItem:
                    return TodoItemValue;
                case ItemType.UserFile:
                    return UserFileValue;
                case ItemType.WarrantyItem:
                    return WarrantyItemValue;
                case ItemType.CEODasboard:
                    return CEODasboardValue;
                case ItemType.Schedule:
                    return ScheduleValue;
                case ItemType.GeneralProjectAssistance:
                    return GeneralProjectAssistanceValue;
                // The conversations menu's names for the compose page's topics read as those.
                case ItemType.ProjectMessages:
                // Discussion falls through to ProjectMessages, so both read ProjectMessagesValue,
                // and setting that property changes the two together.
                case ItemType.Discussion:
                    return ProjectMessagesValue;
                case ItemType.ChangeOrders:
                    return ChangeOrdersValue;
                case ItemType.SyreRaConversation:
                    return SyreRaConversationValue;
                case ItemType.PartnerAccount:
                    return PartnerAccountValue;
                case ItemType.Designer:
                    return DesignerValue;
                case ItemType.RfiConversation:
                // RequestForInformation likewise shares RfiConversationValue with RfiConversation.
                case ItemType.RequestForInformation:
                    return RfiConversationValue;
                case ItemType.ActionItems:
                    return ActionItemsValue;
                case ItemType.DailyLog:
                    return DailyLogValue;
                case ItemType.PunchList:
                    return PunchListValue;
                case ItemType.Tasks:
                    return TasksValue;
                case ItemType.ShowSomething:
                    return ShowSomethingValue;
                case ItemType.Bid:
                    return BidValue;
                case ItemType.SelectionCategory:
                    return SelectionCategoryValue;
                case ItemType.Submittal:
                    return SubmittalValue;
                case ItemType.ClientInquiry:
                    return ClientInquiryValue;
                // Reached by any ItemType member without a case and by a number that names no
                // member, so such rows show the message value.
                default:
                    return MessageValue;
            }

        }

        /// <summary>
        /// Returns the incoming value as it is, so a two-way binding writes the chosen object back
        /// rather than an ItemType.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

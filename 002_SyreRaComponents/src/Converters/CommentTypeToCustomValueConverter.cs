/*
 * Maps a comment type to one of eight values set in XAML. Related comment types are grouped onto
 * one value, and types without a case fall back to MessageValue.
 */
using System;
using System.Globalization;
using SyreRa.Core.Entities.Enums;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
    public class CommentTypeToCustomValueConverter : IValueConverter
    {
        /// <summary>
        /// Each property holds whatever object the XAML assigns. A property left unset returns null
        /// for its comment types.
        /// </summary>
        public object MessageValue { get; set; }
        public object SelectionValue { get; set; }
        public object ScheduleValue { get; set; }
        public object ToDoValue { get; set; }
        public object WarrantyValue { get; set; }
        public object BidsValue { get; set; }
        public object QuestionsValue { get; set; }
        public object PurchaseOrderValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives null, not the MessageValue fallback that unknown types get.
            if (value == null)
            {
                return null;
            }

            // The unboxing cast throws InvalidCastException for a value such as a string.
            var convertValue = (CommentType)value;

            // Several types share a value: Selectionhanged and SpecAndSelection go to
            // SelectionValue, the three schedule types go to ScheduleValue, and the three bid
            // types go to BidsValue.
            switch (convertValue)
            {
                case CommentType.Message:
                    return MessageValue;
                case CommentType.Selectionhanged:
                case CommentType.SpecAndSelection:
                    return SelectionValue;
                case CommentType.ScheduleChanged:
                case CommentType.ScheduleTask:
                case CommentType.ScheduleTaskMessage:
                    return ScheduleValue;
                case CommentType.DraftToDoAssigned:
                case CommentType.ToDo:
                    return ToDoValue;
                case CommentType.Warranty:
                    return WarrantyValue;
                case CommentType.BidInvitationSent:
                case CommentType.Bid:
                case CommentType.BidRequest:
                    return BidsValue;
                case CommentType.QuestionSent:
                case CommentType.Question:
                    return QuestionsValue;
                case CommentType.PurchaseOrder:
                    return PurchaseOrderValue;
                default:
                    return MessageValue;
            }
        }

        /// <summary>
        /// Returns the value unchanged instead of mapping it back to a CommentType.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

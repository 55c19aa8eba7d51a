/*
 * Maps a purchase order status to a subtitle text style looked up by key in the application
 * resources. Several statuses share one colour, so the switch groups them by style rather than
 * listing one style per status.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Components.Converters
{
    public class PurchaseOrderStatusTypeToStyleConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-enum values fall back to the default row subtitle style.
            // DeliveryConfirmationPending and any unlisted status get that same style.
            if (!(value is PurchaseOrderStatusType currentState))
                return Application.Current.Resources["DefaultRowSubtitleTextStyle"];

            switch (currentState)
            {
                case PurchaseOrderStatusType.WaitingConfirmation:
                    return Application.Current.Resources["OrangeSubtitleTextStyle"];

                // In progress and both completed states share the green style.
                case PurchaseOrderStatusType.InProgress:
                case PurchaseOrderStatusType.Completed:
                case PurchaseOrderStatusType.CompletedPartially:
                    return Application.Current.Resources["GreenSubtitleTextStyle"];

                // Declined and cancelled orders both show red.
                case PurchaseOrderStatusType.UserDeclined:
                case PurchaseOrderStatusType.ReceiptCancelled:
                    return Application.Current.Resources["RedSubtitleTextStyle"];

                case PurchaseOrderStatusType.Neutral:
                    return Application.Current.Resources["GraySubtitleTextStyle"];

                case PurchaseOrderStatusType.DeliveryConfirmationPending:
                    return Application.Current.Resources["DefaultRowSubtitleTextStyle"];

                case PurchaseOrderStatusType.Scheduled:
                    return Application.Current.Resources["BlueSubtitleTextStyle"];

                // Reached by any status not listed above, including a number cast to the enum that
                // matches none of its named members.
                default:
                    return Application.Current.Resources["DefaultRowSubtitleTextStyle"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

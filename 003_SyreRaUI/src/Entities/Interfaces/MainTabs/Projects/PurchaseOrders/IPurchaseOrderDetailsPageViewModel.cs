/*
 * Contract for the read-only purchase order detail page. It exposes the order's text sections, a
 * basic-info display model, grouped detail rows, the latest comment with the user's date format,
 * acceptance info, billed and unbilled amounts, a payments-or-credits section, and notification
 * recipients. Commands open line items, attachments, the conversation thread, history, bills,
 * payments and recipients, and void or accept the order.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders
{
    public interface IPurchaseOrderDetailsPageViewModel : INavigatingViewModel
    {
        string UserCurrencySymbol { get; set; }
        string PurchaseOrderTitle { get; set; }
        string ScopeOfWork { get; set; }
        string Inclusions { get; set; }
        string Exclusions { get; set; }
        string TermsAndConditions { get; set; }
        string InternalNotes { get; set; }
        PurchaseOrderListItemDisplayModel PurchaseOrderBasicInfoDisplay { get; set; }
        /// <summary>
        /// Detail rows are grouped under string keys. The property has only a getter, so the
        /// grouped collection is filled in place rather than replaced.
        /// </summary>
        ObservableRangeCollection<Grouping<string, PurchaseOrderDetailListItemDisplayModel>> PurchaseOrderDetailDisplayList { get; }
        ICommand NavigateToViewAddEditPurchaseOrderLineItem { get; }
        ICommand HandleMediaAttachmentSelected { get; }
        Comment LatestComment { get; set; }
        /// <summary>
        /// UserDateFormat has only a getter and uses the core enum, so the page can read it but not
        /// change it.
        /// </summary>
        DateFormat UserDateFormat { get; }
        ICommand HandleCommentAttachmentSelected { get; }
        bool IsLatestCommentVisible { get; set; }
        ICommand NavigateToConversationThread { get; }
        string ViewCommentsText { get; set; }
        DefaultTwoRowDisplayModel AcceptanceDisplay { get; set; }
        bool IsAcceptanceDisplayVisible { get; set; }
        ICommand NavigateToPurchaseOrderHistory { get; }
        decimal BilledAmount { get; set; }
        bool IsPurchaseOrderBillsEmpty { get; set; }
        decimal UnBilledAmount { get; set; }
        ICommand NavigateToPurchaseOrderBills { get; }
        bool CanUserVoidPurchaseOrder { get; set; }
        bool CanUserAcceptPurchaseOrder { get; set; }
        ICommand VoidPurchaseOrder { get; }
        /// <summary>
        /// Paid and credit-used cases share one set of amounts and flags. The wording for each case
        /// comes from the three label strings set by the implementer, not from separate properties.
        /// </summary>
        bool IsPaymentsOrCreditSectionVisible { get; set; }
        decimal PaidOrCreditUsedAmount { get; set; }
        decimal UnPaidOrRemainingCreditBalanceAmount { get; set; }
        bool IsPurchaseOrderPaymentsOrCreditsEmpty { get; set; }
        ICommand NavigateToPurchaseOrderPayments { get; }
        string PaymentsOrCreditUsedSectionHeaderText { get; set; }
        string PaidOrCreditUsedLabelText { get; set; }
        string UnPaidOrBalanceRemainingLabelText { get; set; }
        string AcceptaceSignatureUrl { get; set; }
        ICommand AcceptPurchaseOrder { get; }
        bool AreNotificationRecipientsVisible { get; set; }
        string ViewNotificationsLabelText { get; set; }
        bool HasNotificationRecipients { get; set; }
        ICommand NavigateToNotificationRecipients { get; }
    }
}

/*
 * Contract for the add or edit purchase order page. It carries the order's text sections, its
 * number and optional prefix, the trade partner with email and signature options, variance
 * settings, notification recipients, and read-only observable lists of line items, photos and
 * files. Commands open sub-pages for line items, media, assignees, variance association and
 * recipients, and also save a draft, release the order, or delete a draft.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders
{
    public interface IAddEditPurchaseOrderPageViewModel : INavigatingViewModel
    {
        string PageTitle { get; set; }
        string PurchaseOrderTitle { get; set; }
        string ScopeOfWork { get; set; }
        string Inclusions { get; set; }
        string Exclusions { get; set; }
        string TermsAndConditions { get; set; }
        string InternalNotes { get; set; }
        string UserCurrencySymbol { get; set; }
        /// <summary>
        /// PhotosDisplayList, LineItemsDisplayList and FilesDisplayList have only getters. Callers
        /// change what each list holds and never swap the collection instance.
        /// </summary>
        ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel> PhotosDisplayList { get; }
        ICommand NavigateToViewAddEditPurchaseOrderLineItem { get; }
        ICommand NavigateToAddPurchaseOrderLineItem { get; }
        ICommand NavigateToMediaUploaderPage { get; }
        AssignableUser TradePartner { get; set; }
        bool IsTradePartnerAssigned { get; set; }
        bool ShouldUpdateSendByEmail { get; set; }
        bool ShouldUpdateSignatureToAccept { get; set; }
        ICommand NavigateToAssigneeFilterPage { get; }
        bool IsTradePartnerWithEmailEnabled { get; set; }
        /// <summary>
        /// PurchaseOrderNumber is a long, so it holds values beyond the int range.
        /// </summary>
        long PurchaseOrderNumber { get; set; }
        ICommand HandleMediaAttachmentSelected { get; }
        ICommand RemoveMedia { get; }
        bool IsPurchaseOrderPrefixFeatureEnabled { get; set; }
        string PurchaseOrderPrefix { get; set; }
        bool IsVariancePO { get; set; }
        bool IsVariancePoEmpty { get; set; }
        ICommand NavigateToAssociatePurchaseOrderPage { get; }
        /// <summary>
        /// The associated variance order is a SelectableItemDisplayModel, the same type the
        /// variance filter page lists.
        /// </summary>
        SelectableItemDisplayModel PurchaseOrderVarianceDisplayModel { get; set; }
        ICommand DeleteDraftPurchaseOrder { get; }
        bool IsDeleteDraftButtonVisible { get; set; }
        bool IsReleaseButtonVisible { get; set; }
        ICommand SaveDraft { get; }
        ICommand ReleasePurchaseOrder { get; }
        ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel> LineItemsDisplayList { get; }
        ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel> FilesDisplayList { get; }
        bool IsIssuedToEnabled { get; set; }
        /// <summary>
        /// Unlike the three lists above, NotificationRecipients has a setter, so the whole
        /// collection may be replaced.
        /// </summary>
        ObservableRangeCollection<SelectableUserDisplayModel> NotificationRecipients { get; set; }
        ICommand NavigateToSelectableNotificationsPage { get; }
        bool IsPONotificationsEnabled { get; set; }
    }
}

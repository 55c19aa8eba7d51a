/*
 * Declares the create-or-edit change order form. It takes in the change order base and media
 * attachment contracts. It adds approver and notification recipient lists with picker commands, a
 * date format, and draft deletion with its visibility flag. Navigation commands cover selections,
 * adding or editing extra charges and other approved change orders, plus save-draft, release and
 * cancel commands.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces.MainTabs.Shared;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

/// <summary>
/// Through IChangeOrderBasePageViewModel it also gets DisplayModel and line item navigation, and
/// both parents bring in the media attachment members.
/// </summary>
public interface IAddEditChangeOrderPageViewModel : IChangeOrderBasePageViewModel, IMediaAttachmentsHandlerViewModel
{
    string PageTitle { get; set; }

    /// <summary>
    /// Approvals and NotificationRecipients both hold SelectableUserDisplayModel entries and are
    /// settable, so a picker page's result can replace either list whole.
    /// </summary>
    ObservableRangeCollection<SelectableUserDisplayModel> Approvals { get; set; }

    ICommand NavigateToSelectableApprovalsPage { get; }

    string? DateFormat { get; }

    ObservableRangeCollection<SelectableUserDisplayModel> NotificationRecipients { get; set; }

    ICommand NavigateToSelectableNotificationsPage { get; }

    ICommand DeleteDraftChangeOrder { get; }

    ICommand NavigateToAddEditSelectionPage { get; }

    bool IsDeleteDraftButtonVisible { get; set; }

    ICommand NavigateToEditExtraChargePage { get; }

    ICommand NavigateToAddExtraChargePage { get; }

    ICommand NavigateToOtherApprovedChangeOrdersPage { get; }

    /// <summary>
    /// SaveDraft and ReleaseChangeOrder have setters, so the command objects themselves can be
    /// swapped after construction.
    /// </summary>
    ICommand SaveDraft { get; set; }

    ICommand ReleaseChangeOrder { get; set; }

    ICommand CancelSave { get; }
}

/*
 * Declares the change order detail screen. On top of the shared base it adds an approve-or-decline
 * permission flag, decline, approvals and notification recipient commands, a PayPal link flag with
 * its payment command, a voided change order display with a visibility flag, and a list of
 * approvals.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Shared;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

/// <summary>
/// Inherits DisplayModel and line item navigation from IChangeOrderBasePageViewModel, plus the
/// media attachment members.
/// </summary>
public interface IChangeOrderDetailsPageViewModel : IChangeOrderBasePageViewModel
{
    ICommand NavigateToNotificationRecipients { get; }

    bool CanUserApproveOrDeclineChangeOrder { get; set; }

    /// <summary>
    /// DeclineChangeOrder has a setter, so the command can be replaced after the page is set up.
    /// </summary>
    ICommand DeclineChangeOrder { get; set; }

    ICommand NavigateToChangeOrderApprovalsPage { get; }

    bool IsPayPalLinkVisible { get; set; }

    ICommand NavigateToPayPalPayment { get; }

    bool IsVoidedChangeOrderVisible { get; set; }

    /// <summary>
    /// Non-nullable, so an implementation has to supply a model even when
    /// IsVoidedChangeOrderVisible is false.
    /// </summary>
    ChangeOrderItemDisplayModel VoidedChangeOrderDisplayModel { get; set; }

    ObservableRangeCollection<ChangeOrderItemDisplayModel> Approvals { get; set; }
}

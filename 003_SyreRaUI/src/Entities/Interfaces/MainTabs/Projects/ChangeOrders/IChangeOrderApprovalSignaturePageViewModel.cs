/*
 * Signature step for approving a change order: a title, commands to approve, store signature
 * contents and disable the approve toolbar, and a flag for that toolbar's text.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

public interface IChangeOrderApprovalSignaturePageViewModel : INavigatingViewModel
{
    string PageTitle { get; set; }

    ICommand ApproveChangeOrder { get; }

    ICommand StoreSignatureContents { get; }

    ICommand DisableApproveToolbar { get; }

    bool IsApproveToolbarTextVisible { get; set; }
}

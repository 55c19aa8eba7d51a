/*
 * Decline step contract: an optional reason string and a command that declines the change order.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

public interface IChangeOrderDeclineReasonPageViewModel : INavigatingViewModel
{
    ICommand DeclineChangeOrder { get; }

    string? DeclineReason { get; set; }
}

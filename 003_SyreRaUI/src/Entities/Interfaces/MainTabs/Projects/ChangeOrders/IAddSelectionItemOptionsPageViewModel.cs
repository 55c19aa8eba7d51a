/*
 * Contract with a single command that leads to the add-or-edit selection page.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

public interface IAddSelectionItemOptionsPageViewModel : INavigatingViewModel
{
    ICommand NavigateToAddEditSelectionPage { get; }
}

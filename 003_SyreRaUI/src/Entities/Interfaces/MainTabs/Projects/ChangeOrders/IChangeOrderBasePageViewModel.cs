/*
 * Shared base for change order pages. It joins media attachment handling with a
 * ChangeOrderDetailsDisplayModel and a command to open line item details.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Shared;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

public interface IChangeOrderBasePageViewModel : IMediaAttachmentsHandlerViewModel
{
    ChangeOrderDetailsDisplayModel DisplayModel { get; set; }

    ICommand NavigateToChangeOrderLineItemDetailsPage { get; }
}

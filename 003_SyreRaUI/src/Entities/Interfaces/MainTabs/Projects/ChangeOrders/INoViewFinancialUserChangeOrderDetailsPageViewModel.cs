namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

/// <summary>
/// Contract for change order details shown to a user who may not see financial figures: name,
/// status and line items only.
/// </summary>
public interface INoViewFinancialUserChangeOrderDetailsPageViewModel : IChangeOrderBasePageViewModel
{
}

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders
{
	/// <summary>
	/// Web page with a change order's details.
	/// </summary>
	public interface IChangeOrderDetailsWebViewPageViewModel : IWebPageViewModel
	{
	}
}

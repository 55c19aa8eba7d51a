namespace SyreRa.UI.Entities.Interfaces.MainTabs.Contacts
{
	/// <summary>
	/// Web page with the details of a contact's activity.
	/// </summary>
	public interface IContactActivityDetailsPageViewModel : IWebPageViewModel
	{
	}
}

namespace SyreRa.UI.Entities.Interfaces.Auth
{
	/// <summary>
	/// The splash screen: checks the app status and the user, then opens the right main page.
	/// </summary>
	public interface IExtendedSplashScreenViewModel : INavigatingViewModel
	{
	}
}

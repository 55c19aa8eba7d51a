namespace SyreRa.UI.Entities.Interfaces.Auth
{
	/// <summary>
	/// Shown when the sign-in at start-up failed to reach the server; Retry signs in again.
	/// </summary>
	public interface IRetrySignInPageViewModel : INavigatingViewModel
	{
	}
}

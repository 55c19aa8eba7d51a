namespace SyreRa.UI.Entities.DataTransfer.AppInit
{
	/// <summary>
	/// Sent to the splash screen: the start-up options (a notification's payload) and whether the
	/// splash runs again for a refresh.
	/// </summary>
	public class SplashScreenDataTransfer
	{
		public Dictionary<string, object> Options { get; set; }

		public bool IsFromRefresh { get; set; }
	}
}

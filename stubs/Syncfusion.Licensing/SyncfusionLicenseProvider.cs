// Stand-in for Syncfusion.Licensing's SyncfusionLicenseProvider: it accepts no key, so the app stays unlicensed.
namespace Syncfusion.Licensing
{
	public static class SyncfusionLicenseProvider
	{
		/// <summary>
		/// Takes a licence key and accepts none of them: no key is valid for this stand-in.
		/// </summary>
		public static void RegisterLicense(string licenseKey)
		{
			Console.Error.WriteLine("[syncfusion] licence key not accepted; the app stays unlicensed");
		}

		/// <summary>Whether a valid licence is registered: never, since no key is accepted.</summary>
		public static bool ValidateLicense() => false;
	}
}

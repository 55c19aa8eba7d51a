// Stand-in for Syncfusion.Maui.Core's LicenseHelper: the licence check a control runs, reporting the app unlicensed.
using Syncfusion.Licensing;

namespace Syncfusion.Maui.Core
{
	public static class LicenseHelper
	{
		private static readonly HashSet<Type> Reported = new();

		/// <summary>
		/// Checks the registered licence for the given control and, when there is none, says so on
		/// the screen once per control type. Returns whether the control is licensed.
		/// </summary>
		public static bool ValidateLicense(object control)
		{
			if (SyncfusionLicenseProvider.ValidateLicense()) return true;
			lock (Reported)
			{
				if (Reported.Add(control.GetType()))
					Console.WriteLine($"[licence] {control.GetType().Name}: no valid Syncfusion licence is registered; this control is unlicensed");
			}
			return false;
		}
	}
}

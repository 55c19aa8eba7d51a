// Stand-in for Microsoft.AppCenter's Device: the device details a crash report carries.
namespace Microsoft.AppCenter
{
	public class Device
	{
		public string OsName { get; set; }
		public string OsVersion { get; set; }
		public string Model { get; set; }

		internal static Device Current() => new()
		{
			OsName = System.Runtime.InteropServices.RuntimeInformation.OSDescription,
			OsVersion = Environment.OSVersion.VersionString,
			Model = Environment.MachineName,
		};
	}
}

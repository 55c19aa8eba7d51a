/*
 * Event data for a cancelled file pick, with an Exception that may be null.
 */
namespace SyreRa.UI.Entities.EventArgs.Platform;

public class FilePickerCancelledEventArgs : System.EventArgs
{
	public Exception? Exception { get; set; }
}

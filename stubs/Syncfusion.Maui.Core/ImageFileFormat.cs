// Stand-in for Syncfusion.Maui.Core's ImageFileFormat: the image formats a control can be saved as.
namespace Syncfusion.Maui.Core
{
	public enum ImageFileFormat
	{
		Png,
		Jpeg
	}
}

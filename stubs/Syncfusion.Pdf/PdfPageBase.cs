// Stand-in for Syncfusion.Pdf's page: the size and rotation that Syncfusion.Maui.PdfViewer's form
// fields read to place their widgets.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf
{
    public enum PdfPageRotateAngle
    {
        RotateAngle0,
        RotateAngle90,
        RotateAngle180,
        RotateAngle270
    }

    public class PdfPageBase
    {
        public SizeF Size { get; set; }

        public PdfPageRotateAngle Rotation { get; set; }
    }
}

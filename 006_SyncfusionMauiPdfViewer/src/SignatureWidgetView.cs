/*
 * Shows a signature form widget using only behaviour inherited from FormWidgetView; the
 * constructor passes the widget straight to the base class.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.PdfViewer;
using RectangleF = Microsoft.Maui.Graphics.RectF;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// SignatureWidgetView
    /// </summary>
    internal class SignatureWidgetView : FormWidgetView
    {
        #region Constructor

        internal SignatureWidgetView(FormWidget widget) : base(widget)
        {
        }

        #endregion
    }
}

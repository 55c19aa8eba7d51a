namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui.Graphics;

    internal partial class FormWidgetView
    {
        /// <summary>
        /// Gets whether the widget's own back color is fully transparent or plain white, in which
        /// case the view shows the default form field highlight instead.
        /// </summary>
        internal bool IsBackColorWhiteOrTransparent()
        {
            Color backColor = this.Widget.BackColor;
            return backColor.Alpha == 0 || (backColor.Red == 1 && backColor.Green == 1 && backColor.Blue == 1);
        }
    }
}

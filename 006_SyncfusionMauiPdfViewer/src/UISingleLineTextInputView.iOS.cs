using System.Runtime.Versioning;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Pdf.Interactive;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Class with the editor for TextBox widget.
    /// </summary>
    internal partial class UISingleLineTextInputView : Microsoft.Maui.Controls.Entry
    {
        #region Fields

        /// <summary>
        /// Holds value - TextField
        /// </summary>
        TextFormField? textField;
        #endregion
    }
}

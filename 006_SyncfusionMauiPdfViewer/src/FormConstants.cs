namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui.Graphics;

    /// <summary>
    /// Form constants with default values for form fields. 
    /// </summary>
    internal class FormConstants
    {
        /// <summary>
        /// The default background color.
        /// </summary>
        internal static Color DefaultBackgroundColor = Color.FromRgba(204, 215, 255, 200);

        /// <summary>
        /// The default item height.
        /// </summary>
        internal static double DefaultItemHeight = 14;

        /// <summary>
        /// The default check box check size.
        /// </summary>
        internal static float DefaultCheckBoxCheckSize = 2;

        /// <summary>
        /// The max combo box list view height.
        /// </summary>
        internal static int MaxComboBoxListViewHeight = 160;

        /// <summary>
        /// The mini combo box list view height.
        /// </summary>
        internal static int MiniComboBoxListViewHeight = 80;
    }
}

namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui.Graphics;
    using System;

    /// <summary>
    /// Form widget class that contains data of form fields.
    /// </summary>
    internal class FormWidget
    {
        #region Events

        /// <summary>
        /// Occurs when android keyboard appeared.
        /// </summary>
        internal event EventHandler<AndroidKeyboardEventArgs> AndroidKeyboardAppeared;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        internal Color BorderColor { get; set; } = Colors.Transparent;

        /// <summary>
        /// Gets or sets the back color.
        /// </summary>
        internal Color BackColor { get; set; } = Colors.Transparent;

        /// <summary>
        /// Gets or sets a value indicating whether fore color.
        /// </summary>
        internal Color ForeColor { get; set; } = Colors.Black;

        /// <summary>
        /// Gets the form field.
        /// </summary>
        internal FormField Field { get; private set; }

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        internal RectF Bounds { get; set; }

        /// <summary>
        /// Gets or sets the page index.
        /// </summary>
        internal int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the border width.
        /// </summary>
        internal float BorderWidth { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FormWidget"/> class.
        /// </summary>
        public FormWidget(FormField field, RectF bounds, int pageIndex)
        {
            // The field is set only here, so a widget stays bound to one field for its whole life.
            Field = field;
            Bounds = bounds;
            PageIndex = pageIndex;
        }

        /// <summary>
        /// Raise AndroidKeyboardAppeared event.
        /// </summary>
        internal void OnKeyboardAppeared(AndroidKeyboardEventArgs e)
        {
            // Handlers are optional; with no subscriber the event is skipped.
            this.AndroidKeyboardAppeared?.Invoke(this, e);
        }

        #endregion
    }
}

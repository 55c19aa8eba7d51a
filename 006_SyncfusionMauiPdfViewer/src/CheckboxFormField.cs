namespace Syncfusion.Maui.PdfViewer
{
    using System.Linq;
    using Microsoft.Maui.Graphics;
    using Syncfusion.Pdf.Interactive;
    using Syncfusion.Pdf.Parsing;

    /// <summary>
    /// Represents a checkbox form field in a PDF document.
    /// </summary>
    public class CheckboxFormField : FormField
    {
        /// <summary>
        /// Indicates whether the checkbox field is checked or should be checked.
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// Stores the index of the checkbox field that is checked or should be checked.
        /// </summary>
        private int checkedIndex;

        /// <summary>
        /// Gets or sets the style of the checkbox field (e.g., Square, Circle, Cross, Diamond).
        /// </summary>
        internal CheckBoxStyle Style { get; set; }

        /// <summary>
        /// Gets a value indicating whether the checkbox field is mutually exclusive with another checkbox field.
        /// </summary>
        internal bool IsMutuallyExclusive { get; }

        /// <summary>
        /// Gets or sets the index of the checkbox field that is checked or should be checked.
        /// </summary>
        internal int CheckedIndex
        {
            // An index of -1 means no widget is checked.
            get
            {
                return this.checkedIndex;
            }

            set
            {
                // Setting the same index, or any value on a read-only field, does nothing and
                // raises no change.
                if (this.checkedIndex != value && !this.ReadOnly)
                {
                    int oldValue = this.checkedIndex;
                    // The index is stored before IsChecked is updated, so a handler of IsChecked
                    // already sees the new index.
                    this.checkedIndex = value;
                    // IsChecked follows the index: -1 means unchecked and any other index means
                    // checked. For example, index 2 sets it to true.
                    this.IsChecked = this.checkedIndex != -1;
                    // Every checkbox widget is reassigned, so at most one widget shows as checked;
                    // an index of -1 clears them all.
                    for (int i = 0; i < this.FormWidgets.Count; i++)
                    {
                        if (this.FormWidgets[i] is CheckBoxWidget widget)
                        {
                            // Widget positions in FormWidgets must match item positions in the PDF
                            // field for this mapping to hold.
                            widget.IsChecked = i == this.checkedIndex;
                        }
                    }

                    // The event carries the old and new index, for example -1 and 0 when the first
                    // widget becomes checked.
                    this.OnPropertyChanged(nameof(this.CheckedIndex), oldValue, this.checkedIndex);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the checkbox field is checked or should be checked.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                // A read-only field silently ignores writes.
                if (this.isChecked != value && !this.ReadOnly)
                {
                    // Changing IsChecked here does not update the widgets; only CheckedIndex does
                    // that.
                    bool oldValue = this.isChecked;
                    this.isChecked = value;
                    this.OnPropertyChanged(nameof(this.IsChecked), oldValue, this.isChecked);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the CheckboxFormField class from an existing PDF checkbox field.
        /// </summary>
        /// <param name="loadedField">The PDF checkbox field from which to initialize.</param>
        /// <param name="pageNumber">The page number where the checkbox field is located.</param>
        internal CheckboxFormField(PdfLoadedCheckBoxField loadedField, int pageNumber)
            : base(loadedField, pageNumber)
        {
            // The backing field is set directly, so the ReadOnly check and change events are
            // skipped during construction.
            this.checkedIndex = -1;
            // The initial state is read from the PDF field without raising a change event.
            this.isChecked = loadedField.Checked;
            this.Style = loadedField.Style;

            // A field with no child items becomes one widget on the given page.
            if (loadedField.Items.Count == 0)
            {
                RectF bounds = new RectF(loadedField.Bounds.X, loadedField.Bounds.Y, loadedField.Bounds.Width, loadedField.Bounds.Height);
                bounds = (RectF)ConversionUtil.AdjustForRotation(loadedField.Page.Size.Width, loadedField.Page.Size.Height, loadedField.Page.Rotation, bounds);

                CheckBoxWidget widget = new CheckBoxWidget(this, bounds, pageNumber);
                widget.BackColor = new Microsoft.Maui.Graphics.Color(loadedField.BackColor.R, loadedField.BackColor.G, loadedField.BackColor.B, loadedField.BackColor.A);
                widget.BorderColor = new Microsoft.Maui.Graphics.Color(loadedField.BorderColor.R, loadedField.BorderColor.G, loadedField.BorderColor.B, loadedField.BorderColor.A);
                widget.ForeColor = new Microsoft.Maui.Graphics.Color(loadedField.ForeColor.R, loadedField.ForeColor.G, loadedField.ForeColor.B, loadedField.ForeColor.A);
                widget.BorderWidth = loadedField.BorderWidth;
                widget.IsChecked = loadedField.Checked;
                this.FormWidgets.Add(widget);
            }
            else
            {
                // The first item's export value is the baseline used to compare the others.
                string export = loadedField.Items[0].ExportValue;
                // A widget is added for each item in order, so FormWidgets positions match item
                // positions.
                foreach (PdfLoadedCheckBoxItem item in loadedField.Items)
                {
                    RectF bounds = new RectF(item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height);
                    bounds = (RectF)ConversionUtil.AdjustForRotation(item.Page.Size.Width, item.Page.Size.Height, item.Page.Rotation, bounds);

                    // Each widget takes its page from its own item, so widgets can sit on
                    // different pages.
                    CheckBoxWidget widget = new CheckBoxWidget(this, bounds, item.PageIndex);
                    widget.IsChecked = item.Checked;
                    widget.BackColor = new Microsoft.Maui.Graphics.Color(loadedField.BackColor.R, loadedField.BackColor.G, loadedField.BackColor.B, loadedField.BackColor.A);
                    widget.BorderColor = new Microsoft.Maui.Graphics.Color(loadedField.BorderColor.R, loadedField.BorderColor.G, loadedField.BorderColor.B, loadedField.BorderColor.A);
                    widget.ForeColor = new Microsoft.Maui.Graphics.Color(loadedField.ForeColor.R, loadedField.ForeColor.G, loadedField.ForeColor.B, loadedField.ForeColor.A);
                    widget.BorderWidth = item.BorderWidth;
                    this.FormWidgets.Add(widget);

                    // If any exported value is different, then it is mutually exclusive (Radio button like)
                    if (item.ExportValue != export)
                        this.IsMutuallyExclusive = true;
                }

                // If mutually exclusive, set the checked field and index
                if (this.IsMutuallyExclusive)
                {
                    // Only the first checked widget is used if more than one is checked in the
                    // file.
                    FormWidget? checkedWidget = this.FormWidgets.Where(x => x is CheckBoxWidget widget && widget.IsChecked).FirstOrDefault();

                    // If no widget is checked, the index stays at -1.
                    if (checkedWidget is CheckBoxWidget)
                        this.CheckedIndex = this.FormWidgets.IndexOf(checkedWidget);
                }
            }
        }

        /// <summary>
        /// Resets the checkbox form field to its default state.
        /// </summary>
        internal override void Reset()
        {
            // The base reset runs first, then this field's own state is cleared.
            base.Reset();
            // The setter skips this when the field is read-only, so Reset leaves a read-only
            // checkbox unchanged.
            this.IsChecked = false;

            // Setting the index to -1 also clears every widget's checked state.
            if (this.IsMutuallyExclusive)
                this.CheckedIndex = -1;
        }

        /// <summary>
        /// Updates the data of the original PDF field with the changes made to the checkbox form field.
        /// </summary>
        internal override void UpdateImportedValue()
        {
            // Mutually exclusive fields read only the first checked item. If no item is checked,
            // the current index is kept.
            base.UpdateImportedValue();

            // Update the checked state with the loaded field checked state
            if (this.LoadedField is PdfLoadedCheckBoxField loadedField)
            {
                // If mutually exclusive, set the checked index
                if (this.IsMutuallyExclusive)
                {
                    // Items and FormWidgets are assumed to share positions, so i is a valid index
                    // into both.
                    for (int i = 0; i < loadedField.Items.Count; i++)
                    {
                        if (loadedField.Items[i].Checked)
                        {
                            this.CheckedIndex = i;
                            break;
                        }
                    }
                }
                else
                    this.IsChecked = loadedField.Checked;
            }
        }

        /// <summary>
        /// Saves the checkbox form field.
        /// </summary>
        internal override void Save()
        {
            // Mutually exclusive fields write each item's state by its position. With an index of
            // -1, every item is saved unchecked.
            base.Save();
            if (this.LoadedField is PdfLoadedCheckBoxField field)
            {
                if (this.IsMutuallyExclusive)
                {
                    for (int i = 0; i < field.Items.Count; i++)
                    {
                        // Item i is checked only when i equals CheckedIndex.
                        field.Items[i].Checked = i == this.CheckedIndex;
                    }
                }
                else
                    field.Checked = this.IsChecked;

                // Visibility is written even if the checked state did not change.
                field.Visibility = this.IsVisible ? PdfFormFieldVisibility.Visible : PdfFormFieldVisibility.Hidden;
            }
        }
    }
}

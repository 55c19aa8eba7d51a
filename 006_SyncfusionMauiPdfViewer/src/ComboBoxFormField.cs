namespace Syncfusion.Maui.PdfViewer
{
    using System.Collections.Generic;
    using Microsoft.Maui.Graphics;
    using Syncfusion.Pdf.Parsing;

    /// <summary>
    /// Represents a combo box form field in a PDF.
    /// </summary>
    public class ComboBoxFormField : FormField
    {
        /// <summary>
        /// Gets the items in the combo box form field.
        /// </summary>
        public List<string> Items { get; }

        /// <summary>
        /// Holds the value of selected item.
        /// </summary>
        private string selectedItem = string.Empty;

        /// <summary>
        /// Gets or sets the selected item in the combo box form field.
        /// </summary>
        public string SelectedItem
        {
            // An empty string means nothing is selected.
            get
            {
                return this.selectedItem;
            }

            set
            {
                // A read-only field ignores writes, and setting the same text raises no event.
                if (this.selectedItem != value && !this.ReadOnly)
                {
                    string oldValue = this.selectedItem;
                    // The value is not checked against Items, so any text can be set.
                    this.selectedItem = value;
                    this.OnPropertyChanged(nameof(this.SelectedItem), oldValue, this.selectedItem);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the ComboBoxFormField class from an existing PDF combo box field.
        /// </summary>
        /// <param name="loadedField">The PDF combo box field from which to initialize.</param>
        /// <param name="pageNumber">The page number where the combo box field is located.</param>
        internal ComboBoxFormField(PdfLoadedComboBoxField loadedField, int pageNumber)
            : base(loadedField, pageNumber)
        {
            // A field with no child items becomes one widget on the given page.
            if (loadedField.Items.Count == 0)
            {
                RectF bounds = new RectF(loadedField.Bounds.X, loadedField.Bounds.Y, loadedField.Bounds.Width, loadedField.Bounds.Height);
                bounds = (RectF)ConversionUtil.AdjustForRotation(loadedField.Page.Size.Width, loadedField.Page.Size.Height, loadedField.Page.Rotation, bounds);

                FormWidget widget = new FormWidget(this, bounds, pageNumber);
                widget.BackColor = new Microsoft.Maui.Graphics.Color(loadedField.BackColor.R, loadedField.BackColor.G, loadedField.BackColor.B, loadedField.BackColor.A);
                widget.BorderColor = new Microsoft.Maui.Graphics.Color(loadedField.BorderColor.R, loadedField.BorderColor.G, loadedField.BorderColor.B, loadedField.BorderColor.A);
                widget.ForeColor = new Microsoft.Maui.Graphics.Color(loadedField.ForeColor.R, loadedField.ForeColor.G, loadedField.ForeColor.B, loadedField.ForeColor.A);
                widget.BorderWidth = loadedField.BorderWidth;

                this.FormWidgets.Add(widget);
            }
            else
            {
                foreach (PdfLoadedComboBoxItem item in loadedField.Items)
                {
                    RectF bounds = new RectF(item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height);
                    bounds = (RectF)ConversionUtil.AdjustForRotation(item.Page.Size.Width, item.Page.Size.Height, item.Page.Rotation, bounds);

                    // Each widget takes its page from its item's page index.
                    FormWidget widget = new FormWidget(this, bounds, item.PageIndex);
                    widget.BackColor = new Microsoft.Maui.Graphics.Color(loadedField.BackColor.R, loadedField.BackColor.G, loadedField.BackColor.B, loadedField.BackColor.A);
                    widget.BorderColor = new Microsoft.Maui.Graphics.Color(loadedField.BorderColor.R, loadedField.BorderColor.G, loadedField.BorderColor.B, loadedField.BorderColor.A);

                    widget.ForeColor = new Microsoft.Maui.Graphics.Color(loadedField.ForeColor.R, loadedField.ForeColor.G, loadedField.ForeColor.B, loadedField.ForeColor.A);
                    widget.BorderWidth = item.BorderWidth;
                    this.FormWidgets.Add(widget);
                }
            }

            // Items lists the option texts in file order, so an option's position matches its
            // index in Values.
            this.Items = new List<string>();

            // An empty Values collection leaves Items empty.
            for (int i = 0; i < loadedField.Values.Count; i++)
                this.Items.Add(loadedField.Values[i].Text);

            // A negative SelectedIndex means nothing is selected, so selectedItem stays empty.
            if (loadedField.SelectedIndex >= 0)
                this.selectedItem = loadedField.Values[loadedField.SelectedIndex].Text;
        }

        /// <summary>
        /// Updates the data of the original PDF field with the changes made to the combo box form field.
        /// </summary>
        internal override void UpdateImportedValue()
        {
            base.UpdateImportedValue();

            // Update the selected item with the loaded field selected index
            if (this.LoadedField is PdfLoadedComboBoxField field)
            {
                // When the PDF field has no selection, the current value is kept rather than
                // cleared.
                if (field.SelectedIndex >= 0)
                    this.SelectedItem = field.Values[field.SelectedIndex].Text;
            }
        }

        /// <summary>
        /// Resets the combo box form field to its default state.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            // Reset picks the first option, not an empty selection. When Items is empty, the
            // selection is cleared.
            this.SelectedItem = this.Items.Count > 0 ? this.Items[0] : string.Empty;
        }

        /// <summary>
        /// Saves the combo box form field.
        /// </summary>
        internal override void Save()
        {
            base.Save();
            if (this.LoadedField is PdfLoadedComboBoxField field)
            {
                // An empty selection skips the whole write, including the visibility update.
                if (!string.IsNullOrEmpty(this.SelectedItem))
                {
                    // The value is written by its text, so it should match one of the field's
                    // option texts.
                    field.SelectedValue = this.SelectedItem!;
                    field.Visibility = this.IsVisible ? Syncfusion.Pdf.Interactive.PdfFormFieldVisibility.Visible : Syncfusion.Pdf.Interactive.PdfFormFieldVisibility.Hidden;
                }
            }
        }
    }
}

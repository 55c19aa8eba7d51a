using Microsoft.Maui.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Parsing;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Class for maintaining the Radio Button form fields
    /// </summary>
    public class RadioButtonFormField : FormField
    {
        #region Fields
        /// <summary>
        /// Stays empty when no loaded item is marked selected.
        /// </summary>
        string selectedItem = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a list of Item objects that represent the available items in the RadioButton form field.
        /// </summary>
        public List<string> Items { get; } = new List<string>();

        /// <summary>
        /// Gets or sets the selected item of the RadioButton form field.
        /// </summary>
        /// <example>
        /// This example shows how to update the form field with a new value.
        /// <code lang="XAML">
        /// <![CDATA[
        /// <syncfusion:SfPdfViewer x:Name="pdfViewer"
        ///                         DocumentLoaded="OnPdfViewer_DocumentLoaded">                           
        /// </syncfusion:SfPdfViewer>
        /// ]]>
        /// </code>                        
        /// <code lang="C#">
        /// <![CDATA[
        /// private void OnPdfViewer_DocumentLoaded(object sender, EventArgs e)
        /// {
        ///     foreach (PdfFormField formField in pdfViewer.FormFieldCollection)
        ///     {
        ///         if (formField is RadioButtonFormField)
        ///         {
        ///             formField.SelectedItem = "New Value";
        ///         }
        ///     }
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public string SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                // Read only fields ignore assignment and raise no event.
                if (selectedItem != value && ReadOnly == false)
                {
                    var oldValue = selectedItem;
                    selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem), oldValue, selectedItem);
                }
            }
        }
        #endregion

        #region Constructor
        internal RadioButtonFormField(PdfLoadedRadioButtonListField field, int index) : base(field, index)
        {
            // Items, widgets and the initial selection come from the same loop, so Items[i]
            // matches FormWidgets[i].
            foreach (PdfLoadedRadioButtonItem item in field.Items)
            {
                var bounds = new RectF(item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height);
                bounds = (RectF)ConversionUtil.AdjustForRotation(item.Page!.Size.Width, item.Page.Size.Height, item.Page.Rotation, bounds);
                RadioButtonWidget radioButtonWidget = new RadioButtonWidget(this, item.Value, bounds, item.PageIndex)
                {
                    BackColor = new Color(item.BackColor.R, item.BackColor.G, item.BackColor.B, item.BackColor.A),
                    ForeColor = new Color(item.ForeColor.R, item.ForeColor.G, item.ForeColor.B, item.ForeColor.A),
                    BorderWidth = item.BorderWidth
                };
                // Border colour is set only when the item has a border pen; otherwise the widget
                // keeps its default.
                if (item.BorderPen != null)
                    radioButtonWidget.BorderColor = new Color(item.BorderPen.Color.R, item.BorderPen.Color.G, item.BorderPen.Color.B, item.BorderPen.Color.A);
                FormWidgets.Add(radioButtonWidget);
                Items.Add(item.Value);
                // If several items are marked selected, the last one wins.
                if (item.Selected)
                {
                    selectedItem = item.Value;
                }
            }
        }
        #endregion

        #region Implementaion
        /// <summary>
        /// Update form field with imported data
        /// </summary>
        internal override void UpdateImportedValue()
        {
            base.UpdateImportedValue();
            if (LoadedField is PdfLoadedRadioButtonListField radio)
            {
                // An out of range index, such as -1 when nothing is selected, leaves the current
                // selection unchanged.
                if (radio.SelectedIndex >= 0 && radio.SelectedIndex < radio.Items.Count)
                {
                    SelectedItem = radio.Items[radio.SelectedIndex].Value;
                }
            }
        }

        internal override void Reset()
        {
            base.Reset();
            // Resetting clears the selection, so no item is selected.
            SelectedItem = string.Empty;
        }
        #endregion

        #region Save
        internal override void Save()
        {
            base.Save();
            if (LoadedField is PdfLoadedRadioButtonListField radioButton)
            {
                // A value not in Items is not saved, and visibility is then left unchanged.
                if (radioButton != null && Items.IndexOf(SelectedItem) >= 0)
                {
                    // Equal values resolve to the first matching index.
                    radioButton.SelectedIndex = Items.IndexOf(SelectedItem);
                    radioButton.Visibility = this.IsVisible ? PdfFormFieldVisibility.Visible : PdfFormFieldVisibility.Hidden;
                }
            }
        }
        #endregion
    }
}

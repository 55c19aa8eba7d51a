using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Class for maintaining the form fields.
    /// </summary>
    public class FormField : INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Base reset does nothing; each field type overrides it to restore its own default value,
        /// and overrides call this first.
        /// </summary>
        internal virtual void Reset()
        {

        }

        /// <summary>
        /// Holds the value behind CustomData; it is loaded from the field dictionary on import and
        /// written back on every save.
        /// </summary>
        string customData;

        /// <summary>
        /// Occurred when a property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Never set to true in this class, so FlattenOnSave reports false unless a derived type
        /// changes the field.
        /// </summary>
        bool flattenOnSave = false;

        /// <summary>
        /// Raised through OnFocusChanged with this field and the new focus state.
        /// </summary>
        internal event EventHandler<FormFieldFocusChangedEvenArgs>? FormFieldFocusChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Gets custom data to the form field.
        /// </summary>
        /// <remarks>
        /// This property allows you to associate custom data with the form field, which can be 
        /// useful for maintaining additional information within the form field.
        /// </remarks>
        /// <example>
        /// This example shows how to assign a custom data value to a form field.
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
        ///         if (formField is TextFormField)
        ///         {
        ///             formField.CustomData = "custom data";
        ///         }
        ///         else if (formField is CheckBoxFormField)
        ///         {
        ///             formField.CustomData = "custom data";
        ///         }
        ///         else if (formField is ComboBoxFormField)
        ///         {
        ///             formField.CustomData = "custom data";
        ///         }
        ///         else if (formField is ListBoxFormField)
        ///         {
        ///             formField.CustomData = "custom data";
        ///         }
        ///         else if (formField is RadioButtonFormField)
        ///         {
        ///             formField.CustomData = "custom data";
        ///         }
        ///         else if (formField is SignatureFormField)
        ///         {
        ///             formField.CustomData = "custom data";
        ///         }
        ///     }
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public string? CustomData
        {
            get
            {
                return customData;
            }
            set
            {
                // Assigning an equal string is ignored. No PropertyChanged event is raised here
                // even when the value changes.
                if (customData != value)
                {
                    customData = value;
                }
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the form field is required to fill. <c>True</c>, if the form field is required; otherwise, <c>False</c>. The default value is <c>False</c>.
        /// </summary>
        internal bool IsRequired
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a boolean value indicating whether the form field can be visible in the page on printing, exporting or saving etc. <c>True</c>, if the form field is visible; otherwise, <c>False</c>. The default value is <c>True</c>.
        /// </summary>
        internal bool IsVisible
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the name of the form field.
        /// </summary>
        /// <remarks>
        /// This property provides a unique name to the form field to interact with. 
        /// To identify the form field, you can use this Name property.
        /// </remarks>
        /// <example>
        /// This example shows how to access form field by the help of <see cref="Name"/> property.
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
        ///         if (formField is TextFormField && formField.Name == "Text_Box_1")
        ///         {
        ///             //Gets the text form field of name Text_Box_1.
        ///         }
        ///     }
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public string Name { get; }

        /// <summary>
        /// One widget per placement of the field on a page; field types that size content to the
        /// field, such as signatures, use the first entry.
        /// </summary>
        internal List<FormWidget> FormWidgets
        {
            get;
            set;
        }

        bool readOnly = false;

        /// <summary>
        /// Gets the page number in which the form field is placed.
        /// </summary>
        /// <remarks>
        /// This property provides the page number in which the form field is placed on the PDF document. 
        /// </remarks>
        /// <example>
        /// This example shows how to access form field and its page number by the help of <see cref="PageNumber"/> property.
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
        ///         if (formField is TextFormField)
        ///         {
        ///             // Gets the page number where the form field is placed.
        ///             var formFieldPageNumber = formField.PageNumber;
        ///         }
        ///     }
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public int PageNumber { get; }

        /// <summary>
        /// Gets a boolean value indicating whether the form field is read only. <c>True</c>, if form field is in read only mode; otherwise, <c>False</c>. The default value is <c>False</c>.
        /// </summary>
        /// <remarks>
        /// This property allows retrieving information about whether the form field is read-only. 
        /// When the form field is set as read-only, the respective form field is restricted from any manipulations.
        /// </remarks>
        /// <example>
        /// This example shows how to check whether the form field is in read only mode.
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
        ///         if (formField is TextFormField)
        ///         {
        ///             // Check if the form field is in read-only mode
        ///             var readOnly = formField.ReadOnly;
        ///         }
        ///     }
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
        }

        internal PdfLoadedField? LoadedField
        {
            get; set;
        }

        /// <summary>
        /// The index is zero based, so a field loaded with index 0 reports PageNumber 1.
        /// </summary>
        internal FormField(PdfLoadedField field, int index)
        {
            Name = field.Name;
            PageNumber = index + 1;
            IsRequired = field.Required;
            readOnly = field.ReadOnly;
            this.LoadedField = field;
            // Starts empty; each derived constructor adds one widget per item, or a single widget
            // from the field's own bounds when it has no items.
            FormWidgets = new List<FormWidget>();
        }
        #endregion

        #region Interface Implementation

        /// <summary>
        /// Gets a boolean value indicating whether the form field should be flattened when the PDF form is saved. <c>True</c>, if the form field should be flattened; otherwise, <c>False</c>. The default value is <c>False</c>.
        /// </summary>
        public bool FlattenOnSave => flattenOnSave;

        /// <summary>
        /// Update form field with imported data
        /// </summary>
        internal virtual void UpdateImportedValue()
        {
            // The key is only read when present, so a document without it keeps the CustomData set
            // in the viewer.
            if (LoadedField!.Dictionary.ContainsKey("CustomData"))
            {
                CustomData = LoadedField.GetValue("CustomData");
            }
        }

        /// <summary>
        /// Save the field
        /// </summary>
        internal virtual void Save()
        {
            // Read only state and custom data are written back on every save; derived types call
            // this before writing their own value.
            LoadedField!.ReadOnly = ReadOnly;
            LoadedField!.SetValue("CustomData", CustomData);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Old and new values travel in FormFieldPropertyChangedEventArgs, so handlers can cast the
        /// arguments to read both.
        /// </summary>
        internal void OnPropertyChanged(string propertyName, object? oldValue = null, object? newValue = null)
        {
            var e = new FormFieldPropertyChangedEventArgs(propertyName, oldValue, newValue);
            PropertyChanged?.Invoke(this, e);
        }

        internal void OnFocusChanged(bool hasFocus)
        {
            FormFieldFocusChanged?.Invoke(this, new FormFieldFocusChangedEvenArgs(this, hasFocus));
        }
        #endregion
    }
}

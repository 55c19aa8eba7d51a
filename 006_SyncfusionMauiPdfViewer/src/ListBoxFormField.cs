/*
 * Wraps a PDF list box field for the viewer. The constructor builds one widget per item, or one
 * from the field's own bounds when it has no items, and copies the option texts and the current
 * selection out of the loaded field. The selection lives in an observable collection, and its
 * changes are reported through OnPropertyChanged with a snapshot of the previous selection. This
 * holds whether the collection is replaced or edited in place. UpdateImportedValue pulls a
 * selection back from the loaded field, Reset restores the default, and Save writes the selection
 * back.
 */
using Microsoft.Maui.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Parsing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Class for maintaining the List Box form fields
    /// </summary>
    public class ListBoxFormField : FormField
    {
        #region Fields
        bool isInEditMode;

        /// <summary>
        /// Live selection; SelectedItems hands out this instance, so callers may edit it directly.
        /// </summary>
        ObservableCollection<string>? selectedItems;

        /// <summary>
        /// Copy of the selection as it stood before the latest change, passed as the old value in
        /// property change events.
        /// </summary>
        ObservableCollection<string>? oldSelectedItems;
        #endregion

        #region Properties

        /// <summary>
        /// Gets a list of Selection objects that represent the available items in the List Box form field.
        /// </summary>
        public List<string> Items { get; }

        /// <summary>
        /// Gets or sets a list of string value of the selected items. In case of multi-select list box, you can select the multiple items.
        /// </summary>
        public ObservableCollection<string>? SelectedItems
        {
            get
            {
                return selectedItems;
            }
            set
            {
                // Comparison is by reference, so assigning a new collection with the same strings
                // still counts as a change; a read-only field ignores the assignment.
                if (selectedItems != value && ReadOnly == false)
                {
                    // The snapshot is taken before the swap so the event carries the previous
                    // contents, not the new collection.
                    oldSelectedItems = new ObservableCollection<string>(selectedItems!);
                    selectedItems = value;
                    // Subscribing to the new collection keeps in-place Add and Remove on it
                    // reported.
                    selectedItems!.CollectionChanged += SelectedItems_CollectionChanged;
                    OnPropertyChanged(nameof(SelectedItems), oldSelectedItems, selectedItems);
                }
            }
        }

        internal bool IsInEditMode { set => isInEditMode = value; }

        /// <summary>
        /// Gets a boolean value indicating whether multiselect option is enabled. <c>True</c>, if multiselect is enabled; otherwise, <c>False</c>. The default value is <c>False</c>.
        /// </summary>
        internal bool IsMultiSelect
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        internal ListBoxFormField(PdfLoadedListBoxField field, int index) : base(field, index)
        {
            selectedItems = new ObservableCollection<string>();
            oldSelectedItems = new ObservableCollection<string>();
            SelectedItems!.CollectionChanged += SelectedItems_CollectionChanged;
            // A field without items gets one widget on page index from the field's bounds;
            // otherwise each item gets its own widget on its own page, with bounds adjusted for
            // page rotation.
            if (field.Items.Count == 0)
            {
                var bounds = new RectF(field.Bounds.X, field.Bounds.Y, field.Bounds.Width, field.Bounds.Height);
                bounds = (RectF)ConversionUtil.AdjustForRotation(field.Page!.Size.Width, field.Page.Size.Height, field.Page.Rotation, bounds);
                var formWidget = new FormWidget(this, bounds, index)
                {
                    BackColor = new Color(field.BackColor.R, field.BackColor.G, field.BackColor.B, field.BackColor.A),
                    BorderColor = new Color(field.BorderColor.R, field.BorderColor.G, field.BorderColor.B, field.BorderColor.A),
                    ForeColor = new Color(field.ForeColor.R, field.ForeColor.G, field.ForeColor.B, field.ForeColor.A),
                    BorderWidth = field.BorderWidth
                };
                FormWidgets.Add(formWidget);
            }
            else
            {
                foreach (PdfLoadedListFieldItem item in field.Items)
                {
                    var bounds = new RectF(item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height);
                    bounds = (RectF)ConversionUtil.AdjustForRotation(item.Page!.Size.Width, item.Page.Size.Height, item.Page.Rotation, bounds);
                    // Colors come from the field, while the border width is taken per item.
                    FormWidget formWidget = new FormWidget(this, bounds, item.PageIndex)
                    {
                        BackColor = new Color(field.BackColor.R, field.BackColor.G, field.BackColor.B, field.BackColor.A),
                        BorderColor = new Color(field.BorderColor.R, field.BorderColor.G, field.BorderColor.B, field.BorderColor.A),
                        ForeColor = new Color(field.ForeColor.R, field.ForeColor.G, field.ForeColor.B, field.ForeColor.A),
                        BorderWidth = item.BorderWidth
                    };
                    FormWidgets.Add(formWidget);
                }
            }
            IsMultiSelect = field.MultiSelect;
            Items = new List<string>();
            for (int i = 0; i < field.Values.Count; i++)
                Items.Add(field.Values[i].Text);
            if (field.SelectedItem.Count > 0)
            {
                // Selected texts are read by position, up to the length of SelectedIndex.
                for (int i = 0; i < field.SelectedIndex.Length; i++)
                    selectedItems!.Add(field.SelectedItem[i].Text);
            }
        }
        #endregion

        #region Event Handler
        private void SelectedItems_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // ObservableCollection.Clear raises a Reset action with neither OldItems nor NewItems,
            // so clearing alone raises no event here; adds and removes do.
            if (ReadOnly == false && (e.OldItems != null || e.NewItems != null))
            {
                OnPropertyChanged(nameof(SelectedItems), oldSelectedItems, SelectedItems);
                // Refreshing the snapshot after each event keeps the next old value one step
                // behind, e.g. starting from {"A"} and adding "B" reports old {"A"}.
                oldSelectedItems = new ObservableCollection<string>(SelectedItems!);
            }
        }
        #endregion

        #region Implementation
        internal override void UpdateImportedValue()
        {
            base.UpdateImportedValue();
            if (LoadedField is PdfLoadedListBoxField listBox)
            {
                // When the imported field has no selection, the current one is kept; each re-added
                // item raises its own change event, the Clear before them none.
                if (listBox.SelectedItem.Count > 0)
                {
                    SelectedItems!.Clear();
                    for (int i = 0; i < listBox.SelectedIndex.Length; i++)
                        SelectedItems!.Add(listBox.SelectedItem[i].Text);
                }
            }
        }
        #endregion

        #region Reset
        /// <summary>
        /// Reset the form field value.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            // A fresh collection always passes the setter's reference check, so the reset raises
            // one change event unless the field is read only.
            var defaultData = new ObservableCollection<string>();
            // The default is the first item, or no selection when Items is empty.
            if (Items.Count > 0)
                defaultData.Add(Items[0]);
            SelectedItems = defaultData;
        }
        #endregion

        #region Save
        internal override void Save()
        {
            base.Save();
            if (LoadedField is PdfLoadedListBoxField listBox)
            {
                // An empty selection writes nothing, so the PDF keeps its stored value and its
                // visibility is not updated.
                if (SelectedItems!.Count > 0 && listBox != null)
                {
                    listBox.SelectedValue = SelectedItems!.ToArray();
                    listBox.Visibility = this.IsVisible ? PdfFormFieldVisibility.Visible : PdfFormFieldVisibility.Hidden;
                }
            }
        }
        #endregion
    }
}

// Stand-in for the Syncfusion.Pdf.Parsing form fields of a loaded document, as far as
// Syncfusion.Maui.PdfViewer's FormField classes read and write them: name, flags, look, bounds,
// page, widget items and each kind's value.
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Primitives;

namespace Syncfusion.Pdf.Parsing
{
    public class PdfLoadedField
    {
        public string Name { get; set; }

        public bool Required { get; set; }

        public bool ReadOnly { get; set; }

        public PdfPageBase Page { get; set; }

        public PdfDictionary Dictionary { get; } = new PdfDictionary();

        /// <summary>
        /// The text stored under key by SetValue, or null when there is none.
        /// </summary>
        public string GetValue(string key)
        {
            return Dictionary[key] as string;
        }

        public void SetValue(string key, string value)
        {
            Dictionary[key] = value;
        }
    }

    public class PdfLoadedStyledField : PdfLoadedField
    {
        public RectangleF Bounds { get; set; }

        public PdfColor BorderColor { get; set; }

        public float BorderWidth { get; set; }

        public PdfColor ForeColor { get; set; }

        public PdfColor BackColor { get; set; }

        public PdfFont Font { get; set; }

        public PdfFormFieldVisibility Visibility { get; set; }
    }

    /// <summary>
    /// One placement (widget) of a field on a page.
    /// </summary>
    public class PdfLoadedFieldItem
    {
        public RectangleF Bounds { get; set; }

        public PdfPageBase Page { get; set; }

        public int PageIndex { get; set; }

        public float BorderWidth { get; set; }
    }

    public class PdfLoadedTextBoxItem : PdfLoadedFieldItem
    {
    }

    public class PdfLoadedButtonItem : PdfLoadedFieldItem
    {
    }

    public class PdfLoadedComboBoxItem : PdfLoadedFieldItem
    {
    }

    public class PdfLoadedListFieldItem : PdfLoadedFieldItem
    {
    }

    public class PdfLoadedCheckBoxItem : PdfLoadedFieldItem
    {
        public bool Checked { get; set; }

        public string ExportValue { get; set; }
    }

    public class PdfLoadedRadioButtonItem : PdfLoadedFieldItem
    {
        public string Value { get; set; }

        public bool Selected { get; set; }

        public PdfColor BackColor { get; set; }

        public PdfColor ForeColor { get; set; }

        public PdfPen BorderPen { get; set; }
    }

    /// <summary>
    /// One entry of a choice field's list.
    /// </summary>
    public class PdfLoadedListItem
    {
        public string Text { get; set; }
    }

    public class PdfLoadedTextBoxField : PdfLoadedStyledField
    {
        public string Text { get; set; }

        public string DefaultValue { get; set; }

        public PdfTextAlignment TextAlignment { get; set; }

        public bool Multiline { get; set; }

        public bool Password { get; set; }

        public int MaxLength { get; set; }

        public bool Scrollable { get; set; }

        public List<PdfLoadedTextBoxItem> Items { get; } = new List<PdfLoadedTextBoxItem>();
    }

    public class PdfLoadedButtonField : PdfLoadedStyledField
    {
        public string Text { get; set; }

        public PdfBrush BackBrush { get; set; }

        public PdfAction MouseUp { get; set; }

        public PdfAction MouseDown { get; set; }

        public List<PdfLoadedButtonItem> Items { get; } = new List<PdfLoadedButtonItem>();
    }

    public class PdfLoadedCheckBoxField : PdfLoadedStyledField
    {
        public bool Checked { get; set; }

        public CheckBoxStyle Style { get; set; }

        public List<PdfLoadedCheckBoxItem> Items { get; } = new List<PdfLoadedCheckBoxItem>();
    }

    /// <summary>
    /// A field whose value is picked from Values.
    /// </summary>
    public class PdfLoadedChoiceField : PdfLoadedStyledField
    {
        public List<PdfLoadedListItem> Values { get; } = new List<PdfLoadedListItem>();
    }

    public class PdfLoadedComboBoxField : PdfLoadedChoiceField
    {
        /// <summary>
        /// -1 when nothing is selected.
        /// </summary>
        public int SelectedIndex { get; set; } = -1;

        /// <summary>
        /// Selects the entry of Values with this text; a text not in Values selects nothing.
        /// </summary>
        public string SelectedValue
        {
            set => SelectedIndex = Values.FindIndex(item => item.Text == value);
        }

        public List<PdfLoadedComboBoxItem> Items { get; } = new List<PdfLoadedComboBoxItem>();
    }

    public class PdfLoadedListBoxField : PdfLoadedChoiceField
    {
        public bool MultiSelect { get; set; }

        public int[] SelectedIndex { get; set; } = new int[0];

        /// <summary>
        /// Selects the entries of Values with these texts, in Values' order; texts not in Values
        /// are skipped.
        /// </summary>
        public string[] SelectedValue
        {
            set
            {
                List<int> indexes = new List<int>();
                for (int i = 0; i < Values.Count; i++)
                {
                    if (System.Array.IndexOf(value, Values[i].Text) >= 0)
                    {
                        indexes.Add(i);
                    }
                }
                SelectedIndex = indexes.ToArray();
            }
        }

        /// <summary>
        /// The entries of Values at SelectedIndex.
        /// </summary>
        public List<PdfLoadedListItem> SelectedItem
        {
            get
            {
                List<PdfLoadedListItem> selected = new List<PdfLoadedListItem>();
                foreach (int index in SelectedIndex)
                {
                    selected.Add(Values[index]);
                }
                return selected;
            }
        }

        public List<PdfLoadedListFieldItem> Items { get; } = new List<PdfLoadedListFieldItem>();
    }

    public class PdfLoadedRadioButtonListField : PdfLoadedStyledField
    {
        public List<PdfLoadedRadioButtonItem> Items { get; } = new List<PdfLoadedRadioButtonItem>();

        /// <summary>
        /// The index of the selected item, -1 when none is; setting it selects that item alone.
        /// </summary>
        public int SelectedIndex
        {
            get => Items.FindIndex(item => item.Selected);
            set
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    Items[i].Selected = i == value;
                }
            }
        }
    }
}

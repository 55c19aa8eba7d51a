/*
 * Tests TextFormField over a loaded PDF text box field. LoadedField builds a field with text
 * "old", default "default" and the given read-only flag, and each test wraps it at index 0. The
 * tests check that Save writes edits back to the loaded field, that Reset restores the default,
 * that a read-only field ignores Text assignments, and that UpdateImportedValue picks up a changed
 * loaded value even on a read-only field.
 */
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;

namespace SyreRa.Tests.Syncfusion;

public class TextFormFieldTests
{
    private static PdfLoadedTextBoxField LoadedField(bool readOnly) => new PdfLoadedTextBoxField
    {
        Name = "Email",
        ReadOnly = readOnly,
        Text = "old",
        DefaultValue = "default",
        Font = new PdfFont { Size = 12 },
        Page = new PdfPageBase { Size = new global::Syncfusion.Drawing.SizeF { Width = 600, Height = 800 } }
    };

    [Fact]
    public void AnEditIsSavedToTheDocumentAndResetGoesBackToItsDefault()
    {
        PdfLoadedTextBoxField loaded = LoadedField(readOnly: false);
        TextFormField field = new TextFormField(loaded, 0);

        field.Text = "new";
        field.Save();
        Assert.Equal("new", loaded.Text);

        field.Reset();
        Assert.Equal("default", field.Text);
    }

    [Fact]
    public void AReadOnlyFieldKeepsItsText()
    {
        TextFormField field = new TextFormField(LoadedField(readOnly: true), 0);

        field.Text = "new";

        // The assignment is ignored, so Text still reads the loaded field's "old".
        Assert.Equal("old", field.Text);
    }

    [Fact]
    public void AnImportedValueReachesAReadOnlyFieldAndIsSaved()
    {
        PdfLoadedTextBoxField loaded = LoadedField(readOnly: true);
        TextFormField field = new TextFormField(loaded, 0);

        loaded.Text = "imported";
        // Pulls the loaded field's new text into the wrapper, and Save then writes it back.
        field.UpdateImportedValue();
        field.Save();

        Assert.Equal("imported", field.Text);
        Assert.Equal("imported", loaded.Text);
    }
}

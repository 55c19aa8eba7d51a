namespace SyreRa.UI.ContentViews;

/// <summary>
/// A photo's tile in a label's gallery on the photo labels page.
/// </summary>
public partial class EmptyContentView : VerticalStackLayout
{
    public EmptyContentView()
    {
        InitializeComponent();
    }
}

namespace SyreRa.UI.ContentViews;

/// <summary>
/// A label's tile on the photo labels page.
/// </summary>
public partial class PhotoGalleryRowContentView : VerticalStackLayout
{
    public PhotoGalleryRowContentView()
    {
        InitializeComponent();
    }
}

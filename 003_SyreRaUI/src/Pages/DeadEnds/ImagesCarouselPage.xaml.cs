using SyreRa.UI.Behaviors;
using SyreRa.UI.Entities.DisplayModels.Communications;
using System.Runtime.CompilerServices;

namespace SyreRa.UI.Pages.DeadEnds;

public partial class ImagesCarouselPage : ContentPage, IFullScreenPage
{
    /// <summary>
    /// Binding context, templates and carousel wiring are all declared in the XAML.
    /// </summary>
    public ImagesCarouselPage()
    {
        // Must run first; it creates PositionSpan, CarouselView and IndicatorView fields.
        InitializeComponent();
    }

    /// <summary>
    /// Behind the black full-screen carousel.
    /// </summary>
    public Color DecorBackgroundColor => Colors.Black;

    /// <summary>
    /// The counter shows the current image's number, counted from one.
    /// </summary>
    private void CarouselViewOnPositionChanged(object sender, PositionChangedEventArgs e)
    {
        PositionSpan.Text = (e.CurrentPosition + 1).ToString();
    }
}

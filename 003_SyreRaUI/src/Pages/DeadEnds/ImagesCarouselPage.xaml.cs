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
}

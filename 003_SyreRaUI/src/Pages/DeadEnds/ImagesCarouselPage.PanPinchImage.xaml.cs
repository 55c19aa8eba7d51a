using Microsoft.Maui.Controls;

namespace SyreRa.UI.Pages.DeadEnds
{
    public partial class ImagesCarouselPage : ContentPage, IFullScreenPage
    {
    }
}

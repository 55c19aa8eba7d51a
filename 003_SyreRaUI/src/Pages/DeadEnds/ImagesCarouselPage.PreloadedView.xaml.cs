/*
 * Creates this page, marked IFullScreenPage, by loading the controls its XAML markup declares.
 */
using Microsoft.Maui.Controls;

namespace SyreRa.UI.Pages.DeadEnds
{
    public partial class ImagesCarouselPage : ContentPage, IFullScreenPage
    {
        public ImagesCarouselPage()
        {
            InitializeComponent();
        }
    }
}

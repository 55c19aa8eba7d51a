/*
 * Builds the view for each image item in the carousel: an image bound to the item's DataArray
 * through a converter found by key, wrapped in a PanPinchContainer inside a filling grid.
 * FindResource looks the converter up in the entries of parentValues first, then in the
 * application's resources.
 */
namespace SyreRa.UI.Pages.DeadEnds {
    public partial class ImagesCarouselPage : global::Microsoft.Maui.Controls.ContentPage, global::SyreRa.UI.Pages.IFullScreenPage {
        private sealed partial class ImageItemTemplate {
            internal object LoadDataTemplate() {
                FFImageLoading.Maui.CachedImage __Image = new FFImageLoading.Maui.CachedImage();
                __Image.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
                __Image.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
                // If FindResource finds nothing, or finds something that is not an
                // IValueConverter, the as cast gives null and the binding passes DataArray through
                // unconverted.
                __Image.SetBinding(FFImageLoading.Maui.CachedImage.SourceProperty,
                    new global::Microsoft.Maui.Controls.Binding("DataArray",
                        converter: FindResource("BytesToImageSource") as global::Microsoft.Maui.Controls.IValueConverter));
                __Image.SetValue(FFImageLoading.Maui.CachedImage.CacheTypeProperty, FFImageLoading.Cache.CacheType.None);

                global::SyreRa.Components.Image.PanPinchContainer __Panpinchcontainer = new global::SyreRa.Components.Image.PanPinchContainer();
                // The grid holds only the container, and the image sits inside it as its Content.
                __Panpinchcontainer.SetValue(global::Microsoft.Maui.Controls.ContentView.ContentProperty, __Image);

                global::Microsoft.Maui.Controls.Grid __Grid = new global::Microsoft.Maui.Controls.Grid();
                __Grid.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
                __Grid.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
                __Grid.Children.Add(__Panpinchcontainer);
                return __Grid;
            }

            object FindResource(string key) {
                // The first match wins, so an earlier parent's key shadows the same key further
                // on; entries that are not VisualElements are skipped.
                foreach (object parent in parentValues) {
                    if (parent is global::Microsoft.Maui.Controls.VisualElement element
                        && element.Resources.TryGetValue(key, out object value))
                        return value;
                }
                // Checks Application.Current for null before using it as the fallback.
                if (global::Microsoft.Maui.Controls.Application.Current != null
                    && global::Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;
                // No level defines the key.
                return null;
            }
        }
    }
}

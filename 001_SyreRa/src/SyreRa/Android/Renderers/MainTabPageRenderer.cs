using Android.Content;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;

namespace SyreRa.Android.Renderers
{
    /// <summary>
    /// The main tabs (MainTabPage), drawn by the stock tabbed page renderer with its bottom bar.
    /// </summary>
    public class MainTabPageRenderer : TabbedPageRenderer
    {
        public MainTabPageRenderer(Context context) : base(context)
        {
        }
    }
}

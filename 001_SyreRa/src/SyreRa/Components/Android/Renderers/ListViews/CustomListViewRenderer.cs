using Android.Content;
using Microsoft.Maui.Controls.Handlers.Compatibility;

namespace SyreRa.Components.Android.Renderers.ListViews;

/// <summary>
/// CustomListView (a ListView that retains its elements), drawn by the stock list renderer.
/// </summary>
public class CustomListViewRenderer : ListViewRenderer
{
    public CustomListViewRenderer(Context context) : base(context)
    {
    }
}

using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The column of resource names beside the timeline views, or in the phone's resource drawer;
    /// a tap on a name selects that resource.
    /// </summary>
    internal class ResourceHeaderControl : ContentView
    {
        private readonly IResourceViewInfo resourceViewInfo;
        private readonly VerticalStackLayout list = new VerticalStackLayout();

        internal ResourceHeaderControl(IResourceViewInfo resourceViewInfo)
        {
            this.resourceViewInfo = resourceViewInfo;
            Content = new ScrollView() { Content = list };
            InvalidateDrawView();
        }

        /// <summary>
        /// Lists the resources again in the resource view's text style.
        /// </summary>
        internal void InvalidateDrawView()
        {
            list.Clear();
            var textStyle = resourceViewInfo.ResourceView.TextStyle;
            foreach (var resource in resourceViewInfo.SchedulerResources ?? Enumerable.Empty<SchedulerResource>())
            {
                var name = new Label()
                {
                    Text = resource.Name,
                    TextColor = textStyle.TextColor,
                    FontSize = textStyle.FontSize,
                    Background = resource.Id != null && resource.Id.Equals(resourceViewInfo.ResourceView.SelectedResourceId) ? resourceViewInfo.ResourceView.DrawerResourceSelectionColor : resource.Background,
                    HeightRequest = ResourceViewHelper.GetResourceHeaderHeight(resourceViewInfo.ResourceView.ResourceHeaderHeight),
                    VerticalTextAlignment = TextAlignment.Center,
                };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => resourceViewInfo.ResourceView.SelectedResourceId = resource.Id;
                name.GestureRecognizers.Add(tap);
                list.Add(name);
            }
        }

        /// <summary>
        /// Lists the resources again and measures the column anew.
        /// </summary>
        internal void InvalidateLayoutMeasure(bool isSizeChanged = true)
        {
            InvalidateDrawView();
            InvalidateMeasure();
        }

        /// <summary>
        /// Gives the column the drawer's background.
        /// </summary>
        internal void UpdateDrawerBackground()
        {
            list.Background = resourceViewInfo.ResourceView.DrawerBackground;
        }

        /// <summary>
        /// Shows the selected resource in the drawer's selection colour.
        /// </summary>
        internal void UpdateDrawerResourceSelectionColor()
        {
            InvalidateDrawView();
        }

        /// <summary>
        /// Drops the names and their tap handlers.
        /// </summary>
        internal void RemoveHandler()
        {
            list.Clear();
        }
    }

    /// <summary>
    /// The bar above a phone's horizontal resource view that names the selected resource.
    /// </summary>
    internal class NavigationHeader : ContentView
    {
        private readonly IResourceViewInfo resourceViewInfo;
        private readonly Label title = new Label() { VerticalTextAlignment = TextAlignment.Center, Padding = new Thickness(10, 0) };

        internal NavigationHeader(IResourceViewInfo resourceViewInfo)
        {
            this.resourceViewInfo = resourceViewInfo;
            Content = title;
            InvalidateDrawable();
        }

        /// <summary>
        /// Shows the selected resource's name in the resource view's text style.
        /// </summary>
        internal void InvalidateDrawable()
        {
            var resourceView = resourceViewInfo.ResourceView;
            var selected = resourceViewInfo.SchedulerResources?.FirstOrDefault(resource => resource.Id != null && resource.Id.Equals(resourceView.SelectedResourceId));
            title.Text = selected?.Name ?? string.Empty;
            title.TextColor = resourceView.TextStyle.TextColor;
            title.FontSize = resourceView.TextStyle.FontSize;
        }
    }
}

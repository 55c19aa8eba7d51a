/*
 * Builds the item template for the selection option list and finds the styles it uses. Each row is
 * a two-line display bound to the item's PrimaryText, SecondaryText, RightImageSource and
 * ChevronText. A tap runs the page view model's navigation command with the item itself as the
 * parameter. The row sits in a Grid inside an SfEffectsView. Styles are looked up in the page
 * resources first and then in the application resources.
 */
using SyreRa.Components.RowDisplays;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core;

namespace SyreRa.UI.Pages.MainTabs.Projects.Selections
{
    public partial class SpecAndSelectionDetailsPage : BaseAppPage<ISpecAndSelectionDetailsPageViewModel>
    {
        private DataTemplate CreateSelectionOptionTemplate()
        {
            // The factory runs once for each realized item, so every row gets its own view tree,
            // and unsourced bindings resolve against that item.
            return new DataTemplate(() =>
            {
                var rowDisplay = new DefaultTwoRowDisplay();
                rowDisplay.SetBinding(DefaultTwoRowDisplay.PrimaryTextProperty, new Binding("PrimaryText"));
                rowDisplay.SetBinding(DefaultTwoRowDisplay.SecondaryTextProperty, new Binding("SecondaryText"));
                rowDisplay.SetValue(DefaultTwoRowDisplay.ShowImageGridProperty, false);
                rowDisplay.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                rowDisplay.SetValue(DefaultTwoRowDisplay.ChevronVerticalOptionsProperty, LayoutOptions.Center);
                rowDisplay.LabelsGridColumnSpan = 2;
                rowDisplay.SecondaryTextMaxLines = 2;
                rowDisplay.MainGridMargin = new Thickness(16, 0, 10, 0);
                rowDisplay.SetBinding(DefaultTwoRowDisplay.RightImageSourceProperty, new Binding("RightImageSource"));
                rowDisplay.RightImageWidth = 24;
                rowDisplay.RightImageHeight = 24;
                // If a style key is found in neither dictionary, FindResource returns null and the
                // style property is set to null.
                rowDisplay.SetValue(DefaultTwoRowDisplay.PrimaryTextStyleProperty, FindResource("BoldTextStyle"));
                rowDisplay.SetValue(DefaultTwoRowDisplay.SecondaryTextStyleProperty, FindResource("SecondaryLightTextStyle"));
                rowDisplay.SetValue(DefaultTwoRowDisplay.DecorationTextStyleProperty, FindResource("DefaultTextStyle"));
                rowDisplay.SetBinding(DefaultTwoRowDisplay.DecorationTextProperty, new Binding("ChevronText"));
                // The command lives on the page view model, not on the item, so the binding walks
                // up to the nearest ancestor whose BindingContext is an
                // ISpecAndSelectionDetailsPageViewModel.
                rowDisplay.SetBinding(DefaultTwoRowDisplay.CommandProperty, new Binding(
                    "NavigateToSelectionOptionDetailsPage",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ISpecAndSelectionDetailsPageViewModel))));
                rowDisplay.SetBinding(DefaultTwoRowDisplay.CommandParameterProperty, new Binding("."));

                var grid = new Grid();
                grid.Children.Add(rowDisplay);

                var effectsView = new SfEffectsView();
                effectsView.SetValue(SfContentView.ContentProperty, grid);
                return effectsView;
            });
        }

        private object FindResource(string key)
        {
            // The page dictionary is checked first, so a key defined both here and in the
            // application resolves to the page's value.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}

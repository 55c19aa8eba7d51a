/*
 * Supplies the spec-and-selection details page with a code-built row template for its original
 * budget line list. Each row shows an item's Description beside its FormattedTotalCostLineAmount,
 * both styled with "LightTextStyle", which is looked up in the page's resources and then the
 * application's.
 */
using SyreRa.Components.RowDisplays;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects.Selections;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SpecAndSelectionDetailsPage : BaseAppPage<ISpecAndSelectionDetailsPageViewModel>
{
    public SpecAndSelectionDetailsPage()
    {
        // Must run before the template is assigned, because it creates OriginalBudgetLineItemList
        // from the XAML.
        InitializeComponent();
        // The budget lines take their row template from the builder below.
        OriginalBudgetLineItemList.ItemTemplate = CreateCostLineRowTemplate();
    }

    private DataTemplate CreateCostLineRowTemplate()
    {
        // The factory runs each time the list builds a row, so every item gets its own grid and
        // display.
        return new DataTemplate(() =>
        {
            var grid = new Grid();

            var row = new DefaultOneRowDisplay
            {
                MinimumHeightRequest = 45d,
                VerticalOptions = LayoutOptions.Center,
                MainGridPadding = new Thickness(16d, 0d, 10d, 0d)
            };
            // Fixes the amount column at 200 units wide, so amounts line up from row to row.
            row.SetValue(DefaultOneRowDisplay.DecorationTextColumnWidthProperty, new GridLength(200d));

            row.SetBinding(DefaultOneRowDisplay.PrimaryTextProperty, "Description");
            row.SetBinding(DefaultOneRowDisplay.DecorationTextProperty, "FormattedTotalCostLineAmount");

            row.SetValue(DefaultOneRowDisplay.PrimaryTextStyleProperty, FindStaticResource("LightTextStyle"));
            row.SetValue(DefaultOneRowDisplay.DecorationTextStyleProperty, FindStaticResource("LightTextStyle"));

            grid.Children.Add(row);
            return grid;
        });
    }

    private object FindStaticResource(string key)
    {
        // Page resources win over application resources, and null is returned when neither holds
        // the key.
        if (Resources != null && Resources.TryGetValue(key, out var pageValue))
        {
            return pageValue;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
        {
            return appValue;
        }

        return null;
    }
}

/*
 * Builds each change-order list row in code as a two-line display inside a ViewCell. The row's
 * text, formatted total, status-based text style and tap command all come from bindings to the
 * row's item, except the command, which is read from the page's view model. Colours and converters
 * are looked up in the page's resources first, then the application's.
 */
using SyreRa.Components.RowDisplays;
using SyreRa.Components.Search;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using FFImageLoading.Maui;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
using SkiaSharp.Extended.UI.Controls;
using Microsoft.Maui.Controls.Maps;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ChangeOrderListPage : BaseAppPage<IChangeOrderListPageViewModel>
{
	

    public object LoadDataTemplate()
    {
        var changeOrderRow = new DefaultTwoRowDisplay
        {
            BackgroundColor = (Color)FindStaticResource("PrimaryWhite"),
            Margin = new Thickness(3, 0),
            ChevronVerticalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            LabelVerticalOptions = LayoutOptions.Center,
            ShowImageGrid = false
        };

        changeOrderRow.SetBinding(DefaultTwoRowDisplay.PrimaryTextProperty, new Binding("FirstLabelText"));
        changeOrderRow.SetBinding(DefaultTwoRowDisplay.SecondaryTextProperty, new Binding("SecondLabelText"));

        // TotalAmount goes through the currency converter, with currencySymbolLabel passed as the
        // converter parameter.
        changeOrderRow.SetBinding(DefaultTwoRowDisplay.DecorationTextProperty,
                                  new Binding("TotalAmount",
                                              converter: (IValueConverter)FindStaticResource("CurrencyConverter"),
                                              converterParameter: currencySymbolLabel));

        changeOrderRow.SetBinding(DefaultTwoRowDisplay.SecondaryTextStyleProperty,
                                  new Binding("ChangeOrderStatus",
                                              converter: (IValueConverter)FindStaticResource("ChangeOrderStatusToRowDetailStyleConverter")));

        changeOrderRow.SetBinding(Element.AutomationIdProperty, new Binding("FirstLabelText"));
        // Setting the source to ChangeOrderListContentPage makes the path resolve on that page's
        // Model rather than on the row's item.
        changeOrderRow.SetBinding(DefaultTwoRowDisplay.CommandProperty,
                                  new Binding($"Model.{nameof(IChangeOrderListPageViewModel.NavigateToChangeOrderDetails)}", source: ChangeOrderListContentPage));
        // The path "." passes the row's own bound item to the command.
        changeOrderRow.SetBinding(DefaultTwoRowDisplay.CommandParameterProperty, new Binding("."));

        return new ViewCell { View = changeOrderRow };
    }

    /// <summary>
    /// Page resources take precedence over application resources for the same key. The method
    /// returns null when neither holds the key.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var pageValue))
            return pageValue;

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            return appValue;

        return null;
    }
}

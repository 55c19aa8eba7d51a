/*
 * Builds the purchase-order list page. The constructor loads the XAML and binds the injected view
 * model, and OnAppearing starts a refresh when the view model has no purchase orders.
 * CreatePurchaseOrderItemTemplate makes the row template for each item, and FindStaticResource
 * supplies its colors and converters. Errors during construction or appearing are logged, when a
 * logger is registered, and are not rethrown.
 */
using SyreRa.Components.RowDisplays;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;

public partial class PurchaseOrdersPage : BaseAppPage<IPurchaseOrdersPageViewModel>
{
	public PurchaseOrdersPage(IPurchaseOrdersPageViewModel viewModel)
	{
		try
		{
			InitializeComponent();
			BindingContext = viewModel;
		}
		catch (Exception ex)
		{
			// The logger is resolved only when a failure happens; GetService returns null if none
			// is registered, hence the null-conditional call.
			var logger = IPlatformApplication.Current.Services.GetService<ILogger<PurchaseOrdersPage>>();
			logger?.LogError(ex, "{ErrorDescriptor} - unable to initialize component or set binding context: {Message}", nameof(PurchaseOrdersPage), ex.Message);
		}
	}

	protected override void OnAppearing()
	{
		try
		{
			base.OnAppearing();
			// Only an empty list triggers a refresh; with a null ViewModel the comparison is null
			// == 0, which is false, so nothing happens.
			if (ViewModel?.PurchaseOrders.Count == 0)
				((RefreshView)PurchaseOrderRefreshView).IsRefreshing = true;
		}
		catch (Exception ex)
		{
			var logger = IPlatformApplication.Current.Services.GetService<ILogger<PurchaseOrdersPage>>();
			logger?.LogError(ex, "{ErrorDescriptor} - unable to handle purchase order page appearing: {Message}", nameof(PurchaseOrdersPage), ex.Message);
		}
	}

	private DataTemplate CreatePurchaseOrderItemTemplate()
	{
		return new DataTemplate(() =>
		{
			var row = new DefaultThreeRowDisplay
			{
				MainGridMargin = new Thickness(7, 0)
			};

			row.SetValue(VisualElement.BackgroundColorProperty, FindStaticResource("PrimaryWhite"));
			row.SetBinding(DefaultThreeRowDisplay.FirstLabelTextProperty, new Binding("FirstLabelText"));
			row.SetBinding(DefaultThreeRowDisplay.SecondLabelTextProperty, new Binding("SecondLabelText"));
			row.SetBinding(DefaultThreeRowDisplay.ThirdLabelTextProperty, new Binding("ThirdLabelText"));
			row.SetValue(DefaultThreeRowDisplay.HasPrimaryImageProperty, false);
			row.SetBinding(Element.AutomationIdProperty, new Binding("ItemId"));
			row.SetValue(DefaultThreeRowDisplay.ShowChevronProperty, true);
			// Each item's PurchaseOrderStatusType goes through the converter to pick the third
			// label's style.
			row.SetBinding(DefaultThreeRowDisplay.ThirdLabelTextStyleProperty, new Binding("PurchaseOrderStatusType")
			{
				Converter = (IValueConverter)FindStaticResource("PurchaseOrderStatusTypeToStyleConvertor")
			});
			row.SetBinding(DefaultThreeRowDisplay.ChevronTextProperty, new Binding("PurchaseOrderTotal")
			{
				Converter = (IValueConverter)FindStaticResource("CurrencyConverter"),
				ConverterParameter = FindByName("CurrencyLabel")
			});
			row.SetValue(DefaultThreeRowDisplay.ChevronVerticalOptionsProperty, LayoutOptions.Center);
			// Source is the page element, so the command is read from the page's Model rather than
			// from the row's item; the "." binding on the next line passes the item itself as the
			// parameter.
			row.SetBinding(DefaultThreeRowDisplay.CommandProperty, new Binding("Model.NavigateToPurchaseOrderDetails")
			{
				Source = FindByName("PurchaseOrdersContentPage")
			});
			row.SetBinding(DefaultThreeRowDisplay.CommandParameterProperty, new Binding("."));

			// The row is 97 units high on phones and 105 on tablets.
			return new ViewCell
			{
				Height = new OnIdiom<double> { Phone = 97, Tablet = 105 },
				View = row
			};
		});
	}

	private object FindStaticResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;
		// Page resources take precedence over application resources; a key found in neither yields
		// null.
		return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
	}
}

/*
 * Binds the page's grid, tracker, extra items and invoice list to the view model, wires the add
 * and remove buttons to edit its invoice collection, and keeps an invoice count label current.
 */
using System;
using SyreRa.UI.Entities.Base.Extensions;
using Microsoft.Maui.Controls.Xaml;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Pages.Base.Templates;

namespace SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PurchaseOrderDetailsPage : BaseAppPage<IPurchaseOrderDetailsPageViewModel>
{
	/// <summary>
	/// Busy state comes straight from the view model.
	/// </summary>
	public override bool IsBusy => ViewModel.IsBusy;

	public PurchaseOrderDetailsPage(IPurchaseOrderDetailsPageViewModel viewModel) : base(viewModel)
	{
		InitializeComponent();

		_gridLines.DataContext = ViewModel.LineItems;
		_viewTracker.DataContext = ViewModel.LineItems.TrackerViewModel;
		_extraItems.DataContext = ViewModel.ExtraItems;
		_invoices.ItemsSource = ViewModel.InvoiceHandler.Invoices;

		_invoices.AddButton = _newInterimInvoiceButton;
		// The button's command parameter is this delegate, which adds an invoice to the view
		// model's invoice collection.
		_newInterimInvoiceButton.CommandParameter = new Action<IInvoiceViewModel>(
			@interface => ViewModel.InvoiceHandler.Invoices.AddItem(@interface));

		_invoices.RemoveButton = _removeInterimInvoiceButton;
		_removeInterimInvoiceButton.CommandParameter = new Action<IInvoiceViewModel>(
			@interface => ViewModel.InvoiceHandler.Invoices.RemoveItem(@interface));

		// Set once here because the handler below only runs when the collection changes.
		_invoiceCount.Text = $"{ Strings.Models.Invoices }: {ViewModel.InvoiceHandler.Invoices.Count}";

		ViewModel.InvoiceHandler.Invoices.CollectionChanged += (@object, e) =>
			_invoiceCount.Text = $"{Strings.Models.Invoices}: {ViewModel.InvoiceHandler.Invoices.Count}";
	}
}

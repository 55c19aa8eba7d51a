/*
 * Builds the cost-line editor once the view model posts "PickerItemsReady" through
 * MessagingCenter; the page listens only while it is visible. When the message arrives, the
 * handler runs on the main thread. It fills the unit-type and cost-type pickers from
 * Model.CostLineDisplayModel. If extended cost is visible, it also builds one block of editor rows
 * for each markup, margin or tax entry. Every row binds to its own display model, so edits go
 * straight back to the view model without page code.
 */
using System.Collections.ObjectModel;

using SyreRa.Components.DataEntry;
using SyreRa.Components.DisplayModels;
using SyreRa.Components.Enums;
using SyreRa.Components.RowDisplays;

using MainTabInterfaces = SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using UIDisplayModels = SyreRa.UI.Entities.DisplayModels.Projects.Financials;
using UIPageModels = SyreRa.UI.Entities.PageModels.MainTabs.Projects.Selections;

using FinancialsEnums = SyreRa.Core.Entities.Enums.MainTabs.Projects.Financials;

namespace SyreRa.UI.Pages.MainTabs.Projects.Selections;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AddEditSpecAndSelectionCostLinePage : BaseAppPage<MainTabInterfaces.IAddEditSpecAndSelectionCostLinePageViewModel>
{
	public AddEditSpecAndSelectionCostLinePage()
	{
		InitializeComponent();
	}

	protected override void OnAppearing()
	{
		// The handler ignores the message argument and reads only from Model, so
		// CostLineDisplayModel must already be populated when the message is sent.
		MessagingCenter.Instance.Subscribe<UIPageModels.AddEditSpecAndSelectionCostLinePageViewModel>(this, "PickerItemsReady", _ =>
		{
			// The work is posted to the main thread because the handler sets picker properties and
			// replaces children of a page layout.
			MainThread.BeginInvokeOnMainThread(async () =>
			{
				// These casts throw an InvalidCastException unless AvailableUnitTypes and
				// AvailableCostTypes are ObservableCollection instances at runtime.
				unitTypePicker.PickerSource = (ObservableCollection<SelectableItemDisplayModel>)Model.CostLineDisplayModel.AvailableUnitTypes;
				unitTypePicker.SelectedItem = Model.CostLineDisplayModel.SelectedUnitType;
				costTypePicker.PickerSource = (ObservableCollection<SelectableItemDisplayModel>)Model.CostLineDisplayModel.AvailableCostTypes;
				costTypePicker.SelectedItem = Model.CostLineDisplayModel.SelectedCostType;

				// When extended cost is hidden, the method returns here and the markup editor
				// stack is left exactly as it was.
				if (!Model.CostLineDisplayModel.IsExtendedCostVisible)
					return;

				await ConstructEstimateUserColumnsListAsync();
			});
		});

		base.OnAppearing();
	}

	protected override void OnDisappearing()
	{
		// Removes the subscription made in OnAppearing, so the page stops reacting to the message
		// while it is hidden.
		MessagingCenter.Instance.Unsubscribe<UIPageModels.AddEditSpecAndSelectionCostLinePageViewModel>(this, "PickerItemsReady");

		base.OnDisappearing();
	}

	private async Task ConstructEstimateUserColumnsListAsync()
	{
		// Rows are collected in a new layout and attached in one step at the end of the method.
		StackLayout stackLayout = new StackLayout();

		await Task.Run(() =>
		{
			foreach (var estimateUserColumn in Model.CostLineDisplayModel.MarkupMarginAndTaxDisplayList)
			{
				var auditoryHeaderItem = new DefaultOneRowHeaderDisplay
				{
					HeaderText = estimateUserColumn.ChargeName.ToUpperInvariant()
				};

				var calculationTypePicker = new PickerFieldCell
				{
					PickerAutomationId = "calculationTypeSelector",
					Padding = new Thickness(2, 0),
					PromptLabelAutomationId = "calculationTypeDisplay",
					PromptLabelText = "Type",
					PickerSource = (ObservableCollection<SelectableItemDisplayModel>)estimateUserColumn.AvailableCalculationTypes,
					PickerItemDisplayPropertyName = nameof(SelectableItemDisplayModel.Description)
				};

				calculationTypePicker.SetBinding(PickerFieldCell.SelectedItemProperty, new Binding
				{
					Path = nameof(UIDisplayModels.MarkupMarginAndTaxEditorDisplayModel.SelectedType),
					Source = estimateUserColumn
				});

				// Besides the binding, the picker's selection is also set directly from the
				// entry's current SelectedType.
				calculationTypePicker.SelectedItem = estimateUserColumn.SelectedType;

				var markupMarginNumericEntry = new NumericEntryFieldCell
				{
					PromptLabelText = "Value",
					MaxValue = estimateUserColumn.MarkupMarginCalculationType != FinancialsEnums.MarkupMarginType.Margin ? 999.999m : 99,
					RoundPlacesTo = 3,
					DecimalFormat = "0.###",
					IsDecimalNumber = true,
					AllowsNegativeNumbers = false,
					Padding = new Thickness(2, 0),
					TextEntryAutomationId = "percentageValueEntry",
					PromptLabelAutomationId = "percentageValueLabelDisplay",
				};

				markupMarginNumericEntry.SetBinding(NumericEntryFieldCell.TextEntryTextProperty, new Binding
				{
					Path = nameof(UIDisplayModels.MarkupMarginAndTaxEditorDisplayModel.PercentageRate),
					Source = estimateUserColumn
				});

				// Both value entries bind visibility to IsFixedAmountSelected. This entry goes
				// through an inverting converter, so it shows when a fixed amount is not selected
				// and the fixed-amount entry shows when it is.
				markupMarginNumericEntry.SetBinding(VisualElement.IsVisibleProperty, new Binding
				{
					Path = nameof(UIDisplayModels.MarkupMarginAndTaxEditorDisplayModel.IsFixedAmountSelected),
					Source = estimateUserColumn,
					Converter = Application.Current?.Resources["NullableBoolToInvertBool"] as IValueConverter
				});

				// Unlike the percentage entry, this one accepts negative values from -9999999.99
				// to 9999999.99 and rounds to two places.
				var fixedAmountNumericEntry = new NumericEntryFieldCell
				{
					TextEntryAutomationId = "fixedAmountValueEntry",
					PromptLabelAutomationId = "fixedAmountValueLabelDisplay",
					Keyboard = Keyboard.Text,
					PromptLabelText = "Value",
					MaxValue = 9999999.99m,
					MinValue = -9999999.99m,
					Padding = new Thickness(2, 0),
					RoundPlacesTo = 2,
					IsDecimalNumber = true,
					AllowsNegativeNumbers = true
				};

				fixedAmountNumericEntry.SetBinding(NumericEntryFieldCell.TextEntryTextProperty, new Binding
				{
					Path = nameof(UIDisplayModels.MarkupMarginAndTaxEditorDisplayModel.FixedAmount),
					Source = estimateUserColumn,
				});

				fixedAmountNumericEntry.SetBinding(VisualElement.IsVisibleProperty, new Binding
				{
					Path = nameof(UIDisplayModels.MarkupMarginAndTaxEditorDisplayModel.IsFixedAmountSelected),
					Source = estimateUserColumn
				});

				var estimateUserColumnWithAmountDisplay = new DefaultOneRowDisplay
				{
					AutomationId = "estimateUserColumnAmountDisplay",
					PrimaryText = "Amount",
					RowBalance = RowDisplayTextBalance.BalancedPrimaryAuto,
					MainGridPadding = new Thickness(14, 0),
					DecorationTextStyle = Application.Current?.Resources["FieldLabelStyle2"] as Style
				};

				// The row's decoration text shows the entry's total amount, formatted by
				// CurrencyConverter with currencySymbol as the parameter.
				estimateUserColumnWithAmountDisplay.SetBinding(DefaultOneRowDisplay.DecorationTextProperty, new Binding
				{
					Path = nameof(UIDisplayModels.MarkupMarginAndTaxEditorDisplayModel.TotalEstimateUserColumnAmount),
					Source = estimateUserColumn,
					Converter = Application.Current?.Resources["CurrencyConverter"] as IValueConverter,
					ConverterParameter = currencySymbol
				});

				// Each entry adds five children in a fixed order: header, type picker, percentage
				// value, fixed amount, then total.
				stackLayout.Children.Add(auditoryHeaderItem);
				stackLayout.Children.Add(calculationTypePicker);
				stackLayout.Children.Add(markupMarginNumericEntry);
				stackLayout.Children.Add(fixedAmountNumericEntry);
				stackLayout.Children.Add(estimateUserColumnWithAmountDisplay);
			}
		});

		// Clearing first means each new message replaces the previous rows instead of appending
		// another copy.
		estimateUserColumnEditorStack.Children.Clear();
		estimateUserColumnEditorStack.Children.Add(stackLayout);
	}
}

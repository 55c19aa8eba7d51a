/*
 * Builds the extra-charge editor in code: the page's binding context becomes Model, rows for
 * description, price, tax and budget show or hide by Model flags, and a shimmer placeholder
 * replaces the content while IsBusy is true.
 */
using Components.Shimmer;

using SyreRa.Components.DataEntry;
using SyreRa.Components.Enums;
using SyreRa.Components.Labels;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Components.RowDisplays;
using SyreRa.UI.ContentViews;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

#nullable disable
public partial class COAddEditExtraChargePage : BaseAppPage<ICOAddEditExtraChargePageViewModel>
{
    private COAddEditExtraChargePage COAddEditExtraChargeContentPage;
    /// <summary>
    /// Hidden label whose text is the currency symbol, given to the total's currency converter as
    /// its parameter.
    /// </summary>
    private Label CurrencyLabel;
    private PickerFieldCell taxCalculationsPicker;
    private PickerFieldCell chargeTypePicker;

    private void InitializeComponent()
    {
        COAddEditExtraChargeContentPage = this;

        SetBinding(BindingContextProperty, new Binding("Model", source: this));
        SetBinding(Page.TitleProperty, new Binding("PageTitle"));

        var doneToolbarItem = new ToolbarItem
        {
            AutomationId = "doneExtraChargeAction",
            Order = ToolbarItemOrder.Primary,
            Priority = 1,
        };
        doneToolbarItem.SetValue(MenuItem.TextProperty, Translate("Done"));
        doneToolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("Model.PopOutToAddEditChangeOrder", source: this));
        ToolbarItems.Add(doneToolbarItem);

        CurrencyLabel = new Label { IsVisible = false };
        CurrencyLabel.SetBinding(Label.TextProperty, new Binding("Model.UserCurrencySymbol", source: this));

        var descriptionCell = new TextFieldCell
        {
            AutomationId = "extraChargeEditorDisplay",
            PromptLabelAutomationId = "extraChargeLabelDisplay",
            Keyboard = Keyboard.Text,
            TextEntryAutomationId = "extraChargeDescriptionEntry",
            HasInitialFocus = false,
        };
        descriptionCell.SetValue(TextFieldCell.PromptLabelTextProperty, Translate("Description"));
        descriptionCell.SetBinding(TextFieldCell.TextEntryTextProperty, new Binding("Model.Description", source: this));
        descriptionCell.SetValue(TextFieldCell.MaxLengthProperty, 500);

        var clientPriceCell = new NumericEntryFieldCell
        {
            AutomationId = "clientPriceDisplay",
            PromptLabelAutomationId = "clientPricePromptLabelDisplay",
            MaxValue = 9999999.99m,
            MinValue = -9999999.99m,
            AllowsNegativeNumbers = true,
            IsDecimalNumber = true,
            IsEnabled = true,
            RoundPlacesTo = 2,
            Keyboard = Keyboard.Numeric,
            TextEntryAutomationId = "clientPriceTextDisplay",
            HasInitialFocus = false,
        };
        clientPriceCell.SetBinding(NumericEntryFieldCell.PromptLabelTextProperty, new Binding("Model.ClientPriceText", source: this));
        clientPriceCell.SetBinding(IsVisibleProperty, new Binding("Model.IsClientPriceRowVisible", source: this));
        clientPriceCell.SetBinding(NumericEntryFieldCell.TextEntryTextProperty, new Binding("Model.ClientPrice", source: this));

        var taxSubtotalHeader = new DefaultOneRowHeaderDisplay();
        taxSubtotalHeader.SetValue(DefaultOneRowHeaderDisplay.HeaderTextProperty, Translate("Subtotal", allCaps: true));

        taxCalculationsPicker = new PickerFieldCell
        {
            PromptLabelAutomationId = "taxTypeDisplay",
            PickerAutomationId = "taxTypeSelector",
        };
        taxCalculationsPicker.SetValue(PickerFieldCell.PromptLabelTextProperty, Translate("Type"));
        taxCalculationsPicker.SetBinding(PickerFieldCell.SelectedItemProperty, new Binding("Model.SelectedTaxCalculation", source: this));
        taxCalculationsPicker.SetValue(PickerFieldCell.PickerItemDisplayPropertyNameProperty, "Description");
        taxCalculationsPicker.SetValue(PickerFieldCell.GridColumnSpacingProperty, 0d);

        var taxAmountCell = new NumericEntryFieldCell
        {
            AutomationId = "amountLabelDisplay",
            PromptLabelAutomationId = "amountPromptLabelDisplay",
            MaxValue = 9999999.99m,
            MinValue = -9999999.99m,
            AllowsNegativeNumbers = true,
            IsDecimalNumber = true,
            IsEnabled = true,
            RoundPlacesTo = 3,
            DecimalFormat = "0.###",
            Keyboard = Keyboard.Numeric,
            TextEntryAutomationId = "amountTextDisplay",
            HasInitialFocus = false,
        };
        taxAmountCell.SetValue(NumericEntryFieldCell.PromptLabelTextProperty, Translate("BudgetActualAmount"));
        taxAmountCell.SetBinding(IsVisibleProperty, new Binding("Model.IsAmountCalculationSelected", source: this));
        taxAmountCell.SetBinding(NumericEntryFieldCell.TextEntryTextProperty, new Binding("Model.TaxAmount", source: this));

        var taxRateCell = new NumericEntryFieldCell
        {
            AutomationId = "rateLabelDisplay",
            PromptLabelAutomationId = "ratePromptLabelDisplay",
            TextEntryAutomationId = "rateText",
            AllowsNegativeNumbers = true,
            IsDecimalNumber = true,
            RoundPlacesTo = 3,
            DecimalFormat = "0.###",
            Keyboard = Keyboard.Numeric,
            IsEnabled = true,
            HasInitialFocus = true,
            MinValue = -99.999m,
            MaxValue = 100.00m,
        };
        taxRateCell.SetValue(NumericEntryFieldCell.PromptLabelTextProperty, Translate("BudgetActualAmount"));
        taxRateCell.SetBinding(IsVisibleProperty, new Binding("Model.IsAmountCalculationSelected",
            converter: (IValueConverter)GetResource("BoolToInvertBool"), source: this));
        taxRateCell.SetBinding(NumericEntryFieldCell.TextEntryTextProperty, new Binding("Model.TaxRate", source: this));

        var taxTypeLayout = new StackLayout
        {
            AutomationId = "taxTypeLayout",
            Children =
            {
                taxSubtotalHeader,
                taxCalculationsPicker,
                taxAmountCell,
                taxRateCell,
            },
        };
        taxTypeLayout.SetBinding(IsVisibleProperty, new Binding("Model.IsTaxCalculationsVisible", source: this));

        var extraChargeBudgetHeader = new DefaultOneRowHeaderDisplay();
        extraChargeBudgetHeader.SetValue(DefaultOneRowHeaderDisplay.HeaderTextProperty, Translate("ExtraChargeBudgets", allCaps: true));

        chargeTypePicker = new PickerFieldCell
        {
            PromptLabelAutomationId = "chargeTypeDisplay",
            PickerAutomationId = "chargeTypeSelector",
        };
        chargeTypePicker.SetValue(PickerFieldCell.PromptLabelTextProperty, Translate("ChargeTypeLabelText"));
        chargeTypePicker.SetBinding(PickerFieldCell.SelectedItemProperty, new Binding("Model.SelectedChargeType", source: this));
        chargeTypePicker.SetValue(PickerFieldCell.PickerItemDisplayPropertyNameProperty, "Description");
        chargeTypePicker.SetValue(PickerFieldCell.GridColumnSpacingProperty, 0d);

        var accountingCodeDisplay = new LabelFieldCell
        {
            TextEntryAutomationId = "accountingCodeTextDisplay",
            AutomationId = "accountingCodeDisplay",
            PromptLabelVerticalTextAlignment = TextAlignment.Start,
            PromptLabelLineBreakMode = LineBreakMode.WordWrap,
            TextEntryLabelLineBreakMode = LineBreakMode.WordWrap,
            PromptLabelAutomationId = "accountingCodePromptLabelDisplay",
        };
        accountingCodeDisplay.SetValue(LabelFieldCell.PromptLabelTextProperty, Translate("Accounting_Code"));
        accountingCodeDisplay.SetBinding(IsEnabledProperty, new Binding("Model.IsAccountingCodeRowEnabled", source: this));
        accountingCodeDisplay.SetBinding(LabelFieldCell.TextEntryTextProperty, new Binding("Model.AccountingCode.Description", source: this));
        accountingCodeDisplay.SetBinding(LabelFieldCell.CustomTapCommandProperty, new Binding("Model.NavigateToAccountingCodeSettingsPage", source: this));

        var revisedBudgetPriceDisplay = new NumericEntryFieldCell
        {
            AutomationId = "revisedBudgetPriceDisplay",
            PromptLabelAutomationId = "revisedBudgetPromptLabelDisplay",
            MaxValue = 9999999.99m,
            MinValue = -9999999.99m,
            AllowsNegativeNumbers = true,
            IsDecimalNumber = true,
            RoundPlacesTo = 2,
            Keyboard = Keyboard.Numeric,
            TextEntryAutomationId = "revisedBudgetTextDisplay",
            HasInitialFocus = false,
        };
        revisedBudgetPriceDisplay.SetValue(NumericEntryFieldCell.PromptLabelTextProperty, Translate("RevisedBudget"));
        revisedBudgetPriceDisplay.SetBinding(IsVisibleProperty, new Binding("Model.IsRevisedBudgetRowVisible", source: this));
        revisedBudgetPriceDisplay.SetBinding(IsEnabledProperty, new Binding("Model.IsRevisedBudgetRowEnabled", source: this));
        revisedBudgetPriceDisplay.SetBinding(NumericEntryFieldCell.TextEntryTextProperty, new Binding("Model.RevisedBudget", source: this));

        var extraChargeLayout = new StackLayout
        {
            AutomationId = "extraChargeLayout",
            Children =
            {
                extraChargeBudgetHeader,
                chargeTypePicker,
                accountingCodeDisplay,
                revisedBudgetPriceDisplay,
            },
        };
        extraChargeLayout.SetBinding(IsVisibleProperty, new Binding("Model.IsBudgetTrackingOn", source: this));

        var spacerBox = new BoxView { HeightRequest = 40d };
        spacerBox.SetValue(BackgroundColorProperty, GetResource("PrimaryWhite"));

        var extraChargeTotalLabelDisplay = new DefaultOneRowDisplay
        {
            Padding = new Thickness(0d, 15d, 0d, 15d),
            PrimaryTextLabelMargin = new Thickness(3d, 0d, 0d, 0d),
            AutomationId = "extraChargeTotalLabelDisplay",
        };
        extraChargeTotalLabelDisplay.SetValue(DefaultOneRowDisplay.PrimaryTextProperty, Translate("Total"));
        extraChargeTotalLabelDisplay.SetBinding(DefaultOneRowDisplay.DecorationTextProperty, new Binding("Model.ExtraChargeTotal",
            converter: (IValueConverter)GetResource("CurrencyConverter"), converterParameter: CurrencyLabel, source: this));
        extraChargeTotalLabelDisplay.SetValue(DefaultOneRowDisplay.PrimaryTextStyleProperty, GetResource("DefaultRowTitleBoldStyle"));
        extraChargeTotalLabelDisplay.SetValue(DefaultOneRowDisplay.RowBalanceProperty, RowDisplayTextBalance.Even);

        var contentLayout = new StackLayout
        {
            Children =
            {
                CurrencyLabel,
                descriptionCell,
                clientPriceCell,
                taxTypeLayout,
                extraChargeLayout,
                spacerBox,
                extraChargeTotalLabelDisplay,
            },
        };
        contentLayout.SetBinding(IsVisibleProperty, new Binding("IsBusy", converter: (IValueConverter)GetResource("BoolToInvertBool")));

        var loadingIndicator = new ShimmerView
        {
            Padding = new Thickness(-7d, 12d, 0d, 0d),
            AutomationId = "loadingIndicator",
        };
        loadingIndicator.SetValue(ShimmerView.ItemCountProperty, 10);
        loadingIndicator.SetValue(ShimmerView.ShimmerHeightProperty, 42d);
        loadingIndicator.SetValue(ShimmerView.IsSecondRowVisibleProperty, false);
        loadingIndicator.SetValue(ShimmerView.IsBoxVisibleProperty, false);
        loadingIndicator.SetBinding(IsVisibleProperty, new Binding("IsBusy"));

        var rootGrid = new Grid
        {
            Children =
            {
                contentLayout,
                loadingIndicator,
            },
        };

        var scrollView = new ScrollView { Content = rootGrid };

        Content = new TemplatedContentView { Content = scrollView };
    }

    private static object Translate(string key, bool allCaps = false)
    {
        var extension = new TranslateExtension { Key = key, AllCaps = allCaps };
        return ((IMarkupExtension)extension).ProvideValue(null);
    }

    /// <summary>
    /// Yields null when the key is missing, so that converter or style is simply not applied.
    /// </summary>
    private static object GetResource(string key) =>
        Application.Current.Resources.TryGetValue(key, out var value) ? value : null;
}

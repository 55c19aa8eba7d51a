/*
 * Declares the add-or-edit extra charge form within a change order. It holds a description, client
 * price, revised budget and total as decimals. Pick lists cover charge type and tax calculation,
 * with a selected accounting code. Tax amount and rate, row enable and visibility flags, a budget
 * tracking flag, a client price text string and a command to return to the change order form make
 * up the rest.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

public interface ICOAddEditExtraChargePageViewModel : INavigatingViewModel
{
    string? PageTitle { get; set; }

    string? UserCurrencySymbol { get; set; }

    string? Description { get; set; }

    /// <summary>
    /// Money values are decimal, which avoids binary floating point rounding in totals.
    /// ExtraChargeTotal is settable, so it is stored rather than computed by the interface.
    /// </summary>
    decimal ClientPrice { get; set; }

    decimal RevisedBudget { get; set; }

    /// <summary>
    /// ClientPriceText is a separate nullable string next to the decimal ClientPrice, so the
    /// entered text and the numeric value can be different during editing.
    /// </summary>
    decimal ExtraChargeTotal { get; set; }

    ObservableRangeCollection<SelectableItemDisplayModel> AvailableChargeTypes { get; set; }

    SelectableItemDisplayModel SelectedChargeType { get; set; }

    SelectableItemDisplayModel AccountingCode { get; set; }

    ICommand NavigateToAccountingCodeSettingsPage { get; }

    /// <summary>
    /// The tax members come as a set: a visibility flag, the available calculations, the selected
    /// one and both TaxAmount and TaxRate. IsAmountCalculationSelected records which kind of
    /// calculation is active.
    /// </summary>
    bool IsTaxCalculationsVisible { get; set; }

    ObservableRangeCollection<SelectableItemDisplayModel> TaxCalculations { get; set; }

    SelectableItemDisplayModel SelectedTaxCalculation { get; set; }

    decimal TaxAmount { get; set; }

    decimal TaxRate { get; set; }

    bool IsAmountCalculationSelected { get; set; }

    /// <summary>
    /// Each row has its own enable or visibility flag, so the form can lock or hide accounting
    /// code, revised budget and client price rows separately. IsBudgetTrackingOn is another input
    /// to that layout.
    /// </summary>
    bool IsAccountingCodeRowEnabled { get; set; }

    bool IsRevisedBudgetRowEnabled { get; set; }

    bool IsRevisedBudgetRowVisible { get; set; }

    string? ClientPriceText { get; set; }

    bool IsBudgetTrackingOn { get; set; }

    bool IsClientPriceRowVisible { get; set; }

    ICommand PopOutToAddEditChangeOrder { get; }
}

/*
 * Contract for the budget tab of project financials: grouped line items, client-visibility and TBD
 * banners, the currency symbol, and commands to refresh or open a budget's details.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.Financials;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials
{
    public interface IProjectFinancialsBudgetViewModel : INavigatingViewModel
    {
        /// <summary>
        /// Each Grouping pairs a string Key with its items, so a grouped list can show one header
        /// per key.
        /// </summary>
        ObservableRangeCollection<Grouping<string, BudgetItemDisplayModel>> BudgetLineItemsList { get; set; }
        string ClientVisibilityBannerText { get; set; }
        bool IsClientVisibilityBannerVisible { get; set; }
        bool IsTbdSelectionBannerVisible { get; set; }
        ICommand NavigateToBudgetDetails { get; }
        ICommand RefreshData { get; }
        string UserCurrencySymbol { get; set; }
    }
}

/*
 * Contract for one budget line's detail page. It exposes the line's amounts as decimals, with text
 * and flags the page shows, and commands to open actuals, open more details, toggle completion, or
 * back out when financial access is denied.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials
{
    public interface IBudgetDetailsPageViewModel : INavigatingViewModel
    {
        /// <summary>
        /// The amounts are decimal rather than double, so currency values keep exact base-10
        /// digits.
        /// </summary>
        decimal ActualAmount { get; set; }
        bool CanNavigateToBudgetActuals { get; set; }
        bool CanToggleCompleteSwitch { get; set; }
        string ClientVisibilityImageSource { get; set; }
        decimal CommittedAmount { get; set; }
        decimal CostToComplete { get; set; }
        decimal DifferenceAmount { get; set; }
        bool IsComplete { get; set; }
        bool IsMoreDetailsCellVisible { get; set; }
        bool IsNotesSectionVisible { get; set; }
        bool IsNotesVisibleToClient { get; set; }
        ICommand NavigateToBudgetActuals { get; }
        ICommand NavigateToMoreDetailsPage { get; }
        string Notes { get; set; }
        decimal OriginalBudget { get; set; }
        string PageTitle { get; set; }
        /// <summary>
        /// PercentOfTotal is a string, unlike the decimal amounts, so implementers supply it
        /// already formatted.
        /// </summary>
        string PercentOfTotal { get; set; }
        ICommand PopOutWhenViewFinancialsPermissionDenied { get; }
        decimal PricePerSqft { get; set; }
        string PricePerSqftLabelText { get; set; }
        decimal ProjectedTotalAmount { get; set; }
        decimal RevisedBudget { get; set; }
        ICommand ToggleBudgetCompleteness { get; }
        string UserCurrencySymbol { get; set; }
    }
}

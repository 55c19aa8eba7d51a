/*
 * Declares the bindable surface of the page that builds a new selection: its name, description,
 * category and total fields, the list of cost lines, and the commands for picking a category,
 * editing cost lines and saving.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections
{
    public interface IAddEditSelectionPageViewModel : INavigatingViewModel
    {
        string ProjectCurrencySymbol { get; }
        string TotalPriceLabelText { get; }
        string Description { get; set; }
        string Category { get; set; }
        ICommand NavigateToCategorySelectionPage { get; }
        ICommand SaveSelection { get; }
        decimal TotalAmount { get; set; }
        string SelectionName { get; set; }
        ObservableRangeCollection<DefaultTwoRowAmountDisplayModel> CostLineDisplayList { get; set; }
        ICommand NavigateToAddEditSpecAndSelectionCostLinePage { get; }
        /// <summary>
        /// True when the project's estimate uses cost codes; the implementation reads this from the
        /// estimate info it loads.
        /// </summary>
        bool IsBudgetTrackingOn { get; set; }
    }
}

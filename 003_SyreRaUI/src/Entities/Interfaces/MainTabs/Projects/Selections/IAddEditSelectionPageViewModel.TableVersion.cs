/*
 * Defines the page model for adding or editing a selection. It holds name, category and
 * description fields, and a list of cost lines with a total amount and price label. It offers
 * navigation to pick a category or edit a cost line, and a save command.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Table;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections
{
    public interface IAddEditSelectionPageViewModel : INavigatingViewModel
    {
        string TotalPriceLabelText { get; set; }
        string ProjectCurrencySymbol { get; set; }
        decimal TotalAmount { get; set; }
        string Description { get; set; }
        string SelectionName { get; set; }
        string Category { get; set; }
        ICommand NavigateToCategorySelectionPage { get; }
        ICommand NavigateToAddEditSpecAndSelectionCostLinePage { get; }
        ObservableRangeCollection<DefaultTwoRowAmountDisplayModel> CostLineDisplayList { get; set; }
        ICommand SaveSelection { get; }
        bool IsBudgetTrackingOn { get; set; }
    }
}

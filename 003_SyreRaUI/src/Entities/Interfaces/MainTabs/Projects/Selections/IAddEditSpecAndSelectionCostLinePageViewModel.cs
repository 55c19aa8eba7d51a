/*
 * Defines the model behind a page that adds or edits one spec-and-selection cost line. It exposes
 * the line itself, a title, save and delete commands with a delete-button flag, and a link to
 * accounting settings.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.SpecsAndSelections;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections
{
    public interface IAddEditSpecAndSelectionCostLinePageViewModel : INavigatingViewModel
    {
        string ProjectCurrencySymbol { get; set; }
        SpecAndSelectionCostLineItemDisplayModel CostLineDisplayModel { get; set; }
        ICommand NavigateToAccountingSettingsPage { get; }
        ICommand SaveCostLine { get; }
        string PageTitle { get; set; }
        ICommand DeleteCostLine { get; }
        bool IsDeleteCostLineButtonVisible { get; set; }
    }
}

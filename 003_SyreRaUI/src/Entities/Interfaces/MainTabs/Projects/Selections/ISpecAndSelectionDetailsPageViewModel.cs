/*
 * Defines the model for the detail page of one spec or selection. It carries the text sections
 * (specifications, trade partner notes and client notes) and flags that choose which of the specs
 * and selections tabs is visible. It also holds the original budget lines with their total and
 * currency, and the option list, whose entries open in a detail page.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.SpecsAndSelections;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections
{
    public interface ISpecAndSelectionDetailsPageViewModel : INavigatingViewModel
    {
        string SelectionName { get; set; }
        ICommand PopOutToSpecAndSelectionsPage { get; }
        string Specifications { get; set; }
        string TradePartnerNotes { get; set; }
        string ClientNotes { get; set; }
        bool IsSpecsTabVisible { get; set; }
        bool IsSelectionsTabVisible { get; set; }
        ObservableRangeCollection<SpecAndSelectionCostLineItemDisplayModel> OriginalBudgetLineItemList { get; set; }

        ObservableRangeCollection<SelectionBasicOptionDisplayModel> SelectionOptionDisplayList { get; set; }
        ObservableRangeCollection<DefaultTwoRowDisplayModel> OriginalBudgetEstimateUserColumnDisplayList { get; set; }
        ICommand NavigateToSelectionOptionDetailsPage { get; }
        decimal TotalBudgetPrice { get; set; }
        string ProjectCurrency { get; set; }
        ICommand NavigateToConversationThread { get; }
        bool IsFileUploadToolbarVisible { get; set; }
        /// <summary>
        /// The file upload and comment toolbars have separate visibility flags, so either one can
        /// show alone.
        /// </summary>
        bool IsCommentToolbarVisible { get; set; }
    }
}

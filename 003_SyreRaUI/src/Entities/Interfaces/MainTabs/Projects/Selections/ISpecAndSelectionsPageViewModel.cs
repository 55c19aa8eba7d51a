/*
 * Defines the searchable model for the specs-and-selections list, which shows its entries as
 * accordion branches that can be refreshed and opens a chosen entry's details.
 */
using SyreRa.Components.Accordion;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections
{
    public interface ISpecAndSelectionsPageViewModel : ISyreRaSearchViewModel, INavigatingViewModel
    {
        string PageTitle { get; set; }
        string PageSubTitle { get; set; }
        ICommand NavigateToSelectionDetails { get; }
        ObservableRangeCollection<AccordionItemBranchDisplayModel> AccordionItems { get; set; }
        bool IsAccordionRefreshing { get; set; }
        ICommand RefreshAccordion { get; }
        /// <summary>
        /// This property has no setter here, so callers cannot switch the empty-state screen
        /// directly.
        /// </summary>
        bool ShowNoSpecsScreen { get; }
    }
}

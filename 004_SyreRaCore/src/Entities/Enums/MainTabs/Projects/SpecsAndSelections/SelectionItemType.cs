/*
 * Five selection item kinds, with FreeFormChoice at 0 and MultipleChoice at 4.
 */
namespace SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;

public enum SelectionItemType
{
    FreeFormChoice,
    FreeForm,
    OriginalBudget,
    OpenEndedSelectionitem,
    MultipleChoice
}

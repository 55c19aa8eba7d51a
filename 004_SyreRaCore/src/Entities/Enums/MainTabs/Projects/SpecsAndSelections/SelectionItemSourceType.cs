/*
 * Its only member, Selection, has the value 0.
 */
namespace SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;

public enum SelectionItemSourceType
{
    Selection
}

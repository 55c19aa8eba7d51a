/*
 * Line item states: New at 0, then InEdit, Edit and Deleted.
 */
namespace SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;

public enum SpecAndSelectionLineItemState
{
    New,
    InEdit,
    Edit,
    Deleted
}

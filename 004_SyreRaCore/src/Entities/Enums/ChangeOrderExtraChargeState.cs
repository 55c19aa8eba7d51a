/*
 * Four extra-charge states: two In states at 0 and 1, then Add and Edit.
 */
namespace SyreRa.Core.Entities.Enums;

public enum ChangeOrderExtraChargeState
{
    InToBeAdded,
    InToBeEdited,
    Add,
    Edit
}

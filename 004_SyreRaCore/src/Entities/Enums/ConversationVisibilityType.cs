/*
 * Ten visibility settings, numbered from On at 0 to SpecificUsers at 9, where None is 6 rather
 * than the default.
 */
namespace SyreRa.Core.Entities.Enums;

public enum ConversationVisibilityType
{
    On,
    Off,
    ViewOnly,
    NotAvailable,
    VisibleToClientAndPartner,
    VisibleToClientOnly,
    None,
    Selected,
    Hidden,
    SpecificUsers
}

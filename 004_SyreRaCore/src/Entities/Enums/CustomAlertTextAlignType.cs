/*
 * Text alignment choices; None is 0 and is the default, while Default is 2.
 */
namespace SyreRa.Core.Entities.Enums;

public enum CustomAlertTextAlignType
{
    None,
    Left,
    Default
}

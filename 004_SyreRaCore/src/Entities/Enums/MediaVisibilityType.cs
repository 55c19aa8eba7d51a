/*
 * Four media visibility settings; Customizable is 0 and is the default.
 */
namespace SyreRa.Core.Entities.Enums;

public enum MediaVisibilityType
{
    Customizable,
    Hidden,
    Visible,
    Default
}

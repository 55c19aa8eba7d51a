/*
 * Five return-key kinds; Go is zero, so it is the default value.
 */
namespace SyreRa.Components.Enums;

public enum CustomReturnKeyType
{
    Go,
    Next,
    Done,
    Send,
    Search,
}

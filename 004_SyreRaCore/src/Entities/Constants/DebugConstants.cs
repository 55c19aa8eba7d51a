/*
 * One key string, equal to its constant name, for debug device tokens.
 */
namespace SyreRa.Core.Entities.Constants;

public static class DebugConstants
{
    public const string DebugDeviceToken = "DebugDeviceToken";
}

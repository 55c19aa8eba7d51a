/*
 * Four distinct integer constants, zero to three, shared across Android code.
 */
namespace SyreRa.Components.Android.Constants;
public static class ActivityConstants
{
    public const int Voice = 0;
    public const int Cameraroll = 1;
    public const int Camera = 2;
    public const int Result = 3;
}

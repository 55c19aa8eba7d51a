/*
 * Diagram build modes, numbered from None at 0 through One at 4.
 */
namespace Syncfusion.Presentation
{
    internal enum AnimationBuildType
    {
        None,
        AllAtOnce,
        LvlAtOnce,
        LvlOne,
        One
    }
}

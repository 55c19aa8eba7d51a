/*
 * Two accumulate modes with implicit values: None is 0 and Always is 1.
 */
namespace Syncfusion.Presentation
{
    internal enum BehaviorAccumulateType
    {
        None,
        Always,
    }
}

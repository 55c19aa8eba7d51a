/*
 * Transform modes with implicit values: None 0, Image 1, Point 2.
 */
namespace Syncfusion.Presentation
{
    internal enum BehaviorTransformType
    {
        None,
        Image,
        Point,
    }
}

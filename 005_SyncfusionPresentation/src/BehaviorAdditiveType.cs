/*
 * Public additive modes; NotDefined is -1, so None is 0 and Multiply is 4.
 */
namespace Syncfusion.Presentation
{
    public enum BehaviorAdditiveType
    {
        NotDefined = -1,
        None,
        Base,
        Sum,
        Replace,
        Multiply,
    }
}

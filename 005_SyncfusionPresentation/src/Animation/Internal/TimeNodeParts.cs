namespace Syncfusion.Presentation.Animation.Internal
{
    /// <summary>
    /// The common part of a time node, held by ParallelTimeNode.
    /// </summary>
    internal class CommonTimeNode
    {
    }

    /// <summary>
    /// A shape an animation condition targets, held by TargetElement.
    /// </summary>
    internal class ShapeTarget
    {
    }

    /// <summary>
    /// A colour value of an animation, held by Values.Color.
    /// </summary>
    internal class ColorValues
    {
    }
}

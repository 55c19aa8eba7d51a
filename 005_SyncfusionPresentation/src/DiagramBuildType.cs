namespace Syncfusion.Presentation
{
    /// <summary>
    /// The ways a diagram is built up in an animation (ST_TLDiagramBuildType); Whole is 0.
    /// </summary>
    internal enum DiagramBuildType
    {
        Whole,
        DepthByNode,
        DepthByBranch,
        BreadthByNode,
        BreadthByLevel,
        Clockwise,
        ClockwiseIn,
        ClockwiseOut,
        CounterClockwise,
        CounterClockwiseIn,
        CounterClockwiseOut,
        InByRing,
        OutByRing,
        Up,
        Down,
        AllAtOnce,
        Custom
    }
}

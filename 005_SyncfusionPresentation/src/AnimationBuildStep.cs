/*
 * Build steps for the Chart and Diagram animation holders; each enum starts at None, which is 0.
 */
namespace Syncfusion.Presentation
{
    internal enum AnimationBuildStep
    {
        None,
        AllPts,
        Category,
        GridLegend,
        PtInCategory,
        PtInSeries,
        Series
    }
    internal enum AnimationBuildStepDiagram
    {
        None,
        Bg,
        Sp
    }
}

namespace Syncfusion.Presentation
{
    /// <summary>
    /// The ways a chart is built up in an animation (ST_TLOleChartBuildType); AllAtOnce is 0.
    /// </summary>
    internal enum OleChartBuildType
    {
        AllAtOnce,
        Series,
        Category,
        SeriesElement,
        CategoryElement
    }
}

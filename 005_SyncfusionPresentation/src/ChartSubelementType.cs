namespace Syncfusion.Presentation
{
    /// <summary>
    /// The chart parts an animation can target (ST_TLChartSubelementType); GridLegend is 0.
    /// </summary>
    internal enum ChartSubelementType
    {
        GridLegend,
        Series,
        Category,
        PointInSeries,
        PointInCategory
    }
}

using Syncfusion.Maui.PdfViewer;
using System;
using System.Linq;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Interactive;
using Microsoft.Maui.Graphics;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a line annotation in a PDF document.
    /// </summary>
    /// <remarks>
    /// The <see cref="LineAnnotation"/> provides functionality to add, modify, and remove line annotations within a PDF document.
    /// </remarks>
    /// <seealso cref="ShapeAnnotation" />
    public class LineAnnotation : ShapeAnnotation
    {
        #region Fields
        /// The points.
        private float[]? points;

        /// The initial points of the line annotation
        private float[]? initialPoints;

        /// Line Ending Style for the line annotation.
        private LineEndingStyle lineEndingStyle;
        #endregion

        
        #region Internal Properties

        /// Initial bounds of the line annotation.
        internal RectF? InitialBounds { get; set; }

        /// collection of points of the line annotation.
        internal float[] InitialPoints { set => initialPoints = value; }

        /// Gets or sets the collection of points of the line annotation, which may be changed.
        internal float[]? ChangingPoints { get; set; }

        /// Gets or sets the bounds of the line annotation, which may be changed.
        internal RectF? ChangingBounds { get; set; }
        #endregion

        /// starting point of line annotation
        internal PointF StartingPoint = new PointF();

        /// ending point of line annotation
        internal PointF EndingPoint = new PointF();

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LineAnnotation" /> class.
        /// </summary>
        /// <param name="annotationPoints">The annotation points.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="rect">The bounds.</param>
        /// <param name="lineEndingStyle">The line ending style.</param>
        internal LineAnnotation(float[] annotationPoints, int pageNumber, RectF rect, LineEndingStyle lineEndingStyle = LineEndingStyle.None)
        {
            this.lineEndingStyle = lineEndingStyle;
            this.points = annotationPoints;
            // One array is shared by points, the initial points and the changing points. Editing
            // its elements affects all three.
            this.InitialPoints = annotationPoints;
            this.ChangingPoints = annotationPoints;
            // StartingPoint and EndingPoint hold the min and max corners, not the line's actual
            // start and end.
            var xAxis = Math.Min(annotationPoints[0], annotationPoints[2]);
            var yAxis = Math.Min(annotationPoints[1], annotationPoints[3]);
            var width = Math.Max(annotationPoints[0], annotationPoints[2]);
            var height = Math.Max(annotationPoints[1], annotationPoints[3]);
            this.StartingPoint.X = (float)xAxis;
            this.StartingPoint.Y = (float)yAxis;
            this.EndingPoint.X = (float)width;
            this.EndingPoint.Y = (float)height;
            this.PageNumber = pageNumber;
            this.SetBounds(rect);
            this.InitialBounds = this.BoundingBox;
            this.ChangingBounds = this.BoundingBox;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LineAnnotation"/> class.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="thickness">The thickness.</param>
        /// <param name="lineEndingStyle">The line ending style.</param>
        internal LineAnnotation(float[] points, float thickness, LineEndingStyle lineEndingStyle)
        {
            this.lineEndingStyle = lineEndingStyle;
            this.points = points;
            // Thickness is set before the bounds are computed, because UpdateBounds pads by
            // BorderWidth.
            this.SetThickness(thickness);
            this.InitialPoints = points;
            this.ChangingPoints = points;
            var xAxis = Math.Min(points[0], points[2]);
            var yAxis = Math.Min(points[1], points[3]);
            var width = Math.Max(points[0], points[2]);
            var height = Math.Max(points[1], points[3]);
            this.StartingPoint.X = (float)xAxis;
            this.StartingPoint.Y = (float)yAxis;
            this.EndingPoint.X = (float)width;
            this.EndingPoint.Y = (float)height;
            this.UpdateBounds();
            this.InitialBounds = this.BoundingBox;
            this.ChangingBounds = this.BoundingBox;
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the points of the line annotation.
        /// </summary>
        /// <value>
        /// The points of the line annotation.
        /// </value>
        /// <remarks>
        /// The <see cref="Points"/> property defines the points of line annotation.
        /// </remarks>
        public float[]? Points
        {
            get
            {
                return this.points;
            }
            set
            {
                if (this.points != value)
                {
                    var e = OnPropertyChanging(nameof(this.Points));
                    if (!e)
                    {
                        var oldAnnotationPoints = this.points;
                        this.points = value;
                        // The changed event fires before UpdateBounds, so handlers still see the
                        // old bounds.
                        OnPropertyChanged(nameof(this.Points), oldAnnotationPoints, this.points);
                        UpdateBounds();
                    }
                }
            }
        }

        /// <summary>
        /// Gets  the line ending style of the line annotation.
        /// </summary>
        /// <remarks>
        /// The <see cref="LineEndingStyle"/> property defines the line ending style of line annotation.
        /// </remarks>
        public LineEndingStyle LineEndingStyle
        {
            get
            {
                return this.lineEndingStyle;
            }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Sets the thickness of the line annotation.
        /// </summary>
        /// <param name="thickness">The thickness of the line annotation.</param>
        internal override void SetThickness(float thickness)
        {
            var oldThickness = this.BorderWidth;
            base.SetThickness(thickness);
            // Bounds are recomputed only when the previous width was 0. ChangingBounds follows
            // only while it still equals InitialBounds.
            if (oldThickness == 0)
            {
                this.UpdateBounds();
                if (this.InitialBounds == this.ChangingBounds)
                {
                    this.ChangingBounds = this.BoundingBox;
                }
            }
        }
        #endregion

        #region private Methods

        /// <summary>
        /// Update the bounds of line annotation based on the points.
        /// </summary>
        internal void UpdateBounds()
        {
            // Array indices 0,1 hold the start point and 2,3 the end point. Width and height hold
            // max coordinates here and become sizes only at SetBounds.
            var x = Math.Min(this.points![0], this.points[2]);
            var y = Math.Min(this.points[1], this.points[3]);
            var width = Math.Max(this.points[0], this.points[2]);
            var height = Math.Max(this.points[1], this.points[3]);
            if (this.LineEndingStyle == LineEndingStyle.Open)
            {

                // The arrow head sits at the end point. Its direction comes from the start-to-end
                // angle.
                var angle = (float)Math.Atan2(this.points[3] - this.points[1], this.points[2] - this.points[0]);

                // Arrow head angle (30 degrees)
                var headAngle = (float)(Math.PI / 6);

                // Arrow head length
                var headLength = (float)(this.BorderWidth * 10);

                // Calculate arrow head points
                var xHead1 = (float)(this.points[2] - headLength * Math.Cos(angle + headAngle));
                // Both head points lie 30 degrees either side of the line, measured back from the
                // end point. For example, width 2 gives a head length of 20.
                var yHead1 = (float)(this.points[3] - headLength * Math.Sin(angle + headAngle));

                var xHead2 = (float)(this.points[2] - headLength * Math.Cos(angle - headAngle));
                var yHead2 = (float)(this.points[3] - headLength * Math.Sin(angle - headAngle));

                // Calculate min and max coordinates
                float xmin = Math.Min(xHead1, xHead2);
                float ymin = Math.Min(yHead1, yHead2);
                float xmax = Math.Max(xHead1, xHead2);
                float ymax = Math.Max(yHead1, yHead2);
                // The bounds are widened to include the arrow head points.
                x = Math.Min(x, xmin);
                y = Math.Min(y, ymin);
                width = Math.Max(width, xmax);
                height = Math.Max(height, ymax);

            }

            // Every side is padded by BorderWidth. For example, (10,20)-(50,60) with width 2 gives
            // a rect of (8,18,44,44).
            x -= BorderWidth;
            y -= BorderWidth;
            width += BorderWidth;
            height += BorderWidth;

            this.SetBounds(new RectF(x, y, width - x, height - y));
        }
        #endregion
    }
}

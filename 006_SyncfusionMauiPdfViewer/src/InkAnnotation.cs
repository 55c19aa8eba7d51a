using Syncfusion.Maui.PdfViewer;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Maui.PdfViewer.Internal;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents an Ink annotation in a PDF document, which can be used for freehand drawings.
    /// </summary>
    /// <remarks>
    /// The <see cref="InkAnnotation"/> provides functionality to add, modify, and remove ink annotations within a PDF document.
    /// </remarks>
    /// <seealso cref="Annotation" />
    public class InkAnnotation : Annotation
    {
        #region fields

        /// Border thickness of the ink annotation.
        private float borderWidth = -1;

        /// Initial thickness of the ink annotation.
        private float initialBorderWidth = -1;

        /// The points collection of the ink annotation.
        private List<List<float>>? pointsCollection;

        /// The initial points collection of the ink annotation.
        private List<List<float>>? initialPoints;
        #endregion
        #region public properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is signature.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is signature; otherwise, <c>false</c>.
        /// </value>     
        public bool IsSignature { get; set; }

        #endregion
        #region internal Properties
        /// <summary>
        /// Set from outside this class. It has no effect on the code shown here.
        /// </summary>
        internal bool IsFormFieldSignature { get; set; }

        internal bool IsOnReadOnlySignatureField { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is transformed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is transformed; otherwise, <c>false</c>.
        /// </value>    
        internal bool CanTransformPoints { get; set; } = true;

        /// <summary>
        /// Gets or sets the bounds of the ink annotation.
        /// </summary>
        /// <value>
        /// The bounds of the ink annotation.
        /// </value>
        /// <remarks>
        /// The <see cref="Bounds"/> property defines the rectangular area that the Ink annotation occupies within the PDF page.
        /// </remarks>
        public RectF Bounds
        {
            get
            {
                return this.BoundingBox;
            }

            set
            {
                // Unlike the other setters, there is no equality check, so assigning the same
                // bounds still raises both events.
                var e = OnPropertyChanging(nameof(this.Bounds));
                if (!e)
                {
                    var oldValue = this.BoundingBox;
                    this.BoundingBox = value;
                    OnPropertyChanged(nameof(this.Bounds), oldValue, this.BoundingBox);
                }
            }
        }
        #endregion
        #region public properties

        /// <summary>
        /// Gets or sets the border width of the ink annotation.
        /// </summary>
        /// <value>
        /// The border width.
        /// </value>
        /// <remarks>
        /// The <see cref="BorderWidth"/> property determines the thickness of the border of the annotation. This property is particularly useful for ink annotations.
        /// </remarks>
        public float BorderWidth
        {
            get
            {
                return this.borderWidth;
            }
            set
            {
                if (this.borderWidth != value)
                {
                    var e = OnPropertyChanging(nameof(this.BorderWidth));
                    if (!e)
                    {
                        // SetThickness clamps the value to at least 1, so the new value reported
                        // in the event can differ from the one assigned.
                        var oldValue = this.borderWidth;
                        this.SetThickness(value);
                        OnPropertyChanged(nameof(this.BorderWidth), oldValue, this.borderWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the points collection of the ink annotation.
        /// </summary>
        /// <value>
        /// The points collection of the ink annotation.
        /// </value>
        /// <remarks>
        /// The <see cref="PointsCollection"/> property defines the points collection of ink annotation.
        /// </remarks>
        public List<List<float>>? PointsCollection
        {
            get
            {
                return this.pointsCollection;
            }
            set
            {
                if (this.pointsCollection != value)
                {
                    var e = OnPropertyChanging(nameof(this.PointsCollection));
                    if (!e)
                    {
                        var oldValue = this.pointsCollection;
                        this.pointsCollection = value;
                        // New points become the base for later resizes. InitialBounds and
                        // initialPoints are reset, so scaling starts from this set.
                        this.CanTransformPoints= false;
                        this.BoundingBox = this.CalculateBoundsFromPoints();
                        this.InitialBounds = this.BoundingBox;
                        // Only the outer list is copied. The inner stroke lists are shared with
                        // pointsCollection.
                        this.initialPoints = this.pointsCollection != null ? new List<List<float>>(this.pointsCollection) : null;
                        // The changed event follows the changing event that has already been raised.
                        OnPropertyChanged(nameof(this.PointsCollection), oldValue, this.pointsCollection);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the bound value for the ink annotation.
        /// </summary>
        /// <value>
        /// The bound of ink annotation.
        /// </value>
        internal RectF InitialBounds { get; set; }

        /// <summary>
        /// Gets or sets the dry/wet state of the ink annotation.
        /// </summary>
        /// <value>
        /// The dry/wet state of ink annotation.
        /// </value>
        internal InkState State { get; set; }

#region constructor

        /// <summary>
        /// The incoming y values are flipped against pageHeight before bounds are taken. Thickness
        /// is applied after the points so the -1 sentinel path grows the box.
        /// </summary>
        internal InkAnnotation(int borderWidth, List<List<float>> points, int pageNumber, float pageHeight)
        {
            this.pointsCollection = new List<List<float>>();
            this.PageNumber = pageNumber;
            this.SetPointsCollection(points, pageHeight);
            this.SetThickness(borderWidth);
            RectF bounds = this.CalculateBoundsFromPoints();
            SetBounds(bounds);
            this.InitialBounds = bounds;
            this.initialPoints = new List<List<float>>(this.pointsCollection);
        }

        /// <summary>
        /// The caller's list is kept by reference, not copied.
        /// </summary>
        internal InkAnnotation(List<List<float>> point, float borderWidth, InkState inkState = InkState.Dry)
        {
            this.State = inkState;
            this.pointsCollection= point;
            this.SetThickness(borderWidth);
            RectF bounds = this.CalculateBoundsFromPoints();
            SetBounds(bounds);
            this.InitialBounds = bounds;
            this.initialPoints = new List<List<float>>(this.pointsCollection);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InkAnnotation"/> class.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="page">The page number.</param>
        public InkAnnotation(List<List<float>> points, int page)
        {
            this.PageNumber = page;
            this.pointsCollection = points;
            RectF bounds = this.CalculateBoundsFromPoints();
            SetBounds(bounds);
            this.InitialBounds = bounds;
            this.initialPoints = new List<List<float>>(points);
        }


        internal InkAnnotation(List<List<float>> points)
        {
            this.pointsCollection = points;
            RectF bounds = this.CalculateBoundsFromPoints();
            SetBounds(bounds);
            this.InitialBounds = bounds;
            this.initialPoints = new List<List<float>>(points);
        }
        #endregion

        #region Internal Methods      
        /// <summary>
        /// Updates the bounds with thickness.
        /// </summary>
        /// <param name="initialThickness">The initial thickness.</param>
        /// <param name="thickness">The thickness.</param>
        internal void UpdateBoundsWithThickness(float initialThickness, float thickness)
        {
            // The box grows outward by the change in thickness on every side. For example, going
            // from 1 to 3 gives t = 2, so a box 100 wide becomes 104 wide with X moved left by 2.
            float t = (thickness - initialThickness);
            this.BoundingBox = new RectF(this.BoundingBox.X - t, this.BoundingBox.Y - t, this.BoundingBox.Width + 2 * t, this.BoundingBox.Height + 2 * t);
        }


        /// <summary>
        /// Calculates the bounds from points.
        /// </summary>
        private RectF CalculateBoundsFromPoints()
        {
            // Bounds are computed only when at least one stroke has a value. Otherwise the current
            // BoundingBox is kept unchanged.
            if (this.pointsCollection == null)
            {
                return BoundingBox;
            }

            var validLists = this.pointsCollection!.Where(list => list != null && list.Count >= 1);

            if (this.pointsCollection!.Count > 0 && validLists.Any())
            {
                // Each stroke is a flat list of x,y pairs: even indices are X and odd indices are
                // Y, taken across all strokes together.
                var minX = this.pointsCollection.SelectMany(list => list.Where((x, index) => index % 2 == 0)).Min();
                var minY = this.pointsCollection.SelectMany(list => list.Where((y, index) => index % 2 != 0)).Min();
                var maxX = this.pointsCollection.SelectMany(list => list.Where((x, index) => index % 2 == 0)).Max();
                var maxY = this.pointsCollection.SelectMany(list => list.Where((y, index) => index % 2 != 0)).Max();

                // The box is padded by BorderWidth on every side. For example, x from 10 to 50
                // with a width of 2 gives X 8 and width 44.
                return new RectF((float)(minX - this.BorderWidth), (float)(minY - this.BorderWidth), (float)(maxX - minX + 2 * this.BorderWidth), (float)(maxY - minY + 2 * this.BorderWidth));
            }
            else
            {
                return BoundingBox;
            }
        }

        internal void TransformInkPointsOnBoundsChange(RectF bounds)
        {
            // Above zoom 1 the initial box is scaled by the zoom factor before the ratios are
            // taken, so the points map from the zoomed size.
            double zoomLevel = AnnotationConstants.ZoomFactor;
            // Both boxes exclude the stroke padding, so only the inner drawing area is scaled. For
            // example, old inner width 40 and new inner width 80 give a widthRatio of 2.
            RectF newBound = new RectF(bounds.X + this.BorderWidth, bounds.Y + this.BorderWidth, bounds.Width - 2 * this.BorderWidth, bounds.Height - 2 * this.BorderWidth);
            RectF oldBound;
            if (zoomLevel > 1)
                oldBound = new RectF(this.InitialBounds.X + this.initialBorderWidth, this.InitialBounds.Y + this.initialBorderWidth, (float)(this.InitialBounds.Width * zoomLevel - 2 * this.initialBorderWidth), (float)(this.InitialBounds.Height * zoomLevel - 2 * this.initialBorderWidth));
            else
                oldBound = new RectF(this.InitialBounds.X + this.initialBorderWidth, this.InitialBounds.Y + this.initialBorderWidth, this.InitialBounds.Width - 2 * this.initialBorderWidth, this.InitialBounds.Height - 2 * this.initialBorderWidth);
            float widthRatio = newBound.Width / oldBound.Width;
            float heightRatio = newBound.Height / oldBound.Height;
            List<List<float>> transformedCollection = new List<List<float>>();
            if (this.initialPoints != null)
            {
                for (int i = 0; i < this.initialPoints.Count; i++)
                {
                    List<float> initialPoint = this.initialPoints[i];
                    List<float> changedPoint = new List<float>();
                    for (int j = 0; j < initialPoint.Count; j += 2)
                    {
                        // Each point keeps its relative position. Its offset from the old inner
                        // corner is scaled, then added to the new inner corner.
                        float x = (initialPoint[j] - oldBound.X) * widthRatio + newBound.X;
                        float y = (initialPoint[j + 1] - oldBound.Y) * heightRatio + newBound.Y;
                        changedPoint.Add(x);
                        changedPoint.Add(y);
                    }
                    transformedCollection.Add(changedPoint);
                }
            }
            // Only the working points are replaced. initialPoints stays intact, so repeated
            // resizes always start from the original shape and rounding does not build up.
            this.pointsCollection = transformedCollection;
        }

        /// <summary>
        /// Sets thickness.
        /// </summary>
        /// <param name="thickness">The thickness.</param>
        internal void SetThickness(float thickness)
        {
            // Thickness is clamped to a minimum of 1.
            thickness = thickness < 1 ? 1 : thickness;
            var oldThickness = this.BorderWidth;
            this.borderWidth = thickness;
            // BorderWidth is -1 only before the first call. That call pads the bounds and fixes
            // InitialBounds; later calls leave the bounds alone.
            if (oldThickness == -1)
            {
                UpdateBoundsWithThickness(oldThickness, thickness);
                this.InitialBounds = this.BoundingBox;
            }

            // The first thickness ever set is kept as the base used when rescaling points.
            if (this.initialBorderWidth == -1)
                this.initialBorderWidth = thickness;
        }

        /// <summary>
        /// Sets the points collection.
        /// </summary>
        /// <param name="points">The points.</param>
        private void SetPointsCollection(List<List<float>> points, float pageHeight)
        {
            foreach (var list in points)
            {
                List<float> p = new List<float>();
                // The loop stops one short, so an unpaired trailing value in a stroke is dropped.
                for (int index = 0; index < list.Count - 1; index += 2)
                {
                    var X = list[index];
                    // The y value is flipped against the page height.
                    var Y = pageHeight - list[index + 1];
                    p.Add(X);
                    p.Add(Y);
                }

                this.pointsCollection?.Add(p);
            }
        }

        internal void SetRotatedPointsCollection(List<List<float>>? pointsCollection)
        {
            // The list passed in becomes both the working points and the resize base.
            // initialPoints is then replaced with a shallow copy.
            this.pointsCollection = this.initialPoints = pointsCollection;
            RectF bounds = this.CalculateBoundsFromPoints();
            SetBounds(bounds);
            this.InitialBounds = bounds;
            this.initialPoints = new List<List<float>>(this.pointsCollection!);
        }
        #endregion
    }
}

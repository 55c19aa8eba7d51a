using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Pdf;
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Maui.PdfViewer.Internal;
using System.Resources;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a free text annotation in a PDF document.
    /// </summary>
    /// <remarks>
    /// The <see cref="FreeTextAnnotation"/> provides functionality to add, modify, and remove free text annotations within a PDF document.
    /// </remarks>
    /// <seealso cref="Annotation" />
    public class FreeTextAnnotation : Annotation
    {
        #region private property

        /// <summary>
        /// Gets or sets a value indicating whether this instance is new.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is new; otherwise, <c>false</c>.
        /// </value>
        internal bool IsNewlyAdded { get; set; } = false;
        #endregion
        #region Feilds

        /// Font Size for the free text annotation.
        private double fontSize;

        /// Border thickness of the free text annotation.
        private float borderThickness;

        /// Indicates whether the free text annotation has been converted to a label annotation.
        private bool isConvertedToLabel = false;

        /// The text.
        private string text = string.Empty;

        private Color borderColor = Colors.Transparent;

        #endregion
        #region internal properties

        /// <summary>
        /// Gets a value indicating whether this instance has been converted to a label annotation.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has been converted to a label annotation; otherwise, <c>false</c>.
        /// </value>
        internal bool IsChangedToLabel => isConvertedToLabel;

        /// <summary>
        /// Gets or sets the rotation.
        /// </summary>
        /// <value>
        /// The rotation.
        /// </value>
        internal double FreeTextRotation { get; set; }
        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the font size of the free text annotation.
        /// </summary>
        /// <value>
        /// The font size.
        /// </value>
        /// <remarks>
        /// The <see cref="FontSize"/> property determines the size of the text in the annotation. Increasing this value will make the text larger, while decreasing it will make the text smaller.
        /// </remarks>
        public double FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                // Assigning the current value raises no events. A true result from
                // OnPropertyChanging cancels the change and leaves the field as it was.
                if (this.fontSize != value)
                {
                    var e = OnPropertyChanging(nameof(this.FontSize));
                    if (!e)
                    {
                        var oldvalue = this.fontSize;
                        this.fontSize = value;
                        // The changed event carries the old and new values so listeners can
                        // compare them or undo the change.
                        OnPropertyChanged(nameof(this.FontSize), oldvalue, this.fontSize);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the border color of the free text annotation.
        /// </summary>
        /// <value>
        /// The border color.
        /// </value>
        /// <remarks>
        /// The <see cref="BorderColor"/> property determines the color of the border of the annotation. This property is particularly useful for highlighting annotations.
        /// </remarks>
        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                // Same rule as FontSize: an unchanged value is ignored, and a cancelled change
                // keeps the old colour.
                if (this.borderColor != value)
                {
                    var e = OnPropertyChanging(nameof(this.BorderColor));
                    if (!e)
                    {
                        var oldvalue = this.borderColor;
                        this.borderColor = value;
                        OnPropertyChanged(nameof(this.BorderColor), oldvalue, this.borderColor);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the border width of the free text annotation.
        /// </summary>
        /// <value>
        /// The border width.
        /// </value>
        /// <remarks>
        /// The <see cref="BorderWidth"/> property determines the thickness of the border of the annotation. This property is particularly useful for the annotations.
        /// </remarks>
        public float BorderWidth
        {
            get
            {
                return this.borderThickness;
            }
            set
            {
                // Same rule as FontSize: an unchanged value is ignored, and a cancelled change
                // keeps the old width.
                if (this.borderThickness != value)
                {
                    var e = OnPropertyChanging(nameof(this.BorderWidth));
                    if (!e)
                    {
                        var oldvalue = this.borderThickness;
                        this.borderThickness = value;
                        OnPropertyChanged(nameof(this.BorderWidth), oldvalue, this.borderThickness);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the free text annotation.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        /// <remarks>
        /// The <see cref="Text"/> property determines the text content of the annotation.
        /// </remarks>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                // The string compare is by value, so setting equal text raises no events.
                if (this.text != value)
                {
                    var e = OnPropertyChanging(nameof(this.Text));
                    if (!e)
                    {
                        var oldvalue = this.text;
                        this.text = value;
                        OnPropertyChanged(nameof(this.Text), oldvalue, this.text);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the bounds of the free text annotation.
        /// </summary>
        /// <value>
        /// The bounds of the free text annotation.
        /// </value>
        /// <remarks>
        /// The <see cref="Bounds"/> property determines the rectangle bounds of the annotation.
        /// </remarks>
        public RectF Bounds
        {
            get
            {
                return this.BoundingBox;
            }

            set
            {
                // Bounds is a view over BoundingBox, so any write to BoundingBox elsewhere shows
                // up here without raising these events.
                if (this.BoundingBox != value)
                {
                    var e = OnPropertyChanging(nameof(this.Bounds));
                    if (!e)
                    {
                        var oldValue = this.BoundingBox;
                        this.BoundingBox = value;
                        OnPropertyChanged(nameof(this.Bounds), oldValue, this.BoundingBox);
                    }
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FreeTextAnnotation" /> class.
        /// </summary>
        /// <param name="annotationText">The annotation text.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="rect">The annotation bounds.</param>
        public FreeTextAnnotation(string annotationText, int pageNumber, RectF rect)
        {
            // The bounds are set without events, while Text below goes through the public setter.
            this.SetBounds(rect);
            this.PageNumber = pageNumber;
            // The field starts as an empty string, so any non-empty text raises the changing and
            // changed events during construction.
            this.Text = annotationText;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Sets the size of the text.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetTextSize(float value)
        {
            // These internal setters write the fields directly and raise no events. They fit
            // loading existing values without reporting them as user changes.
            this.fontSize = value;
        }

        /// <summary>
        /// Sets the border thickness.
        /// </summary>
        /// <param name="x">The x.</param>
        internal void SetBorderThickness(float x)
        {
            this.borderThickness = x;
        }

        /// <summary>
        /// Sets the stroke color.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetBorderColor(Color value)
        {
            this.borderColor = value;
        }

        /// <summary>
        /// Sets the rotation.
        /// </summary>
        /// <param name="pageRotation">The page rotation.</param>
        internal void SetFreeTextRotation(PdfPageRotateAngle pageRotation)
        {
            // Only the 90, 180 and 270 page rotations map to an angle. Every other value gives 0.
            if (pageRotation == PdfPageRotateAngle.RotateAngle90)
                this.FreeTextRotation = 90;
            else if (pageRotation == PdfPageRotateAngle.RotateAngle270)
                this.FreeTextRotation = 270;
            else if (pageRotation == PdfPageRotateAngle.RotateAngle180)
                this.FreeTextRotation = 180;
            else
                this.FreeTextRotation = 0;
        }
        #endregion
    }
}

namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;
#if ANDROID
    using Android.Widget;
#endif

    /// <summary>
    /// Combo box widget view that used to render combo box field. 
    /// </summary>
    internal class ComboBoxWidgetView : FormWidgetView
    {
		#region Field

		private Label label;
        
        private PathF trianglePath;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets text in the Label.
		/// </summary>
		private string labelText = string.Empty;

        /// <summary>
        /// Sets the label text.
        /// </summary>
        internal string LabelText
        {
            set
            {
                if(labelText != value && this.label != null)
                {
                    this.labelText = value;
                    this.label.Text = this.labelText;
                    OnPropertyChanged();                   
                }
            }
        }

		/// <summary>
		/// Gets a Value indicating edit mode.
		/// </summary>
		private bool isInEditMode = false;

        /// <summary>
        /// Gets a Value indicating whether in edit mode.
        /// </summary>
        internal bool IsInEditMode
        {
            get => isInEditMode;
            set
            {
                if(isInEditMode != value)
                {
                    this.isInEditMode = value;
                    OnPropertyChanged();                  
                }
            }
        }

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBoxWidgetView"/> class.
		/// </summary>
		internal ComboBoxWidgetView(FormWidget widget) : base(widget)
        {
            this.Initialize();
        }

        /// <summary>
        /// Initializes field.
        /// </summary>
        private void Initialize()
        {
            label = new Label();

            label.LineBreakMode = LineBreakMode.NoWrap;
            label.Margin = new Thickness(2 * AnnotationConstants.PageSizeMultiplier, 0, 13 * AnnotationConstants.PageSizeMultiplier, 0);
            label.VerticalOptions = LayoutOptions.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            label.TextColor = Widget.ForeColor;
            if (this.Widget.Field is ComboBoxFormField comboBoxField)
            {
                LabelText = comboBoxField.SelectedItem;
            }
            this.Children.Add(label);
        }

        /// <summary>
        /// Raise OnSizeAllocated event.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (label != null)
            {
                label.FontSize = height * 0.5;
#if ANDROID
                if (label.Handler != null && label.Handler.PlatformView is TextView view)
                    view.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)label.FontSize);
#endif
            }
        }

        /// <summary>
        /// Triggers on field property changed. 
        /// </summary>
        internal override void OnFieldPropertyChanged(string propertyName)
        {
            base.OnFieldPropertyChanged(propertyName);

            if (propertyName == "SelectedItem" && this.Widget.Field is ComboBoxFormField comboBoxField)
            {
                DispatcherUtils.Dispatch(this, () => LabelText = comboBoxField.SelectedItem);
            }      
        }

        /// <summary>
        /// Draws the combo box view. 
        /// </summary>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            base.OnDraw(canvas, dirtyRect);

            if (trianglePath == null)
            {
                // Calculate coordinated for a triangle.
                float bottomPadding = (float)(4 * AnnotationConstants.PageSizeMultiplier);
                float swatchWidth = (float)(6 * AnnotationConstants.PageSizeMultiplier);
                float swatchLeftmost = (float)(5 * AnnotationConstants.PageSizeMultiplier);
                float topLeftX = (float)(Width - swatchLeftmost - swatchWidth);
                float topLeftY = ((float)Height - bottomPadding) / 2;
                float topRightX = (float)Width - swatchLeftmost;
                float topRightY = ((float)Height - bottomPadding) / 2;
                float rightIntermediateX = (float)(Width - swatchLeftmost - (swatchWidth / 2));
                float rightIntermediateY = (float)((Height) - (Height - bottomPadding) / 2);

                trianglePath = new PathF();
                trianglePath.MoveTo(topLeftX, topLeftY);
                trianglePath.LineTo(topRightX, topRightY);
                trianglePath.LineTo(rightIntermediateX, rightIntermediateY);
                trianglePath.LineTo(topLeftX, topLeftY);
            }

            trianglePath.Close();
            canvas.FillColor = Colors.Black;
            canvas.StrokeLineCap = LineCap.Round;
            canvas.FillPath(trianglePath);
        }

        /// <summary>
        /// Triggers on tap.
        /// </summary>
        internal override void OnTap(Point point)
        {
        }

        /// <summary>
        /// Disposes the combo box view.
        /// </summary>
        internal void Dispose()
        {
            this.Children.Clear();
            base.Clear();
            base.Dispose();
        }

        #endregion
    }
}

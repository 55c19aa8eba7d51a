using System;
using Syncfusion.Maui.Core;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Core.Annotations;
using Syncfusion.Maui.Graphics.Internals;
using Shapes = Microsoft.Maui.Controls.Shapes;

#if NETSTANDARD
using Microsoft.Maui;
#endif
namespace Syncfusion.Maui.PdfViewer
{
    internal class AnnotationContainerExt : AnnotationContainer, ILongPressGestureListener, IDoubleTapGestureListener
    {
        #region Fields
        private Point longPressedPoint = Point.Zero;
        internal InteractiveGraphicsView activeFreeText = null;
        private AnnotationMode annotationMode;
        private PageLayoutMode pageLayoutMode;
        private AnnotationCanvas annotationCanvas;
        private ViewportManager viewportManager;
        #endregion

        #region Events

        internal event EventHandler<TapEventArgs> Tapped;

        internal event EventHandler<TapEventArgs> OnTapToAddSignature;

        internal event EventHandler<PointerEventArgs> Touched;

        #endregion

        #region Properties

        internal new int PageNumber { get; set; }

        internal AnnotationSettings Settings { get; private set; }

        internal override bool IsZooming
        {
            get
            {
                var parent = this.Parent as PdfPageView;
                if (parent != null)
                    return parent.IsZoomStarted;
                return false;
            }
        }

        internal override double PageSizeMultiplier
        {
            get
            {
                return AnnotationConstants.PageSizeMultiplier;
            }
        }

        internal override bool CanMoveSelectedAnnotation
        {
            get
            {
                if (SelectedAnnotationView is IAnnotationView selectedView && selectedView.Annotation != null && Settings != null)
                {
                    var annotation = selectedView.Annotation;
                    if (annotation is HighlightAnnotation || annotation is UnderlineAnnotation || annotation is StrikeOutAnnotation || annotation is SquigglyAnnotation)
                    {
                        return false;
                    }
                    else if (Settings.CanEdit(annotation))
                    {
                        if (annotation is InkAnnotation inkAnnotation && inkAnnotation.IsSignature && inkAnnotation.IsFormFieldSignature)
                        {
                            return !inkAnnotation.IsOnReadOnlySignatureField;
                        }
                        else if (annotation is StampAnnotation stampAnnotation && stampAnnotation.IsSignature && stampAnnotation.IsFormFieldSignature)
                        {
                            return !stampAnnotation.IsOnReadOnlySignatureField;
                        }
                        else
                            return Settings.CanEdit(annotation);
                    }
                    else
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        internal override bool CanResizeSelectedAnnotation
        {
            get
            {
                if (SelectedAnnotationView is IAnnotationView selectedView && selectedView.Annotation != null)
                {
                    var annotation = selectedView.Annotation;
                    if (annotation is StickyNoteAnnotation)
                    {
                        return false;
                    }
                    else
                        return true;
                }

                return true;
            }
        }

        internal override float ZoomFactor
        {
            get
            {
                return (float)AnnotationConstants.ZoomFactor;
            }
        }
        /// <inheritdoc/>
        internal override Microsoft.Maui.Graphics.Size AnnotationMaxSize
        {
            get { return AnnotationConstants.DefaultMaximumSize; }
        }

        /// <inheritdoc/>
        internal override Microsoft.Maui.Graphics.Size AnnotationMinimumSize
        {
            get
            {
                if (SelectedAnnotationView is IAnnotationView selectedView && selectedView.Annotation != null && Settings != null)
                {
                    var annotation = selectedView.Annotation;
                    if (annotation is SquareAnnotation)
                        return Settings.Square.MinimumSize;
                    else if (annotation is LineAnnotation line)
                    {
                        if (line.LineEndingStyle == LineEndingStyle.None)
                            return Settings.Line.MinimumSize;
                        else
                            return Settings.Arrow.MinimumSize;
                    }
                    else if (annotation is CircleAnnotation) return Settings.Circle.MinimumSize;
                    else if (annotation is InkAnnotation) return Settings.Ink.MinimumSize;
                    else if (annotation is StampAnnotation) return Settings.Stamp.MinimumSize;
                }

                return AnnotationConstants.DefaultMinimumSize;
            }
        }

        internal override bool IsStylusMode
        {
            get
            {
                return Settings?.Ink.TouchScreenInputMode == TouchScreenInputMode.Stylus;
            }
        }
        internal PageLayoutMode PageLayoutMode
        {
            get
            {
                return this.pageLayoutMode;
            }

            set
            {
                if (this.pageLayoutMode != value)
                    this.pageLayoutMode = value;
            }
        }

        internal bool IsHyperlinkClickHandled
        {
            get;
            private set;
        }

        #endregion

        #region Constructor
        internal AnnotationContainerExt(int pageNumber, AnnotationSettings settings)
        {
            PageNumber = pageNumber;
            Settings = settings;
        }
        #endregion

        #region Methods

        internal void AssignViewportManager(ViewportManager viewport)
        {
            viewportManager = viewport;
        }

        FormWidgetView GetFormWidgetView(FormWidget widget)
        {
            FormWidgetView formItemView = null;
            if (widget.Field is TextFormField)
            {
                formItemView = new TextBoxWidgetView(widget);
            }
            else if (widget.Field is ComboBoxFormField)
            {
                formItemView = new ComboBoxWidgetView(widget);
            }
            else if (widget.Field is RadioButtonFormField)
            {
                if (widget is RadioButtonWidget radioButtonwidget)
                    formItemView = new RadioButtonWidgetView(radioButtonwidget);
            }
            else if (widget.Field is CheckboxFormField)
            {
                formItemView = new CheckboxWidgetView(widget);
            }
            else if (widget.Field is ListBoxFormField)
            {
                formItemView = new ListBoxWidgetView(widget);
            }
            else if (widget.Field is SignatureFormField)
            {
                formItemView = new SignatureWidgetView(widget);
            }
            else if (widget.Field is ButtonFormField)
            {
                formItemView = new ButtonItemView(widget);
            }

            return formItemView;
        }

        float GetComboBoxListViewHeight(ComboBoxFormField comboBoxField)
        {
            float height = comboBoxField.Items.Count() * 25;
            if (height > FormConstants.MaxComboBoxListViewHeight)
            {
                height = (float)FormConstants.MaxComboBoxListViewHeight;
            }

            return height;
        }

        Rect GetComboBoxListViewBounds(FormField field, Rect fieldBounds)
        {
            Rect listViewBounds = Rect.Zero;
            if (field is ComboBoxFormField comboBoxField)
            {
                float height = GetComboBoxListViewHeight(comboBoxField);
                listViewBounds = new Rect(fieldBounds.X, fieldBounds.Y + fieldBounds.Height, fieldBounds.Width, height);

                if (this.Parent is PdfPageView pageView)
                {
                    if (pageView.Height - (fieldBounds.Y + fieldBounds.Height) < FormConstants.MiniComboBoxListViewHeight && height >= FormConstants.MiniComboBoxListViewHeight)
                    {
                        listViewBounds = new Rect(fieldBounds.X, fieldBounds.Y - height, fieldBounds.Width, height);
                    }
                }
            }

            return listViewBounds;
        }

        internal void AddFormWidget(FormWidget widget)
        {
            // Create form item view based on its formfield type,
            var formItemView = GetFormWidgetView(widget);

            // set bounds for the form item view.
            if (formItemView != null)
            {
                var factor = AnnotationConstants.PageSizeMultiplier;
                var left = widget.Bounds.X * factor;
                var top = widget.Bounds.Y * factor;
                var width = widget.Bounds.Width * factor;
                var height = widget.Bounds.Height * factor;
                Rect uiBounds = new Rect(left, top, width, height);

                // Add form item view to the annotation container.
                if (formItemView != null)
                {
                    DispatcherUtils.Dispatch(this, () =>
                    {
                        this.Children.Add(formItemView);
                        AbsoluteLayout.SetLayoutBounds(formItemView, uiBounds);
                    });
                }
            }
        }

        internal void AddAnnotation(Annotation annotation)
        {
            // Create annotation view based on its annotation type,
            InteractiveGraphicsView annotationView = null;
            if (annotation is SquareAnnotation squareAnnotation)
            {
                annotationView = new SquareAnnotationView(squareAnnotation, Settings);
            }
            else if (annotation is CircleAnnotation circleAnnotation)
            {
                annotationView = new CircleAnnotationView(circleAnnotation, Settings);
            }
            else if (annotation is LineAnnotation lineAnnotation)
            {
                var shapeType = lineAnnotation.LineEndingStyle == LineEndingStyle.None ? ShapeType.Line : ShapeType.Arrow;
                annotationView = new LineAnnotationView(lineAnnotation, shapeType, Settings);
            }
            else if (annotation is PolylineAnnotation polylineAnnotation)
            {
                annotationView = new PolylineAnnotationView(polylineAnnotation, Settings);
            }
            else if (annotation is PolygonAnnotation polygonAnnotation)
            {
                annotationView = new PolygonAnnotationView(polygonAnnotation, Settings);
            }
            else if (annotation is InkAnnotation inkAnnotation)
            {
                annotationView = new InkAnnotationView(inkAnnotation, Settings);
            }
            else if (annotation is StampAnnotation stampAnnotation)
            {
                annotationView = new StampAnnotationView(stampAnnotation, Settings);
            }
            else if (annotation is HighlightAnnotation || annotation is StrikeOutAnnotation || annotation is UnderlineAnnotation || annotation is SquigglyAnnotation)
            {
                annotationView = new TextMarkupAnnotationView(annotation, Settings);
            }
            else if (annotation is StickyNoteAnnotation stickyNote)
            {
                annotationView = new StickyNoteAnnotationView(stickyNote, Settings);
            }
            else if (annotation is FreeTextAnnotation freeText)
            {
                var lastFreeText = activeFreeText as FreeTextView;
                if (lastFreeText != null)
                    DisableEditingMode(lastFreeText);
                if (viewportManager != null && Settings != null)
                    annotationView = new FreeTextAnnotationView(freeText, Settings, viewportManager);
                activeFreeText = annotationView;
            }
            // set bounds for the annotation view based on its annotation bounds.
            if (annotationView != null)
            {
                var factor = AnnotationConstants.PageSizeMultiplier;
                var selectionMargin = AnnotationConstants.SelectionBorderMargin;
                if (annotation != null)
                {
                    var annotationBounds = annotation.BoundingBox;
                    if (!annotationBounds.IsEmpty)
                    {
                        double uiLeft;
                        double uiTop;
                        double uiWidth;
                        double uiHeight;

                        if (annotation is HighlightAnnotation || annotation is StrikeOutAnnotation || annotation is UnderlineAnnotation || annotation is SquigglyAnnotation)
                        {
                            double zoomFactor = 1;
                            if (AnnotationConstants.ZoomFactor > 1)
                            {
                                zoomFactor = AnnotationConstants.ZoomFactor;
                            }
                            selectionMargin = (int)(selectionMargin / zoomFactor);
                            uiLeft = annotationBounds.X * factor - selectionMargin;
                            uiTop = annotationBounds.Y * factor - selectionMargin;
                            if (zoomFactor >= 1 && (annotation is SquigglyAnnotation || annotation is HighlightAnnotation || annotation is UnderlineAnnotation || annotation is StrikeOutAnnotation))
                            {
                                annotationView.Scale = 1 / zoomFactor;
                                uiWidth = ((annotationBounds.Width * factor) + 2 * selectionMargin) * zoomFactor;
                                uiHeight = ((annotationBounds.Height * factor) + 2 * selectionMargin) * zoomFactor;
                            }
                            else
                            {
                                uiWidth = (annotationBounds.Width * factor) + 2 * selectionMargin;
                                uiHeight = (annotationBounds.Height * factor) + 2 * selectionMargin;
                            }
                        }
                        else
                        {
                            double zoomFactor = 1;
                            if (AnnotationConstants.ZoomFactor > 1)
                            {
                                zoomFactor = AnnotationConstants.ZoomFactor;
                            }
                            double moveBound = -selectionMargin;
                            if (annotation is InkAnnotation inkAnnotation)
                                moveBound = ((inkAnnotation.BorderWidth / 2) * factor) - selectionMargin;
                            else if (annotation is ShapeAnnotation shapeAnnotation)
                                moveBound = ((shapeAnnotation.BorderWidth / 2) * factor) - selectionMargin;
                            uiLeft = (annotationBounds.X * factor) + moveBound;
                            uiTop = (annotationBounds.Y * factor) + moveBound;
                            if (zoomFactor >= 1 && (annotation is InkAnnotation || annotation is ShapeAnnotation))
                            {
                                annotationView.Scale = 1 / zoomFactor;
                                uiWidth = ((((annotationBounds.Width) * factor) - 2 * moveBound)) * zoomFactor;
                                uiHeight = ((((annotationBounds.Height) * factor) - 2 * moveBound)) * zoomFactor;
                            }
                            else
                            {
                                uiWidth = ((annotationBounds.Width) * factor) - 2 * moveBound;
                                uiHeight = ((annotationBounds.Height) * factor) - 2 * moveBound;
                            }

                        }

                        var uiBounds = new Rect(uiLeft, uiTop, uiWidth, uiHeight);

                        // Add annotation view to the annotation container.
                        DispatcherUtils.Dispatch(this, () =>
                        {
                            if (annotationCanvas != null && this.Children.Contains(annotationCanvas))
                            {
                                var index = this.Children.IndexOf(annotationCanvas);
                                annotation.ZOrder = index;
                                this.AddAnnotationView(annotationView, uiBounds, index);
                                annotationView.PreserveQualityOnZoom(AnnotationConstants.ZoomFactor);
                            }
                            else
                            {
                                this.AddAnnotationView(annotationView, uiBounds, annotation.ZOrder);

                                if (annotation is StickyNoteAnnotation)
                                    annotationView.Scale = 1 / ZoomFactor;
                            }

                            if (annotation.IsSelected)
                                Select(annotationView, true);
                        });
                    }
                    else
                    {
                        // To render the signature annotation. 
                        if (annotation is StampAnnotation stamp && stamp.IsSignature)
                        {
                            DispatcherUtils.Dispatch(this, () =>
                            {
                                int zOrder = GetChildIndex(annotation.ZOrder);
                                this.Children.Insert(zOrder, annotationView);

                                var size = annotationView.Measure(double.PositiveInfinity, double.PositiveInfinity);
                                double left = stamp.Position.X * factor;
                                double top = stamp.Position.Y * factor;
                                double width = size.Request.Width;
                                double height = size.Request.Height;
                                AbsoluteLayout.SetLayoutBounds(annotationView, new Rect((left - width / 2), (top - height / 2), width, height));

                                width = (size.Request.Width - 2 * selectionMargin) / factor;
                                height = (size.Request.Height - 2 * selectionMargin) / factor;

                                if (!stamp.IsFormFieldSignature)
                                {
                                    left = stamp.Position.X - width / 2;
                                    top = stamp.Position.Y - height / 2;
                                }
                                else
                                    left = top = 0;

                                stamp.SetBounds(new RectF((float)left, (float)top, (float)width, (float)height));

                                if (annotation.IsSelected)
                                    Select(annotationView, true);
                            });
                        }
                    }

                    if (annotation.Hidden)
                        annotationView.IsVisible = false;
                }
            }
        }

        internal void SelectAnnotation(Annotation annotation)
        {
            var annotationView = GetAnnotationView(annotation);
            if (annotationView is InteractiveGraphicsView interactiveView)
            {
                this.Select(interactiveView, false);
            }
        }

        internal void DeselectAnnotation(Annotation annotation)
        {
            var annotationView = GetAnnotationView(annotation);
            if (annotationView is InteractiveGraphicsView interactiveView)
            {
                this.Deselect(interactiveView);
            }
        }

        public void RemoveAnnotation(Annotation annotation)
        {
            var removeView = GetAnnotationView(annotation) as View;
            if (removeView != null)
            {
                this.Children.Remove(removeView);
            }
        }

        internal IAnnotationView GetAnnotationView(Annotation annotation)
        {
            var child = this.Children.Where(x => (x is IAnnotationView annotationView && annotationView.Annotation == annotation)).FirstOrDefault();
            if (child is IAnnotationView view)
            {
                return view;
            }
            return null;
        }
        internal void InkEraserThicknessChanged()
        {
            if (this.InkEraserView != null && Settings != null)
            {
                float x = (float)this.InkEraserView.Bounds.X;
                float y = (float)this.InkEraserView.Bounds.Y;
                float width = Settings.InkEraser.Thickness;
                float height = Settings.InkEraser.Thickness;
                AbsoluteLayout.SetLayoutBounds(this.InkEraserView, new RectF(x, y, width, height));
                this.InkEraserView.PreserveQualityOnZoom(ZoomFactor);
                this.InkEraserView.Thickness = Settings.InkEraser.Thickness;
                this.InkEraserView.InvalidateDrawable();
            }

        }

        internal void SetAnnotationMode(AnnotationMode mode, InkAnnotation inkAnnotation = null)
        {
            if (this.annotationMode != mode)
            {
                if (Children.FirstOrDefault(child => child is ComboBoxWidgetView comboBoxWidget && comboBoxWidget.IsInEditMode) is IView view && view is ComboBoxWidgetView widgetView)
                    widgetView.IsInEditMode = false;

                if (mode == AnnotationMode.InkEraser && Settings != null)
                {
                    this.AddInkEraserView(Settings.InkEraser.Thickness);
                }
                else if (mode != AnnotationMode.InkEraser && this.annotationMode == AnnotationMode.InkEraser)
                {
                    this.RemoveInkEraserView();
                }

                this.annotationMode = mode;

                switch (mode)
                {
                    case AnnotationMode.None:
                    case AnnotationMode.Highlight:
                    case AnnotationMode.Underline:
                    case AnnotationMode.StrikeOut:
                    case AnnotationMode.Squiggly:
                    case AnnotationMode.InkEraser:
                    case AnnotationMode.FreeText:
                    case AnnotationMode.Stamp:
                    case AnnotationMode.StickyNote:
                    case AnnotationMode.Signature:
                        this.IsDrawingModeOn = false;
                        this.EndDrawingAnnotation();
                        break;
                    default:
                        this.IsDrawingModeOn = true;
                        this.StartDrawingAnnotation(mode, inkAnnotation);
                        break;
                }
            }
        }

        internal void StartDrawingAnnotation(AnnotationMode mode, InkAnnotation inkAnnotation = null)
        {
            if (this.annotationCanvas != null && this.Children.Contains(this.annotationCanvas))
                this.Children.Remove(this.annotationCanvas);

            if (mode == AnnotationMode.Ink && Settings != null)
            {
                InkCanvasExt inkCanvas = new InkCanvasExt(Settings, inkAnnotation);
                inkCanvas.AnnotationDrawingCompleted += this.InkCanvas_AnnotationDrawingCompleted;
                annotationCanvas = inkCanvas;

                this.Children.Add(this.annotationCanvas);
            }
            else
            {
                var annotationType = ShapeType.Square;
                switch (mode)
                {
                    case AnnotationMode.Square:
                        annotationType = ShapeType.Square;
                        break;
                    case AnnotationMode.Circle:
                        annotationType = ShapeType.Circle;
                        break;
                    case AnnotationMode.Line:
                        annotationType = ShapeType.Line;
                        break;
                    case AnnotationMode.Arrow:
                        annotationType = ShapeType.Arrow;
                        break;
                    case AnnotationMode.Polyline:
                        annotationType = ShapeType.Polyline;
                        break;
                    case AnnotationMode.Polygon:
                        annotationType = ShapeType.Polygon;
                        break;
                }
                if (Settings!=null)
                {
                    ShapeCanvasExt shapeCanvas = new ShapeCanvasExt(Settings, annotationType);
                    shapeCanvas.AnnotationDrawingCompleted += this.ShapeCanvas_AnnotationDrawingCompleted;
                    annotationCanvas = shapeCanvas;

                    this.Children.Add(this.annotationCanvas);
                }
            }
        }

        void InkCanvas_AnnotationDrawingCompleted(object sender, AnnotationEventArgs e)
        {
            if (e.Annotation != null)
                e.Annotation.PageNumber = this.PageNumber;

            this.AddAnnotation(e.Annotation);

            this.OnAnnotationViewAdded(GetAnnotationView(e.Annotation) as InteractiveGraphicsView);
        }

        internal void ResetInkCanvas()
        {
            if (this.annotationCanvas is InkCanvasExt inkCanvas && this.annotationMode == AnnotationMode.Ink)
            {
                inkCanvas.Reset();
            }
        }

        internal void ChangeHighlightProperty(Annotation annotation)
        {
            this.RemoveAnnotation(annotation);
            this.AddAnnotation(annotation);
        }

        internal void UpdateAnnotationView(Annotation annotation, string propertyName)
        {
            var annotationView = GetAnnotationView(annotation) as InteractiveGraphicsView;
            float factor = (float)AnnotationConstants.PageSizeMultiplier;
            if (propertyName == "Hidden")
            {
                if (annotationView != null && annotation != null)
                {
                    if (annotation.IsSelected)
                        DeselectAnnotation(annotation);
                    annotationView.IsVisible = !annotation.Hidden;
                }
            }

            if (annotation is StampAnnotation && (annotation as StampAnnotation).IsSignature && propertyName == "SignatureBounds")
                this.UpdateAnnotationBounds(annotation);

            if (propertyName == "BoundingBox")
            {
                if (annotation != null)
                    this.UpdateAnnotationBounds(annotation);

                if (annotationView is ShapeDrawableView shapeDrawableView)
                {
                    if (annotation is LineAnnotation lineAnnotation)
                    {
                        if (lineAnnotation.ChangingBounds.HasValue)
                        {
                            var deltaX = lineAnnotation.BoundingBox.X - lineAnnotation.ChangingBounds.Value.X;
                            var deltaY = lineAnnotation.BoundingBox.Y - lineAnnotation.ChangingBounds.Value.Y;
                            var changingPoints = new float[4];
                            changingPoints[0] = lineAnnotation.ChangingPoints[0];
                            changingPoints[1] = lineAnnotation.ChangingPoints[1];
                            changingPoints[2] = lineAnnotation.ChangingPoints[2];
                            changingPoints[3] = lineAnnotation.ChangingPoints[3];
                            lineAnnotation.Points[0] = (float)(lineAnnotation.ChangingPoints[0] + deltaX);
                            lineAnnotation.Points[1] = (float)(lineAnnotation.ChangingPoints[1] + deltaY);
                            lineAnnotation.Points[2] = (float)(lineAnnotation.ChangingPoints[2] + deltaX);
                            lineAnnotation.Points[3] = (float)(lineAnnotation.ChangingPoints[3] + deltaY);
                            lineAnnotation.ChangingPoints = changingPoints;
                            shapeDrawableView.LinePoints = new float[] { (float)((lineAnnotation.Points[0]) * factor), (float)((lineAnnotation.Points[1]) * factor), (float)((lineAnnotation.Points[2]) * factor), (float)((lineAnnotation.Points[3]) * factor) };
                        }
                    }
                    else if (annotation is PolylineAnnotation polylineAnnotation)
                    {
                        if (polylineAnnotation.ChangingBounds.HasValue)
                        {
                            var deltaX = polylineAnnotation.BoundingBox.X - polylineAnnotation.ChangingBounds.Value.X;
                            var deltaY = polylineAnnotation.BoundingBox.Y - polylineAnnotation.ChangingBounds.Value.Y;
                            var changingPoints = new List<PointF>();
                            changingPoints.AddRange(polylineAnnotation.ChangingPoints);

                            for (int i = 0; i < changingPoints.Count; i++)
                            {
                                polylineAnnotation.Points[i] = new PointF(((changingPoints[i].X) + deltaX), (float)(changingPoints[i].Y) + deltaY);
                            }
                            polylineAnnotation.ChangingPoints = changingPoints;
                            var points = new List<PointF>();
                            for (int i = 0; i < changingPoints.Count; i++)
                            {
                                points.Add(new PointF((float)((polylineAnnotation.Points[i].X) * factor), (float)((polylineAnnotation.Points[i].Y) * factor)));
                            }
                            shapeDrawableView.PolylinePoints = points;
                        }
                    }
                    else if (annotation is PolygonAnnotation polygonAnnotation)
                    {
                        if (polygonAnnotation.ChangingBounds.HasValue)
                        {
                            var deltaX = polygonAnnotation.BoundingBox.X - polygonAnnotation.ChangingBounds.Value.X;
                            var deltaY = polygonAnnotation.BoundingBox.Y - polygonAnnotation.ChangingBounds.Value.Y;
                            var changingPoints = new List<PointF>();
                            changingPoints.AddRange(polygonAnnotation.ChangingPoints);

                            for (int i = 0; i < changingPoints.Count; i++)
                            {
                                polygonAnnotation.Points[i] = new PointF((float)((changingPoints[i].X) + deltaX), (float)((changingPoints[i].Y) + deltaY));
                            }
                            polygonAnnotation.ChangingPoints = changingPoints;
                            var points = new List<PointF>();
                            for (int i = 0; i < changingPoints.Count; i++)
                            {
                                points.Add(new PointF((polygonAnnotation.Points[i].X) * factor, (polygonAnnotation.Points[i].Y) * factor));
                            }
                            shapeDrawableView.PolylinePoints = points;
                        }
                    }
                }
            }
            else if (annotationView != null)
            {
                if (annotation is InkAnnotation inkAnnotation && propertyName == "PointsCollection")
                {
                    // The UI points are calculated based on PDFPageSize / ImageSize ratio.
                    List<List<float>> inkPointsCollection = new List<List<float>>();
                    foreach (var inkPoints in inkAnnotation.PointsCollection ?? new List<List<float>>())
                    {
                        List<float> points = new List<float>();
                        for (int i = 0; i < inkPoints.Count; i++)
                            points.Add(inkPoints[i] * (float)AnnotationConstants.PageSizeMultiplier);
                        inkPointsCollection.Add(points);
                    }

                    (annotationView as InkDrawableView)?.SetPointsCollection(inkPointsCollection);
                    annotationView.InvalidateDrawable();

                    var selectionMargin = AnnotationConstants.SelectionBorderMargin;
                    var annotationBounds = annotation.BoundingBox;
                    var moveBound = ((inkAnnotation.BorderWidth / 2) * factor) - selectionMargin;
                    var uiLeft = (annotationBounds.X * factor) + moveBound;
                    var uiTop = (annotationBounds.Y * factor) + moveBound;
                    double uiWidth, uiHeight;
                    if (ZoomFactor >= 1)
                    {
                        uiWidth = (float)(((annotationBounds.Width) * factor) - 2 * moveBound) / annotationView.Scale;
                        uiHeight = (float)(((annotationBounds.Height) * factor) - 2 * moveBound) / annotationView.Scale;
                    }
                    else
                    {
                        uiWidth = (float)((annotationBounds.Width) * factor) - 2 * moveBound;
                        uiHeight = (float)((annotationBounds.Height) * factor) - 2 * moveBound;
                    }
                    var uiBounds = new Rect(uiLeft, uiTop, uiWidth, uiHeight);
                    if (annotationView is InkAnnotationView inkView)
                        inkView.InitialBounds = uiBounds;
                }
                else if (annotation is LineAnnotation lineAnnotation && propertyName=="Points")
                {
                    lineAnnotation.UpdateBounds();
                    this.UpdateAnnotationBounds(annotation);
                    lineAnnotation.ChangingPoints = lineAnnotation.Points;
                    lineAnnotation.ChangingBounds = lineAnnotation.BoundingBox;
                    if (annotationView is ShapeDrawableView drawableView)
                        drawableView.LinePoints = new float[] { (float)((lineAnnotation.Points[0]) * factor), (float)((lineAnnotation.Points[1]) * factor), (float)((lineAnnotation.Points[2]) * factor), (float)((lineAnnotation.Points[3]) * factor) };
                }
                else if (annotation is PolylineAnnotation polylineAnnotation && propertyName=="Points")
                {
                    polylineAnnotation.UpdateBounds();
                    this.UpdateAnnotationBounds(annotation);
                    polylineAnnotation.ChangingBounds = polylineAnnotation.BoundingBox;
                    polylineAnnotation.ChangingPoints = polylineAnnotation.Points;
                    var points = new List<PointF>();
                    if (annotationView is ShapeDrawableView shapeDrawView && shapeDrawView.PolylinePoints!=null)
                    {
                        for (int i = 0; i < polylineAnnotation.Points.Count; i++)
                            points.Add(new PointF((polylineAnnotation.Points[i].X) * factor, (polylineAnnotation.Points[i].Y) * factor));
                        shapeDrawView.PolylinePoints = points;
                    }
                    annotationView.InvalidateDrawable();
                }

                else if (annotation is PolygonAnnotation polygonAnnotation && propertyName!="MarkAnnotationViewDirty")
                {
                    if (propertyName == "Points")
                    {
                        polygonAnnotation.UpdateBounds();
                        this.UpdateAnnotationBounds(annotation);
                        polygonAnnotation.ChangingBounds = polygonAnnotation.BoundingBox;
                        polygonAnnotation.ChangingPoints = polygonAnnotation.Points;
                        var points = new List<PointF>();
                        if (annotationView is ShapeDrawableView shapeDrawView && shapeDrawView.PolylinePoints != null)
                        {
                            for (int i = 0; i < polygonAnnotation.Points.Count; i++)
                                points.Add(new PointF((polygonAnnotation.Points[i].X) * factor, (polygonAnnotation.Points[i].Y) * factor));
                            shapeDrawView.PolylinePoints = points;
                        }
                        annotationView.InvalidateDrawable();
                    }
                    else if (propertyName == "BorderStyle")
                    {
                        if (annotationView is ShapeDrawableView shapeDrawView)
                        {
                            shapeDrawView.BorderStyle = polygonAnnotation.BorderStyle;
                        }
                        annotationView.InvalidateDrawable();
                    }
                    else if (propertyName == "BorderWidth")
                    {
                        polygonAnnotation.UpdateBounds();
                        this.UpdateAnnotationBounds(annotation);
                    }
                    else
                        annotationView.InvalidateDrawable();
                }

                else if (annotation is LineAnnotation lineAnnotation1 && propertyName=="BorderWidth")
                {
                    lineAnnotation1.UpdateBounds();
                    this.UpdateAnnotationBounds(annotation);
                }
                else if (annotation is PolylineAnnotation polylineAnnotation1 && propertyName == "BorderWidth")
                {
                    polylineAnnotation1.UpdateBounds();
                    this.UpdateAnnotationBounds(annotation);
                }
                else if (annotation is SquareAnnotation squareAnnotation && propertyName=="BorderStyle")
                {
                    if (annotationView is ShapeDrawableView shapeDrawView)
                    {
                        shapeDrawView.BorderStyle = squareAnnotation.BorderStyle;
                    }
                    annotationView.InvalidateDrawable();
                }
                else if (annotation is HighlightAnnotation highlightAnnotation)
                {
                    var textMarkupAnnotationView = annotationView as TextMarkupAnnotationView;
                    if (propertyName == "Opacity" || propertyName == "Color")
                    {
                        for (int i = 0; i < textMarkupAnnotationView?.Children.Count; i++)
                        {
                            if (textMarkupAnnotationView.Children[i] is Shapes.Path textMarkupPath)
                            {
                                textMarkupPath.BackgroundColor = (annotation.Color).MultiplyAlpha(annotation.Opacity * 0.3f);
                            }
                        }
                    }
                    else if (propertyName == "IsLocked")
                    {
                        annotationView.InvalidateDrawable();
                    }
                    else if (propertyName == "MarkAnnotationViewDirty")
                    {
                        if (annotation.MarkAnnotationViewDirty)
                        {
                            if (textMarkupAnnotationView != null)
                            {
                                for (int i = textMarkupAnnotationView.Children.Count - 1; i >= 0; i--)
                                {
                                    if (textMarkupAnnotationView.Children[i] is Shapes.Path textMarkupPath)
                                        textMarkupAnnotationView.Children.RemoveAt(i);
                                }
                                textMarkupAnnotationView.DrawMarkupAnnotations(annotation);
                            }
                            if (ZoomFactor >= 1)
                                UpdateAnnotationBounds(annotation);
                            else
                            {
                                annotationView.Scale = 1;
                                UpdateAnnotationBounds(annotation);
                            }
                            annotationView.InvalidateDrawable();
                            annotationView.PreserveQualityOnZoom(AnnotationConstants.ZoomFactor);
                            annotation.SetMarkAnnotationViewDirty(false);
                        }
                    }
                }
                else if (annotation is UnderlineAnnotation || annotation is StrikeOutAnnotation)
                {
                    var textMarkupAnnotationView = annotationView as TextMarkupAnnotationView;
                    if (propertyName == "Opacity" || propertyName == "Color")
                    {
                        for (int i = 0; i < textMarkupAnnotationView?.Children.Count; i++)
                        {
                            if (textMarkupAnnotationView.Children[i] is Shapes.Line textMarkupLine)
                            {
                                textMarkupLine.BackgroundColor = (annotation.Color).MultiplyAlpha(annotation.Opacity);
                                textMarkupLine.Stroke = (annotation.Color).MultiplyAlpha(annotation.Opacity);
                            }
                        }
                    }
                    else if (propertyName == "IsLocked")
                    {
                        annotationView.InvalidateDrawable();
                    }
                    else if (propertyName == "MarkAnnotationViewDirty")
                    {
                        if (annotation.MarkAnnotationViewDirty)
                        {
                            if(textMarkupAnnotationView!=null)
                            {
                                for (int i = textMarkupAnnotationView.Children.Count - 1; i >= 0; i--)
                                {
                                    if (textMarkupAnnotationView.Children[i] is Shapes.Line || textMarkupAnnotationView.Children[i] is Shapes.Line)
                                        textMarkupAnnotationView.Children.RemoveAt(i);
                                }
                                textMarkupAnnotationView.DrawMarkupAnnotations(annotation);
                            }
                            if (ZoomFactor >= 1)
                                UpdateAnnotationBounds(annotation);
                            else
                            {
                                annotationView.Scale = 1;
                                UpdateAnnotationBounds(annotation);
                            }
                            annotationView.InvalidateDrawable();
                            annotationView.PreserveQualityOnZoom(AnnotationConstants.ZoomFactor);
                            annotation.SetMarkAnnotationViewDirty(false);
                        }
                    }
                }
                else if (annotation is SquigglyAnnotation squigglyAnnotation)
                {
                    var textMarkupAnnotationView = annotationView as TextMarkupAnnotationView;
                    if (propertyName == "Opacity" || propertyName == "Color")
                    {
                        for (int i = 0; i < textMarkupAnnotationView?.Children.Count; i++)
                        {
                            if (textMarkupAnnotationView.Children[i] is Shapes.Path textMarkupPath)
                            {
                                textMarkupPath.Stroke = (annotation.Color).MultiplyAlpha(annotation.Opacity);
                            }
                        }
                    }
                    else if (propertyName == "IsLocked")
                    {
                        annotationView.InvalidateDrawable();
                    }
                    else if (propertyName == "MarkAnnotationViewDirty")
                    {
                        if (annotation.MarkAnnotationViewDirty)
                        {
                            if (textMarkupAnnotationView != null)
                            {
                                for (int i = textMarkupAnnotationView.Children.Count - 1; i >= 0; i--)
                                {
                                    if (textMarkupAnnotationView.Children[i] is Shapes.Path textMarkupPath)
                                        textMarkupAnnotationView.Children.RemoveAt(i);
                                }
                                textMarkupAnnotationView.DrawMarkupAnnotations(annotation);
                            }
                            if (ZoomFactor >= 1)
                                UpdateAnnotationBounds(annotation);
                            else
                            {
                                annotationView.Scale = 1;
                                UpdateAnnotationBounds(annotation);
                            }
                            annotationView.InvalidateDrawable();
                            annotationView.PreserveQualityOnZoom(AnnotationConstants.ZoomFactor);
                            annotation.SetMarkAnnotationViewDirty(false);
                        }
                    }
                }
                else if (annotation is StickyNoteAnnotation annot)
                {
                    var stickyNoteView = annotationView as StickyNoteAnnotationView;
                    if (propertyName == "Opacity")
                    {
                        if (stickyNoteView?.Children.Count > 0)
                        {
                            if (stickyNoteView.Children[0] is Grid grid)
                            {
                                grid.Opacity = annotation.Opacity;
                            }
                        }
                    }
                    else if (propertyName == "Color")
                    {
                        if (stickyNoteView?.Children.Count > 0)
                        {
                            if (stickyNoteView.Children[0] is Grid grid)
                            {
                                if (grid.Children[0] is Shapes.Path path)
                                {
                                    path.Fill = annotation.Color;
                                }
                            }
                        }
                    }
                    else if (propertyName == "Icon")
                    {
                        if (stickyNoteView?.Children.Count > 0)
                        {
                            if (stickyNoteView.Children[0] is Grid grid)
                            {
                                stickyNoteView.Children.Remove(grid);
                                annot.Bounds = annot.GetDefualtStickyNoteSize();
                                stickyNoteView.Children.Add(stickyNoteView.GetStickyNoteView(annot));
                            }
                        }
                    }
                    else if (propertyName == "Position")
                    {
                        if (stickyNoteView?.Children.Count > 0)
                        {
                            this.UpdateAnnotationBounds(annot);
                        }
                    }
                    else if (propertyName == "IsLocked")
                    {
                        annotationView.InvalidateDrawable();
                    }
                }
                else if (annotation is FreeTextAnnotation freeText)
                {
                    var freeTextAnnotationView = annotationView as FreeTextAnnotationView;
                    if (freeTextAnnotationView?.Children.Count > 0)
                    {
                        if (freeTextAnnotationView.Children[0] is Border border)
                        {
                            if (border.Content is Frame labelFrame)
                            {
                                if (propertyName == "Color")
                                {
                                    if(labelFrame.Content is Label label)
                                    {
                                        label.TextColor = freeText.Color;
                                    }
                                    else if(labelFrame.Content is CustomizedEditor editor)
                                    {
                                        editor.TextColor = freeText.Color;
                                    }
                                }
                                else if (propertyName == "Text")
                                {
                                    if(labelFrame.Content is Label label)
                                    {
                                        label.Text = freeText.Text;
                                        freeTextAnnotationView.SetBoundsSilently(freeTextAnnotationView.GetConstraintTextBounds(label));
                                        this.UpdateAnnotationBounds(annotation);
                                    }
                                    else if(labelFrame.Content is CustomizedEditor editor)
                                    {
                                        editor.Text = freeText.Text;
                                        freeTextAnnotationView.SetBoundsSilently(freeTextAnnotationView.GetConstraintTextBounds(editor));
                                        this.UpdateAnnotationBounds(annotation);
                                    }
                                }
                                else if (propertyName == "FontSize")
                                {
                                    if(labelFrame.Content is Label label)
                                    {
                                        label.FontSize = freeText.FontSize * AnnotationConstants.PageSizeMultiplier;
                                    }
                                    else if(labelFrame.Content is CustomizedEditor editor)
                                    {
                                        editor.FontSize = freeText.FontSize * AnnotationConstants.PageSizeMultiplier;
                                    }
                                }
                                else if (propertyName == "BorderWidth")
                                {
                                    freeTextAnnotationView.Children.Remove(border);
                                    double borderWidth = (freeText.BorderWidth * AnnotationConstants.PageSizeMultiplier);
                                    border.StrokeThickness = borderWidth;
                                    if (border.Content is Label textLabel)
                                        textLabel.Padding = new Thickness(borderWidth, borderWidth, borderWidth, borderWidth);
                                    freeTextAnnotationView.Children.Add(border);
                                    annotationView.InvalidateDrawable();
                                    annotationView.PreserveQualityOnZoom(AnnotationConstants.ZoomFactor);
                                }
                                else if (propertyName == "BorderColor")
                                {
                                    border.Stroke = freeText.BorderColor;
                                }
                                else if (propertyName == "FillColor")
                                {
                                    labelFrame.BackgroundColor = freeText.FillColor;
                                    labelFrame.BorderColor = freeText.FillColor;
                                }
                                else if (propertyName == "Opacity")
                                {
                                    border.Opacity = freeText.Opacity;
                                }
                                else if (propertyName == "IsLocked")
                                {
                                    annotationView.InvalidateDrawable();
                                }
                                else if (propertyName == "MarkAnnotationViewDirty")
                                {
                                    if (annotation.MarkAnnotationViewDirty)
                                    {
                                        freeTextAnnotationView.Children.Remove(border);
                                        var borderWidth = freeText.BorderWidth * AnnotationConstants.PageSizeMultiplier * AnnotationConstants.ZoomFactor;
                                        border.StrokeThickness = borderWidth;
                                        freeTextAnnotationView.Children.Add(border);

                                        if (ZoomFactor >= 1)
                                        {
                                            border.Margin = new Thickness((AnnotationConstants.SelectionBorderMargin + AnnotationConstants.SelectionBorderThickness) * AnnotationConstants.ZoomFactor);
                                            if (labelFrame.Content is Label label)
                                            {
                                                label.Padding = new Thickness(5.0 * AnnotationConstants.ZoomFactor, 1.5 * AnnotationConstants.ZoomFactor);
                                            }
                                            if (labelFrame.Content is Label textLabel)
                                            {
                                                textLabel.Text = freeText.Text;
                                                textLabel.FontSize = freeText.FontSize * AnnotationConstants.PageSizeMultiplier * AnnotationConstants.ZoomFactor;
                                                this.UpdateAnnotationBounds(annotation);
                                            }
                                            else if (labelFrame.Content is CustomizedEditor editor)
                                            {
                                                editor.Text = freeText.Text;
                                                editor.FontSize = freeText.FontSize * AnnotationConstants.PageSizeMultiplier * AnnotationConstants.ZoomFactor;
                                                this.UpdateAnnotationBounds(annotation);
                                            }
                                        }
                                        else
                                        {
                                            border.Margin = new Thickness((AnnotationConstants.SelectionBorderMargin));
                                            if (labelFrame.Content is Label label)
                                            {
                                                label.Padding = new Thickness(5.0, 1.5);
                                            }
                                            if (labelFrame.Content is Label textLabel)
                                            {
                                                textLabel.Text = freeText.Text;
                                                textLabel.FontSize = freeText.FontSize * AnnotationConstants.PageSizeMultiplier;
                                                this.UpdateAnnotationBounds(annotation);
                                            }
                                            else if (labelFrame.Content is CustomizedEditor editor)
                                            {
                                                editor.Text = freeText.Text;
                                                editor.FontSize = freeText.FontSize * AnnotationConstants.PageSizeMultiplier;
                                                this.UpdateAnnotationBounds(annotation);
                                            }
                                            annotationView.Scale = 1;
                                            this.UpdateAnnotationBounds(annotation);
                                        }
                                        annotationView.InvalidateDrawable();
                                        annotationView.PreserveQualityOnZoom(AnnotationConstants.ZoomFactor);
                                        annotation.SetMarkAnnotationViewDirty(false);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (annotation is StampAnnotation stampAnnotation && stampAnnotation.View != null)
                        stampAnnotation.View.Opacity = stampAnnotation.Opacity;

                    if ((annotation is ShapeAnnotation && annotationView is ShapeAnnotationView) || (annotation is InkAnnotation && annotationView is InkAnnotationView))
                    {
                        if (ZoomFactor >= 1)
                            UpdateAnnotationBounds(annotation);
                        else
                        {
                            annotationView.Scale = 1;
                            UpdateAnnotationBounds(annotation);
                        }
                        annotationView.PreserveQualityOnZoom(AnnotationConstants.ZoomFactor);
                    }
                    annotationView.InvalidateDrawable();
                    if (propertyName == "MarkAnnotationViewDirty" && annotation != null && annotation.MarkAnnotationViewDirty)
                        annotation.SetMarkAnnotationViewDirty(false);
                }
            }
            else if (annotationView == null)
            {
                if (propertyName == "MarkAnnotationViewDirty" && annotation != null && annotation.MarkAnnotationViewDirty)
                    annotation.SetMarkAnnotationViewDirty(false);
            }
        }

        internal void UpdateAnnotationBounds(Annotation annotation)
        {
            var annotationView = GetAnnotationView(annotation);
            if (annotationView is View viewItem)
            {
                var factor = AnnotationConstants.PageSizeMultiplier;
                var selectionMargin = AnnotationConstants.SelectionBorderMargin;
                var annotationBounds = annotation.BoundingBox;

                double zoomFactor = AnnotationConstants.ZoomFactor;
                double moveBound = -selectionMargin;
                double uiWidth, uiHeight;
                if (annotation is InkAnnotation inkAnnotation)
                {
                    if (annotationView is InkAnnotationView inkView && inkAnnotation.MarkAnnotationViewDirty)
                    {
                        if (AnnotationConstants.ZoomFactor >= 1)
                        {
                            moveBound = ((inkAnnotation.BorderWidth / 2) * factor) - selectionMargin;
                            inkView.Scale = 1 / zoomFactor;
                        }
                        else
                        {
                            moveBound = ((inkAnnotation.BorderWidth / 2) * factor) - selectionMargin;
                            inkView.Scale = 1;
                        }
                    }
                    else
                    {
                        moveBound = ((inkAnnotation.BorderWidth / 2) * factor) - selectionMargin;
                    }

                }
                else if (annotation is FreeTextAnnotation freeTextAnnotation && freeTextAnnotation.MarkAnnotationViewDirty)
                {
                    if (annotationView is FreeTextAnnotationView freeTextView)
                    {
                        moveBound = ((freeTextAnnotation.BorderWidth / 2) * factor) - selectionMargin;

                        if (AnnotationConstants.ZoomFactor >= 1)
                        {
                            freeTextView.Scale = 1 / zoomFactor;
                        }
                        else
                        {
                            freeTextView.Scale = 1;
                        }
                    }
                }
                else if (annotation is SquigglyAnnotation || annotation is HighlightAnnotation || annotation is UnderlineAnnotation || annotation is StrikeOutAnnotation)
                {
                    if (annotationView is TextMarkupAnnotationView textMarkup)
                    {
                        if (AnnotationConstants.ZoomFactor >= 1)
                        {
                            moveBound = moveBound / zoomFactor;
                            textMarkup.Scale = 1 / zoomFactor;
                        }
                        else
                        {
                            moveBound = -selectionMargin;
                            textMarkup.Scale = 1;
                        }
                    }
                }
                else if (annotation is ShapeAnnotation shapeAnnotation)
                {
                    moveBound = ((shapeAnnotation.BorderWidth / 2) * factor) - selectionMargin;
                    if (annotationView is ShapeAnnotationView shapeView)
                    {
                        if (AnnotationConstants.ZoomFactor >= 1)
                        {
                            shapeView.Scale = 1 / zoomFactor;
                        }
                        else
                        {
                            shapeView.Scale = 1;
                        }
                    }
                }
                var uiLeft = (annotationBounds.X * factor) + moveBound;
                var uiTop = (annotationBounds.Y * factor) + moveBound;

                if (annotation is FreeTextAnnotation freeText1 && !freeText1.IsNewlyAdded || (annotation is ShapeAnnotation || annotation is InkAnnotation
                   || annotation is SquigglyAnnotation || annotation is HighlightAnnotation || annotation is UnderlineAnnotation || annotation is StrikeOutAnnotation))
                {
                    if (zoomFactor >= 1)
                    {
                        uiWidth = ((((annotationBounds.Width) * factor) - 2 * moveBound)) * zoomFactor;
                        uiHeight = ((((annotationBounds.Height) * factor) - 2 * moveBound)) * zoomFactor;

                    }
                    else
                    {
                        uiWidth = ((annotationBounds.Width) * factor) - 2 * moveBound;
                        uiHeight = ((annotationBounds.Height) * factor) - 2 * moveBound;
                    }
                }
                else
                {
                    uiWidth = ((annotationBounds.Width) * factor) - 2 * moveBound;
                    uiHeight = ((annotationBounds.Height) * factor) - 2 * moveBound;
                }

                var uiBounds = new Rect(uiLeft, uiTop, uiWidth, uiHeight);
                Microsoft.Maui.Controls.AbsoluteLayout.SetLayoutBounds(viewItem, uiBounds);
            }
        }

        private void ShapeCanvas_AnnotationDrawingCompleted(object sender, AnnotationEventArgs e)
        {
            if (e.Annotation != null)
                e.Annotation.PageNumber = this.PageNumber;

            this.AddAnnotation(e.Annotation);

            this.OnAnnotationViewAdded(this.GetAnnotationView(e.Annotation) as InteractiveGraphicsView);
        }

        internal void EndDrawingAnnotation()
        {
            if (this.annotationCanvas != null)
                this.Children.Remove(this.annotationCanvas);

            this.annotationCanvas = null;
        }
        internal override bool OnTapToSelect(TapEventArgs e)
        {
            if (DialogBase.IsAnyDialogOpen)
                return false;
            else if (this.annotationMode == AnnotationMode.FreeText)
                return false;
            this.Tapped?.Invoke(this, e);
            if (activeFreeText is FreeTextView freeTextView)
            {
                var selectionBounds = freeTextView.Bounds;
                float textBorderThickness = AnnotationConstants.SelectionBorderThickness;
                float textBorderMargin = AnnotationConstants.SelectionBorderMargin;
                var x = (float)selectionBounds.X + (textBorderMargin - textBorderThickness);
                var y = (float)selectionBounds.Y + (textBorderMargin - textBorderThickness);
                var width = (float)(selectionBounds.Width - 2.0f * (textBorderMargin - textBorderThickness));
                var height = (float)(selectionBounds.Height - 2.0f * (textBorderMargin - textBorderThickness));
                var freeTextViewBound = new RectF(x, y, width, height);
                if ((freeTextView.Children[0] as Border)?.Content is Frame labelFrame)
                {
                    if (labelFrame.Content is CustomizedEditor editor)
                    {
                        if (!freeTextViewBound.Contains(e.TapPoint))
                        {
                            DisableEditingMode(freeTextView);
                            activeFreeText = null;
                        }
                        else
                        {
                            if (editor.IsFocused)
                            {
                                editor.CursorPosition = editor.Text.Length;
                            }
                            return false;
                        }
                    }
                }
            }
            var parent = this.Parent as PdfPageView;
            if (parent != null)
            {
                IsHyperlinkClickHandled = true;
                var result = parent.OnTapped(e);
                IsHyperlinkClickHandled = false;
                if (!result)
                {
                    var isSelected = base.OnTapToSelect(e);
                    if (!isSelected && SignatureHelper.CurrentSignatureItem != null)
                        this.OnTapToAddSignature?.Invoke(this, e);

                    var isDrawingModeOff = !isSelected && annotationMode == AnnotationMode.None;
                    if (isDrawingModeOff)
                    {
                        Point scaledPoint = e.TapPoint;
                        scaledPoint = new Point(scaledPoint.X / this.ZoomFactor, scaledPoint.Y / this.ZoomFactor);
                        var checkBoxItems = Children.Where(textView => textView is TextBoxWidgetView);
                        foreach (var textView in checkBoxItems)
                        {
                            if (textView is TextBoxWidgetView textBox)
                                textBox.RemoveFocus();
                        }

                        IView formfield = null;
                        var items = Children.Where(child => (child is FormWidgetView && child.Bounds.Contains(scaledPoint)));
                        if (items != null && items.Count() > 0)
                        {
                            if (items.Count() == 1)
                                formfield = items.FirstOrDefault();
                            if (formfield != null && formfield is FormWidgetView formfieldWidget)
                            {
                                if (formfieldWidget.Widget.Field.ReadOnly)
                                    return false;
                                // Notifies formfield tap.
                                if (this.Parent is PdfPageView renderContainer)
                                    renderContainer.OnFormFieldTapped(formfieldWidget.Widget);

                                var tapPoint = new Point(e.TapPoint.X - formfieldWidget.Bounds.X, e.TapPoint.Y - formfieldWidget.Bounds.Y);
                                formfieldWidget.OnTap(tapPoint);
                                SetComboBoxListViewZIndex(formfieldWidget);
                                this.ResetListBoxFormFieldState(scaledPoint);
                                this.ResetComboBoxFormFieldState(scaledPoint);
                                return false;
                            }
                        }
                    }
                }

                this.ResetListBoxFormFieldState(e.TapPoint);
                this.ResetComboBoxFormFieldState(e.TapPoint);
            }

            return false;
        }

        void ResetListBoxFormFieldState(Point e)
        {
            var scaledPoint = e;
            var items = Children.Where(child => (child is FormWidgetView && child is ListBoxWidgetView && !child.Bounds.Contains(scaledPoint)));
            if (items != null && items.Count() > 0)
            {
                foreach (ListBoxWidgetView child in items)
                {
                    child.IsInEditMode = false;
                }
            }
        }

        void ResetComboBoxFormFieldState(Point e)
        {
            var scaledPoint = e;
            var items = Children.Where(child => (child is FormWidgetView && child is ComboBoxWidgetView && !child.Bounds.Contains(scaledPoint)));
            if (items != null && items.Count() > 0)
            {
                foreach (ComboBoxWidgetView child in items)
                {
                    var field = child.Widget.Field as ComboBoxFormField;
                    if (field != null)
                    {

                        var listViewBounds = GetComboBoxListViewBounds(field, child.Bounds);

                        if (child.IsInEditMode && !listViewBounds.Contains(scaledPoint))
                        {
                            child.IsInEditMode = false;
                        }
                    }
                }
            }
        }

        void SetComboBoxListViewZIndex(FormWidgetView widgetView)
        {
            var index = Children.Count - 1;
            if (widgetView.Widget.Field is ComboBoxFormField field)
            {
                var listViewBounds = GetComboBoxListViewBounds(field, widgetView.Bounds);
                var items = Children.Where(child => (child is ComboBoxListView && child.Bounds == listViewBounds));
                ComboBoxListView listview = null;
                foreach (ComboBoxListView item in items)
                    listview = item;
                if (listview != null)
                {
                    Children.Remove(listview);
                    this.Children.Insert(index, listview);
                }
            }
            
        }

        internal void CloseAllComboBoxListView()
        {
            // Dispatch is for working the listview based on the flag in UWP while resizing.
            DispatcherUtils.Dispatch(this, () =>
            {
                var items = Children.Where(child => (child is FormWidgetView && child is ComboBoxWidgetView));
                if (items != null && items.Count() > 0)
                {
                    foreach (ComboBoxWidgetView item in items)
                    {
                        if (item.IsInEditMode)
                            item.IsInEditMode = false;
                    }
                }
            });
        }

        internal void Unload()
        {
            if (viewportManager != null)
                viewportManager = null;
            if (Settings != null)
                Settings = null;
            Tapped = null;
            OnTapToAddSignature = null;
            Touched = null;
            this.Children.Clear();
            base.Clear();
        }

        internal void UnfocusFormFields()
        {
            var items = Children.Where(child => child is FormWidgetView);
            foreach (var item in items)
            {
                if (item is TextBoxWidgetView textBoxWidgetView)
                    textBoxWidgetView.RemoveFocus();
                else if (item is ListBoxWidgetView listBoxWidgetView)
                {
                    listBoxWidgetView.IsInEditMode = false;
                }
                else if (item is ComboBoxWidgetView combo)
                {
                    combo.IsInEditMode = false;
                }
            }
        }

        public void OnDoubleTap(TapEventArgs e)
        {
            double zoomFactor = AnnotationConstants.ZoomFactor;
            var scaledPoint = e.TapPoint;
            scaledPoint = new Point(scaledPoint.X / zoomFactor, scaledPoint.Y / zoomFactor);

            for (int index = 0; index < this.Children.Count; index++)
            {
                var child = this.Children[index];
                if (child is StickyNoteAnnotationView stickyNote)
                {
                    var stickyNoteBounds = GetUnscalableStickyAnnotationBounds(stickyNote.Bounds);

                    var borderThickness = (float)(AnnotationConstants.SelectionBorderThickness / zoomFactor);
                    var borderMargin = (float)(AnnotationConstants.SelectionBorderMargin / zoomFactor);
                    var x = (float)stickyNoteBounds.X + (borderMargin - borderThickness);
                    var y = (float)stickyNoteBounds.Y + (borderMargin - borderThickness);
                    var width = (float)(stickyNoteBounds.Width - 2f * (borderMargin - borderThickness));
                    var height = (float)(stickyNoteBounds.Height - 2f * (borderMargin - borderThickness));

                    var uiBounds = new RectF(x, y, width, height);
                    if (uiBounds.Contains(scaledPoint))
                    {
                        (Parent as PdfPageView)?.OnStickyNoteDoubleTapped(stickyNote.Annotation);
                        break;
                    }
                }
                else if (child is FreeTextAnnotationView freeText)
                {
                    var selectionBorderThickness = AnnotationConstants.SelectionBorderThickness;
                    var selectionBorderMargin = AnnotationConstants.SelectionBorderMargin;
                    var x = (float)freeText.Bounds.X + (selectionBorderMargin - selectionBorderThickness);
                    var y = (float)freeText.Bounds.Y + (selectionBorderMargin - selectionBorderThickness);
                    var width = (float)(freeText.Bounds.Width - 2.0f * (selectionBorderMargin - selectionBorderThickness));
                    var height = (float)(freeText.Bounds.Height - 2.0f * (selectionBorderMargin - selectionBorderThickness));
                    var freeTextViewBound = new RectF(x, y, width, height);
                    if (freeTextViewBound.Contains(scaledPoint) && freeText.Annotation.IsSelected)
                    {
                        (Parent as PdfPageView)?.OnFreeTextDoubleTapped(freeText.Annotation);
                    }
                }
            }
        }
        private async void Editor_ParentChanged(object sender, EventArgs e)
        {
            var editor = sender as Editor;
            if (editor != null)
            {
                if (editor.Parent != null)
                {
                    await Task.Delay(10);
                    editor.SelectionLength = editor.Text.Length;
                    editor.Focus();
                }
            }
        }

        private void OnTextEntered(object sender, EventArgs e)
        {
            if (this.activeFreeText is IAnnotationView annotationView && annotationView.Annotation is FreeTextAnnotation freeText)
            {
                if (sender is CustomizedEditor editor)
                {
                    freeText.Text = editor.Text;
                }
            }
        }

        private void DisableEditingMode(FreeTextView view)
        {
            if (view.Children[0] is Border border && border.Content is Frame frame)
            {
                if (frame.Content is Microsoft.Maui.Controls.Editor editor)
                {
                    border.Padding = 0;
                    if (view is FreeTextAnnotationView freeTextView)
                    {
                        border.Content = CreateLabelFrame(freeTextView, editor, frame);
                        if (freeTextView.Annotation is FreeTextAnnotation freeText)
                        {
                            freeText.IsNewlyAdded = false;
                            if (freeText.Text != editor.Text)
                                freeText.Text = editor.Text;
                        }
                    }
                }
            }
        }

        private Frame CreateLabelFrame(FreeTextAnnotationView freeTextView, Editor editor, Frame parent)
        {
            editor.Unfocused -= this.Editor_Unfocused;
            editor.ParentChanged -= this.Editor_ParentChanged;
            editor.Completed -= this.OnTextEntered;
            editor.Unfocus();

            Label labelText = freeTextView.GetLabel(editor.Text, editor.FontSize, editor.FontFamily, editor.TextColor);
            Frame frame = new Frame();
            frame.Content = labelText;
            frame.CornerRadius = 0;
            frame.Padding = 0;
            frame.HorizontalOptions = LayoutOptions.Fill;
            frame.BackgroundColor = parent.BackgroundColor;
            frame.BorderColor = parent.BackgroundColor;

            return frame;
        }

        private async void Editor_Unfocused(object sender, FocusEventArgs e)
        {
            var editor = sender as CustomizedEditor;
            if (editor != null)
            {
                await Task.Delay(10);
                editor.Focus();
            }
        }
        public void OnLongPress(LongPressEventArgs e)
        {
            if (this.pageLayoutMode == PageLayoutMode.Single)
            {
                var pageView = this.Parent as PdfPageView;
                if (pageView != null)
                {
                    pageView.OnLongPress(e);
                }
            }

            this.longPressedPoint = e.TouchPoint;
        }

        internal override bool CanSelectAnnotationOnTap(Microsoft.Maui.IView annotation, Point point)
        {
            if (this.Parent is PdfPageView pdfPageView && pdfPageView.GetAnnotationMode() == AnnotationMode.InkEraser)
            {
                 return false;
            }
            else if(annotation is TextMarkupAnnotationView textMarkupAnnotationView)
            {
                if (textMarkupAnnotationView.Children != null && textMarkupAnnotationView.Children.Count > 0)
                {
                    for (int i = 0; i < textMarkupAnnotationView.ChildPlacedPageBounds.Count; i++)
                    {
                        if (textMarkupAnnotationView.ChildPlacedPageBounds[i].Contains(point))
                            return true;
                    }
                }
                return false;
            }
            else if (annotation is FreeTextAnnotationView freeTextAnnotationView)
            {
                if (GetUnscalableBounds(freeTextAnnotationView.Bounds).Contains(point))
                {
                    return true;
                }
                return false;
            }
            else if (annotation is StickyNoteView stickyNoteView)
            {
                if (GetUnscalableStickyAnnotationBounds(stickyNoteView.Bounds).Contains(point))
                {
                    return true;
                }
                return false;

            }
            return base.CanSelectAnnotationOnTap(annotation, point);
        }
        public override void OnTouch(PointerEventArgs e)
        {
            if (annotationMode == AnnotationMode.InkEraser)
                UpdateStylusTouchStatus(e);
            base.OnTouch(e);

            this.Touched?.Invoke(this, e);
        }
        void UpdateStylusTouchStatus(PointerEventArgs e)
        {
            if(Settings != null)
            {
                if(e.PointerDeviceType == PointerDeviceType.Stylus && Settings.Ink.TouchScreenInputMode == TouchScreenInputMode.Stylus)
                    Settings.Ink.IsStylusModeWithStylusTouch = true;
                else
                    Settings.Ink.IsStylusModeWithStylusTouch = false;
            }
        }

        internal override RectF GetSelectedAnnotationBounds()
        {
            if (this.SelectedAnnotationView == null)
                return new RectF();

            if (SelectedAnnotationView is IAnnotationView selectedView && selectedView.Annotation != null && selectedView.Annotation is StickyNoteAnnotation)
            {
                var thickness = AnnotationConstants.SelectionBorderThickness;
                var bounds = GetAnnotationBounds(SelectedAnnotationView);
                float x = (float)(bounds.X) + (thickness / ZoomFactor);
                float y = (float)(bounds.Y) + (thickness / ZoomFactor);
                float width = (float)(bounds.Width) - 2.0f * (thickness / ZoomFactor);
                float height = (float)(bounds.Height) - 2.0f * (thickness / ZoomFactor);

                return new RectF(x, y, width, height);
            }

            return base.GetSelectedAnnotationBounds();
        }

        internal override bool CanEraseInkView(InteractiveGraphicsView graphicsView)
        {
            if (graphicsView is IAnnotationView annotationView && annotationView.Annotation != null && Settings != null)
            {
                var selectedAnnotation = annotationView.Annotation;
                return Settings.CanEdit(selectedAnnotation);
            }
            else
                return true;
        }
        internal void GetInkView(Annotation erasedAnnotation, PointF erasedPoint, float thickness)
        {
            IAnnotationView annotationView = null;
            InkAnnotation eraserInkAnnotation = null;
            foreach (View child in Children)
            {
                if (child is InkDrawableView inkDrawableView && inkDrawableView is IAnnotationView IView &&
                    CanEraseInkView(inkDrawableView))
                {
                    annotationView = inkDrawableView as IAnnotationView;
                    if (annotationView.Annotation.BoundingBox == erasedAnnotation.BoundingBox)
                    {
                        var x = (float)(erasedPoint.X * AnnotationConstants.PageSizeMultiplier);
                        var y = (float)(erasedPoint.Y * AnnotationConstants.PageSizeMultiplier);
                        var point = new PointF(x, y);
                        if (erasedAnnotation is InkAnnotation inkAnnotation &&
                            annotationView.Annotation is InkAnnotation inkAnnot1)
                        {
                            eraserInkAnnotation = annotationView.Annotation as InkAnnotation;
                            if (inkAnnotation.PointsCollection == eraserInkAnnotation.PointsCollection)
                            {
                                var inkPointsCollection = EraseInkPoints(point, inkDrawableView, thickness);
                                inkAnnotation.PointsCollection = inkPointsCollection;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}

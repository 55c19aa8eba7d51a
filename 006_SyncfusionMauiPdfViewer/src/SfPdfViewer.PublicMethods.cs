using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer.Internal;
using Syncfusion.Maui.Themes;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using PointF = Microsoft.Maui.Graphics.Point;
using SizeF = Microsoft.Maui.Graphics.Size;
#if NETSTANDARD2_0
using PdfNETStandard::System.Drawing;
#endif
#if !MACCATALYST && !IOS && !ANDROID
using PdfToImageConverter = Syncfusion.Maui.PdfToImageConverter.UWP;
#endif
#if NETSTANDARD2_0
using PdfNETStandard::System.Drawing;
using IOPath = PdfDrawing.Path;
#else
using IOPath = System.IO.Path;
#endif
#if ANDROID
using Android.Print;
#elif IOS || MACCATALYST
using Foundation;
using UIKit;
#else
using System.Drawing;
#endif
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// This Represents an Syncfusion.Maui.PdfViewer.SfPdfViewer control for viewing a PDF document.
    /// </summary>
    public partial class SfPdfViewer : SfView, ITouchListener, IThemeElement
    {
        /// <summary>
        /// Updates the single page view and the orientation state when the control size changes.
        /// </summary>
        /// <param name="width">The new width of the control.</param>
        /// <param name="height">The new height of the control.</param>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            this.SinglePageViewContainer?.PdfViewerSizeAllocated(width, height);
            Microsoft.Maui.Devices.DisplayOrientation orientation = (this.Width > this.Height) ? Microsoft.Maui.Devices.DisplayOrientation.Landscape : Microsoft.Maui.Devices.DisplayOrientation.Portrait;
            if (previousDeviceOrientation != orientation && this.DocumentView != null)
            {
                this.DocumentView.RerenderRequiredOnOrientaitonChange = true;
            }
            previousDeviceOrientation = orientation;
        }

        ScrollHeadView CreateScrollHeadView()
        {
            var scrollHeadView = new ScrollHeadView(PageLayoutMode, this) { IsVisible = false };
            scrollHeadView.BindTextContent(nameof(PageNumber), this);
            if (PageLayoutMode == PageLayoutMode.Continuous)
                scrollHeadView.AttachedScrollView = ScrollView;
            else
                scrollHeadView.AttachedView = SinglePageViewContainer;
            scrollHeadView.AttachedPdfViewerPageView = this;
            return scrollHeadView;
        }

        #region Public Methods
        #region Text Search related

        /// <summary>
        /// Finds the specified string in the specified PdfViewer asynchronously.
        /// </summary>
        /// <param name="text">A string value to find.</param>
        /// <param name="searchOption">Specifies the options to apply while searching for text.</param>
        /// <param name="cancellationTokenSource">A task that represents the text extraction is in-progress or not. It will stop and return the text extracted till that time when cancellation token triggered.</param>
        /// <returns>The <see cref="TextSearchResult"/> of given text in the PDF document when search is completed.</returns>
        public async Task<TextSearchResult> SearchTextAsync(string text, TextSearchOptions searchOption = TextSearchOptions.None, CancellationTokenSource? cancellationTokenSource = null)
        {
            this.m_textInfoManager?.ClearSelectionInfo();
            this.DocumentView?.RemoveTextSelection();
            TextSearchResult? results = null;
            if (m_isDocumentLoaded)
            {
                await Task.Run(() =>
                {
                    if (m_textSearchManager == null)
                    {
                        m_textSearchManager = new TextSearchManager();
                        m_textSearchManager.SearchProgress += OnSearchProgress;
                        m_textSearchManager.AssignDocumentManager(m_documentManager);
                        if (this.PageLayoutMode == PageLayoutMode.Continuous)
                            this.DocumentView?.AssignTextSearchManager(m_textSearchManager);
                        else
                            this.SinglePageViewContainer?.AssignTextSearchManager(m_textSearchManager);
                    }

                    m_textSearchManager.Settings = this.TextSearchSettings;
                    if (m_viewportManager != null)
                        m_textSearchManager.StartingPageIndex = m_viewportManager.StartingPageNumber - 1;
                    if (cancellationTokenSource == null)
                        cancellationTokenSource = new CancellationTokenSource();
                    m_textSearchManager.SearchText(text, cancellationTokenSource, searchOption);
                    results = m_textSearchManager.SearchResults;
                });
            }
            return results!;
        }

        void OnSearchProgress(object? sender, TextSearchProgressEventArgs e)
        {
            if (this.PageLayoutMode == PageLayoutMode.Continuous)
                this.DocumentView?.OnSearchProgress(e);
            else
                this.SinglePageViewContainer?.OnSearchProgress(e);
            this.TextSearchProgress?.Invoke(this, e);
        }

        #endregion

        #region Annotation Related

        void AddTextMarkupAnnotation(List<Rect> textBounds, Rect annotationBounds, int pageNumber, TextMarkupAnnotationType textMarkupAnnotationType, Microsoft.Maui.Graphics.Color color, float opacity)
        {
            RectF pageBounds = new(
                (float)(annotationBounds.X / AnnotationConstants.PageSizeMultiplier),
                (float)(annotationBounds.Y / AnnotationConstants.PageSizeMultiplier),
                (float)(annotationBounds.Width / AnnotationConstants.PageSizeMultiplier),
                (float)(annotationBounds.Height / AnnotationConstants.PageSizeMultiplier));
            if (m_documentManager != null && m_documentManager.LoadedDocument != null)
            {
                PdfPageBase pdfPage = m_documentManager.LoadedDocument.Pages[pageNumber - 1];
                List<RectF> bounds = [];
                for (int i = 0; i < textBounds.Count; i++)
                {
                    RectF rect = new(
                        (float)(textBounds[i].X / AnnotationConstants.PageSizeMultiplier),
                        (float)(textBounds[i].Y / AnnotationConstants.PageSizeMultiplier),
                        (float)(textBounds[i].Width / AnnotationConstants.PageSizeMultiplier),
                        (float)(textBounds[i].Height / AnnotationConstants.PageSizeMultiplier));
                    bounds.Add(rect);
                }
                Annotation? annotation = null;
                if (textMarkupAnnotationType == TextMarkupAnnotationType.Highlight)
                {
                    annotation = new HighlightAnnotation(pageNumber, bounds, pageBounds) { Rotation = pdfPage.Rotation };
                }
                else if (textMarkupAnnotationType == TextMarkupAnnotationType.Underline)
                {
                    annotation = new UnderlineAnnotation(pageNumber, bounds, pageBounds) { Rotation = pdfPage.Rotation };
                }
                else if (textMarkupAnnotationType == TextMarkupAnnotationType.Squiggly)
                {
                    annotation = new SquigglyAnnotation(pageNumber, bounds, pageBounds) { Rotation = pdfPage.Rotation };
                }
                else if (textMarkupAnnotationType == TextMarkupAnnotationType.StrikeOut)
                {
                    annotation = new StrikeOutAnnotation(pageNumber, bounds, pageBounds) { Rotation = pdfPage.Rotation };
                }
                if (annotation != null)
                {
                    annotation.SetColor(color);
                    annotation.SetOpacity(opacity);
                    AddAnnotation(annotation);
                }
            }
        }

        /// <summary>
        /// Adds an annotation to an existing PDF document that is loaded in the PdfViewer.
        /// </summary>
        /// <param name="annotation">The <see cref="Annotation"/> that need to be addded.</param>
        public void AddAnnotation(Annotation annotation)
        {
            if (annotation == null)
                return;
            SetDefaultProperties(annotation);

            if (!(changeTracker == null || changeTracker.UndoRedoOperationInProgress) || changeTracker == null)
            {
                annotation.PropertyChanged += OnAnnotationPropertyChanged;
                annotation.PropertyChanging += OnAnnotationPropertyChanging;
            }

            this.AddAnnotationWithoutNotification(annotation);
            OnAnnotationAdded(annotation);

            if (annotation is StickyNoteAnnotation stickyNote && stickyNote.IsNewlyAdded)
            {
                hoveredStickyNote?.Unfocus();
                stickyNote.Focus();
                if(string.IsNullOrEmpty(stickyNote.Text))
                {
                    this.ShowStickyNoteDialog(stickyNote, false, false);
                    hoveredStickyNote = stickyNote;
                }
                stickyNote.IsNewlyAdded = false;
            }
            modificationMade = true;
            UpdateUndoRedoButtons();
        }

        /// <summary>
        /// To save the view in pdf as a bookmark.
        /// </summary>
        /// <param name="pageNumber">The page number of the bookmark.</param>
        /// <param name="name">The title of the bookmark.</param>
        public void Bookmark(int pageNumber, string name)
        {
            this.annotationsLoader?.CustomBookmarks?.Add(new Bookmark(name, pageNumber));
        }

        void AddEraseredInkAnnotion(Annotation annotation)
        {
            if (annotation == null)
                return;
            SetDefaultProperties(annotation);
            annotation.PropertyChanged += OnAnnotationPropertyChanged;
            annotation.PropertyChanging += OnAnnotationPropertyChanging;
            AddAnnotationWithoutNotification(annotation);
            AnnotationAdded?.Invoke(this, new AnnotationEventArgs(annotation));
        }

        void SetDefaultProperties(Annotation annotation)
        {
            if (annotation is SquareAnnotation squareAnnotation)
            {
                if (squareAnnotation.Opacity == -1)
                    squareAnnotation.SetOpacity(this.AnnotationSettings.Square.Opacity);
                if (squareAnnotation.BorderWidth == -1)
                    squareAnnotation.SetThickness(this.AnnotationSettings.Square.BorderWidth);
                if (squareAnnotation.Color == Colors.Transparent)
                    squareAnnotation.SetColor(this.AnnotationSettings.Square.Color);
                if (squareAnnotation.FillColor == Colors.Transparent)
                    squareAnnotation.SetFillColor(this.AnnotationSettings.Square.FillColor);
            }
            else if (annotation is CircleAnnotation circleAnnotation)
            {
                if (circleAnnotation.Opacity == -1)
                    circleAnnotation.SetOpacity(this.AnnotationSettings.Circle.Opacity);
                if (circleAnnotation.BorderWidth == -1)
                    circleAnnotation.SetThickness(this.AnnotationSettings.Circle.BorderWidth);
                if (circleAnnotation.Color == Colors.Transparent)
                    circleAnnotation.SetColor(this.AnnotationSettings.Circle.Color);
                if (circleAnnotation.FillColor == Colors.Transparent)
                    circleAnnotation.SetFillColor(this.AnnotationSettings.Circle.FillColor);
            }
            else if (annotation is LineAnnotation lineAnnotation)
            {
                if (lineAnnotation.Opacity == -1)
                    lineAnnotation.SetOpacity(this.AnnotationSettings.Line.Opacity);
                if (lineAnnotation.BorderWidth == -1)
                    lineAnnotation.SetThickness(this.AnnotationSettings.Line.BorderWidth);
                if (lineAnnotation.Color == Colors.Transparent)
                    lineAnnotation.SetColor(this.AnnotationSettings.Line.Color);
            }
            else if (annotation is InkAnnotation inkAnnotation)
            {
                if (inkAnnotation.Opacity == -1)
                    inkAnnotation.SetOpacity(this.AnnotationSettings.Ink.Opacity);
                if (inkAnnotation.BorderWidth == -1)
                    inkAnnotation.SetThickness(this.AnnotationSettings.Ink.BorderWidth);
                if (inkAnnotation.Color == Colors.Transparent)
                    inkAnnotation.SetColor(this.AnnotationSettings.Ink.Color);
            }
            else if (annotation is PolylineAnnotation polylineAnnotation)
            {
                if (polylineAnnotation.Opacity == -1)
                    polylineAnnotation.SetOpacity(this.AnnotationSettings.Polyline.Opacity);
                if (polylineAnnotation.BorderWidth == -1)
                    polylineAnnotation.SetThickness(this.AnnotationSettings.Polyline.BorderWidth);
                if (polylineAnnotation.Color == Colors.Transparent)
                    polylineAnnotation.SetColor(this.AnnotationSettings.Polyline.Color);
            }
            else if (annotation is PolygonAnnotation polygonAnnotation)
            {
                if (polygonAnnotation.Opacity == -1)
                    polygonAnnotation.SetOpacity(this.AnnotationSettings.Polygon.Opacity);
                if (polygonAnnotation.BorderWidth == -1)
                    polygonAnnotation.SetThickness(this.AnnotationSettings.Polygon.BorderWidth);
                if (polygonAnnotation.Color == Colors.Transparent)
                    polygonAnnotation.SetColor(this.AnnotationSettings.Polygon.Color);
                if (polygonAnnotation.FillColor == Colors.Transparent)
                    polygonAnnotation.SetFillColor(this.AnnotationSettings.Polygon.FillColor);
            }
            else if (annotation is StampAnnotation stampAnnotation)
            {
                if (stampAnnotation.Opacity == -1)
                    stampAnnotation.SetOpacity(this.AnnotationSettings.Stamp.Opacity);
            }
            else if (annotation is HighlightAnnotation highlightAnnotation)
            {
                if (highlightAnnotation.Opacity == -1)
                    highlightAnnotation.SetOpacity(this.AnnotationSettings.Highlight.Opacity);
                if (highlightAnnotation.Color == Colors.Transparent)
                    highlightAnnotation.SetColor(this.AnnotationSettings.Highlight.Color);
            }
            else if (annotation is UnderlineAnnotation underlineAnnotation)
            {
                if (underlineAnnotation.Opacity == -1)
                    underlineAnnotation.SetOpacity(this.AnnotationSettings.Underline.Opacity);
                if (underlineAnnotation.Color == Colors.Transparent)
                    underlineAnnotation.SetColor(this.AnnotationSettings.Underline.Color);
            }
            else if (annotation is SquigglyAnnotation squigglyAnnotation)
            {
                if (squigglyAnnotation.Opacity == -1)
                    squigglyAnnotation.SetOpacity(this.AnnotationSettings.Squiggly.Opacity);
                if (squigglyAnnotation.Color == Colors.Transparent)
                    squigglyAnnotation.SetColor(this.AnnotationSettings.Squiggly.Color);
            }
            else if (annotation is StrikeOutAnnotation strikeOutAnnotation)
            {
                if (strikeOutAnnotation.Opacity == -1)
                    strikeOutAnnotation.SetOpacity(this.AnnotationSettings.StrikeOut.Opacity);
                if (strikeOutAnnotation.Color == Colors.Transparent)
                    strikeOutAnnotation.SetColor(this.AnnotationSettings.StrikeOut.Color);
            }
            else if (annotation is StickyNoteAnnotation stickyAnnotation)
            {
                if (stickyAnnotation.Opacity == -1)
                    stickyAnnotation.SetOpacity(this.AnnotationSettings.StickyNote.Opacity);
                if (stickyAnnotation.Color == Colors.Transparent)
                    stickyAnnotation.SetColor(this.AnnotationSettings.StickyNote.Color);
                if (stickyAnnotation.DateTime == string.Empty)
                {
                    var culture = System.Globalization.CultureInfo.CurrentCulture;
                    string combined = culture.DateTimeFormat.ShortDatePattern + " " + culture.DateTimeFormat.ShortTimePattern;
                    stickyAnnotation.DateTime = DateTime.Now.ToString(combined, culture);
                }
            }
            else if (annotation is FreeTextAnnotation freeText)
            {
                if (freeText.Opacity == -1)
                    freeText.SetOpacity(this.AnnotationSettings.FreeText.Opacity);
                if (freeText.Color == Colors.Transparent)
                    freeText.Color = this.AnnotationSettings.FreeText.Color;
                if (freeText.FontSize == 0)
                    freeText.FontSize = this.AnnotationSettings.FreeText.FontSize;
                if (freeText.FillColor == Colors.Transparent)
                    freeText.SetFillColor(this.AnnotationSettings.FreeText.FillColor);
                if (freeText.BorderColor == Colors.Transparent)
                    freeText.BorderColor = this.AnnotationSettings.FreeText.BorderColor;
                if (freeText.BorderWidth == 0)
                    freeText.BorderWidth = this.AnnotationSettings.FreeText.BorderWidth;
            }
        }

        /// <summary>
        /// Removes the specified annotation from the currently loaded PDF document in the PdfViewer.
        /// </summary>
        /// <param name="annotation">The <see cref="Annotation"/> to be removed.</param>
        public void RemoveAnnotation(Annotation annotation)
        {
            if (annotation != null && this.AnnotationSettings.CanEdit(annotation))
            {
                RemoveAnnotationWithoutNotification(annotation);
                OnAnnotationRemoved(annotation);
                (this.RemoveAllAnnotationsCommand as Command)?.ChangeCanExecute();
            }
        }

        void RemoveErasedInkAnnotation(Annotation annotation)
        {
            RemoveAnnotationWithoutNotification(annotation);
            AnnotationRemoved?.Invoke(this, new AnnotationEventArgs(annotation));
        }


        void RemoveAnnotationWithoutNotification(Annotation annotation)
        {
            if (annotation.IsSelected)
                DeselectAnnotation(annotation);
            if (PageLayoutMode == PageLayoutMode.Continuous)
                DocumentView?.RemoveAnnotation(annotation);
            else
                SinglePageViewContainer?.RemoveAnnotation(annotation);
        }

        void AddAnnotationWithoutNotification(Annotation annotation)
        {
            if (DocumentView == null)
                BackupAnnotation(annotation);
            if (PageLayoutMode == PageLayoutMode.Continuous)
                DocumentView?.AddAnnotation(annotation);
            else
                SinglePageViewContainer?.AddAnnotation(annotation);
        }

        /// <summary>
        /// Removes all the annotations available in the currently loaded PDF document loaded in the PdfViewer.
        /// </summary>
        public void RemoveAllAnnotations()
        {
            if (!this.AnnotationSettings.IsLocked)
            {
                var annotations = Annotations.Where(annot => this.AnnotationSettings.CanEdit(annot)).ToList();
                if (annotations.Count > 0)
                {
                    foreach (var annotation in annotations)
                    {
                        RemoveAnnotationWithoutNotification(annotation);
                        AnnotationRemoved?.Invoke(this, new AnnotationEventArgs(annotation));
                    }
                    CheckChangeTrackerReady();
                    AnnotationAddRemoveCommand annotationAddRemoveChange = new(annotations, AddAnnotations, RemoveAnnotations);
                    changeTracker?.RegisterChange(annotationAddRemoveChange);
                }
            }
        }

        void AddAnnotations(List<Annotation> annotations)
        {
            foreach (Annotation annotation in annotations)
            {
                this.AddAnnotationWithoutNotification(annotation);
            }
            CheckChangeTrackerReady();
            AnnotationAddRemoveCommand annotationAddRemoveChange = new(annotations, RemoveAnnotations, AddAnnotations);
            changeTracker?.RegisterChange(annotationAddRemoveChange);
        }

        void RemoveAnnotations(List<Annotation> annotations)
        {
            if (!this.AnnotationSettings.IsLocked)
            {
                foreach (Annotation annotation in annotations)
                {
                    RemoveAnnotation(annotation);
                }
                CheckChangeTrackerReady();
                AnnotationAddRemoveCommand annotationAddRemoveChange = new(annotations, AddAnnotations, RemoveAnnotations);
                changeTracker?.RegisterChange(annotationAddRemoveChange);
            }
        }

        internal Annotation? SelectedAnnotation { get; private set; }

        /// <summary>
        /// Selects the specified annotation in the currently loaded PDF document in the PdfViewer.
        /// </summary>
        /// <param name="annotation">An <see cref="Annotation"/> to select.</param>
        public void SelectAnnotation(Annotation annotation)
        {
            if (annotation != SelectedAnnotation)
            {
                if (this.SelectedAnnotation != null)
                {
                    this.DocumentView?.DeselectAnnotation(this.SelectedAnnotation);
                }

                this.GoToPage(annotation.PageNumber);
                var annotationYPosition = (annotation.BoundingBox.Y * AnnotationConstants.PageSizeMultiplier) 
                    - AnnotationConstants.SelectionBorderMargin;
                if (this.HorizontalOffset != null && this.VerticalOffset != null)
                {
                    this.ScrollToOffset(this.HorizontalOffset.Value, this.VerticalOffset.Value + annotationYPosition);
                }
                if (PageLayoutMode == PageLayoutMode.Continuous)
                    DocumentView?.SelectAnnotation(annotation);
                else
                    SinglePageViewContainer?.SelectAnnotation(annotation);
                this.SelectedAnnotation = annotation;
            }
        }

        internal void OpenOrCloseAnnotationEditToolbar(Annotation? annotation, bool isOpen)
        {
            if (annotation is SquareAnnotation square)
            {
                this.RenderToolbarView(this.RectangleEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.Color = square.Color;
                this.SecondaryAnnotationToolbarViewModel.FillColor = square.FillColor;
            }
            else if (annotation is CircleAnnotation circle)
            {
                this.RenderToolbarView(this.CircleEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.Color = circle.Color;
                this.SecondaryAnnotationToolbarViewModel.FillColor = circle.FillColor;
            }
            else if (annotation is LineAnnotation line)
            {
                if (line.LineEndingStyle == LineEndingStyle.None)
                    this.RenderToolbarView(this.LineEditToolbarViewMobile, isOpen);
                else if (line.LineEndingStyle == LineEndingStyle.Open) this.RenderToolbarView(this.ArrowEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.Color = line.Color;
            }
            else if (annotation is PolygonAnnotation polygon)
            {
                this.RenderToolbarView(this.PolygonEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.Color = polygon.Color;
                this.SecondaryAnnotationToolbarViewModel.FillColor = polygon.FillColor;
            }
            else if (annotation is PolylineAnnotation polyline)
            {
                this.RenderToolbarView(this.PolylineEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.Color = polyline.Color;
            }
            else if (annotation is FreeTextAnnotation freeText)
            {
                this.RenderToolbarView(this.FreeTextEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.Color = freeText.BorderColor;
                this.SecondaryAnnotationToolbarViewModel.FillColor = freeText.FillColor;
            }
            else if (annotation is InkAnnotation ink && !ink.IsSignature)
            {
                this.RenderToolbarView(this.InkEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.Color = ink.Color;
            }
            else if (annotation is InkAnnotation inkSignature && inkSignature.IsSignature)
            {
                this.RenderToolbarView(this.InkEditToolbarViewMobile, isOpen);
            }
            else if (annotation is HighlightAnnotation highlight)
            {
                this.RenderToolbarView(this.HighlightEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.FillColor = highlight.Color;
            }
            else if (annotation is UnderlineAnnotation underline)
            {
                this.RenderToolbarView(this.UnderlineEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.FillColor = underline.Color;
            }
            else if (annotation is StrikeOutAnnotation strikeout)
            {
                this.RenderToolbarView(this.StrikeOutEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.FillColor = strikeout.Color;
            }
            else if (annotation is SquigglyAnnotation squiggly)
            {
                this.RenderToolbarView(this.SquigglyEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.FillColor = squiggly.Color;
            }
            else if (annotation is StickyNoteAnnotation sticky)
            {
                this.RenderToolbarView(this.StickyNoteEditToolbarViewMobile, isOpen);
                this.SecondaryAnnotationToolbarViewModel.FillColor = sticky.Color;
            }
            else if (annotation is StampAnnotation stamp && !stamp.IsSignature)
            {
                this.RenderToolbarView(this.StampEditToolbarViewMobile, isOpen);
            }
            else if (annotation is StampAnnotation stampSignature && stampSignature.IsSignature)
            {
                this.RenderToolbarView(this.StampEditToolbarViewMobile, isOpen);
            }
            else if (annotation == null && this.previousToolbar != null && AnnotationMode == AnnotationMode.None)
            {
                this.previousToolbar.IsVisible = false;
            }
        }

        /// <summary>
        /// Deselects the specified annotation in the currently loaded PDF document in the PdfViewer.
        /// </summary>
        /// <param name="annotation">An <see cref= "Annotation"/> to deselect.</param>
        public void DeselectAnnotation(Annotation? annotation)
        {
           if (PageLayoutMode == PageLayoutMode.Continuous)
                DocumentView?.DeselectAnnotation(annotation);
            else
                SinglePageViewContainer?.DeselectAnnotation(annotation);
            OpenOrCloseAnnotationEditToolbar(annotation, false);
            if (annotation == SelectedAnnotation)
                SelectedAnnotation = null;
        }

        #endregion

        void OnSelectionChanged(object? sender, EventArgs e)
        {
            if (m_textInfoManager == null)
                return;

            if (sender is TextInfoManager textInfoManager)
            {
                TextSelectionChangedEventArgs args = new(textInfoManager.SelectedText!.ToString(), textInfoManager.CurrentSelectionPageNumber);
                if (TextSelectionChanged != null)
                {
                    List<Rect>? selectedTextLineBounds = textInfoManager.SelectedTextLineBoundsInPixels;
                    if (selectedTextLineBounds != null && selectedTextLineBounds.Count > 0 && m_documentManager != null)
                    {
                        for (int j = 0; j < selectedTextLineBounds.Count; j++)
                        {
                            args.SelectedTextLineBounds.Add(m_documentManager.ConvertClientPageRectToPdfPageRect(selectedTextLineBounds[j], textInfoManager.CurrentSelectionPageNumber - 1));
                        }
                    }
                    TextSelectionChanged.Invoke(this, args);
                }
                if (this.AnnotationMode == AnnotationMode.Highlight)
                {
                    AddTextMarkupAnnotation(TextMarkupAnnotationType.Highlight);
                    args.Handled = true;
                }
                else if (this.AnnotationMode == AnnotationMode.Underline)
                {
                    AddTextMarkupAnnotation(TextMarkupAnnotationType.Underline);
                    args.Handled = true;
                }
                else if (this.AnnotationMode == AnnotationMode.StrikeOut)
                {
                    AddTextMarkupAnnotation(TextMarkupAnnotationType.StrikeOut);
                    args.Handled = true;
                }
                else if (this.AnnotationMode == AnnotationMode.Squiggly)
                {
                    AddTextMarkupAnnotation(TextMarkupAnnotationType.Squiggly);
                    args.Handled = true;
                }
                if (this.PageLayoutMode.Equals(PageLayoutMode.Continuous))
                {
                    this.DocumentView?.SetFlowDirection(this.FlowDirection);
                    this.DocumentView?.ShowContextMenu(args);
                }
                else
                {
                    this.SinglePageViewContainer?.SetFlowDirection(this.FlowDirection);
                    this.SinglePageViewContainer?.ShowContextMenu(args);
                }
            }
        }
        #region Maui public methods
        ///<summary>
        /// Goes to the first page and loads the first page.
        /// </summary>
        public void GoToFirstPage()
        {
            this.GoToPage(1);
            if (this.PageLayoutMode == PageLayoutMode.Single && this.SinglePageViewContainer != null)
            {
                this.SinglePageViewContainer.ResetZoomState(this.PageNumber);
            }
        }

        ///<summary>
        /// Goes to the last page and loads the last page.
        /// </summary>
        public void GoToLastPage()
        {
            this.GoToPage(this.PageCount);
            if (this.PageLayoutMode == PageLayoutMode.Single && this.SinglePageViewContainer != null)
            {
                this.SinglePageViewContainer.ResetZoomState(this.PageNumber);
            }
        }

        /// <summary>
        /// Goes to the previous page and loads the previous page.
        /// </summary>
        public void GoToPreviousPage()
        {
            if (PageLayoutMode == PageLayoutMode.Continuous)
                this.GoToPage(this.PageNumber - 1);
            else if (PageLayoutMode == PageLayoutMode.Single)
                GoToPreviousPageInSinglePageViewMode();
        }

        /// <summary>
        /// Goes to the next page and loads the next page.
        /// </summary>
        public void GoToNextPage()
        {
            if (PageLayoutMode == PageLayoutMode.Continuous)
                this.GoToPage(this.PageNumber + 1);
            else if (PageLayoutMode == PageLayoutMode.Single)
                GoToNextPageInSinglePageViewMode();
        }

        async void GoToNextPageInSinglePageViewMode()
        {
            if(SinglePageViewContainer != null)
                await SinglePageViewContainer.GoToNextPage((float)this.SinglePageViewContainer.TranslationX);
        }

        async void GoToPreviousPageInSinglePageViewMode()
        {
            if (SinglePageViewContainer != null)
                await SinglePageViewContainer.GoToPreviousPage((float)this.SinglePageViewContainer.TranslationX);
        }
        /// <summary>
        /// Navigates to a bookmark entry destination on a specified page.
        /// </summary>
        /// <param name="customBookmark">A <see cref="Bookmark"/> which navigates to an entry destination.</param>
        public void GoToBookmark(Bookmark customBookmark)
        {
            this.GoToPage(customBookmark.PageNumber);
        }

        /// <summary>
        /// Prints the loaded document.
        /// </summary>
        public void PrintDocument()
        {
            MemoryStream stream = new();
            this.annotationsLoader?.SaveDocumentForPrinting(stream);
            if(stream.Length > 0)
            {
                if (printService == null)
                    printService = new PrintService();
            printService.Print(stream, this.Window.Handler, this.PageCount);
            }
        }

        /// <summary>
        /// Saves the PDF document with its annotations to a specified stream.
        /// </summary>
        /// <param name="outputStream">A <see cref="Stream"/> that represents the location where the annotated document needs to be saved.</param>
        public void SaveDocument(Stream outputStream)
        {
            this.annotationsLoader?.Save(outputStream);
        }

        /// <summary>
        /// Saves the PDF document with its annotations to a specified stream asynchronously.
        /// </summary>
        /// <param name="outputStream">A <see cref="Stream"/> that represents the location where the annotated document needs to be saved.</param>
        /// <param name="cancellationToken">A token that indicates a cancellation request.</param>
        public async Task SaveDocumentAsync(Stream outputStream, CancellationToken cancellationToken = default)
        {
            await Task.Run(() =>
            {
                this.annotationsLoader?.Save(outputStream, cancellationToken);
            });
        }

        /// <summary>
        /// Imports the annotations from a annotation data file stream.
        /// </summary>
        /// <param name="annotationDataStream"> A <see cref="Stream"/> that represents the location of the source file.</param>
        /// <param name="annotationDataFormat">To set the <see cref="AnnotationDataFormat"/> in currently loaded PDF document.</param>
        /// <param name="cancellationToken">A token that indicates a cancellation request.</param>
        public async Task ImportAnnotationsAsync(Stream annotationDataStream, AnnotationDataFormat annotationDataFormat, CancellationToken cancellationToken = default)
        {
            await Task.Run(() =>
            {
                var annotations = this.annotationsLoader?.ImportAndGetAnnotations(annotationDataStream, annotationDataFormat, cancellationToken);
                if (annotations != null && annotations.Any() && !cancellationToken.IsCancellationRequested)
                    AddAnnotations(annotations);
            });
        }

        /// <summary>
        /// Exports the annotations to an annotation data file stream.
        /// </summary>
        /// <param name="stream"> A <see cref="Stream"/> that represents the location of the export file.</param>
        /// <param name="dataFormat">To set the <see cref="AnnotationDataFormat"/> in currently loaded PDF document.</param>
        /// <param name="annotations">A <see cref="List"/> of <see cref="Annotation"/> that represents the collection of annotations that needs to be exported. If no annotations are specified, the method will export all annotations available in the loaded document.</param>
        public void ExportAnnotations(Stream stream, AnnotationDataFormat dataFormat, List<Annotation>? annotations = null)
        {
            this.annotationsLoader?.ExportAnnotations(stream, dataFormat, CancellationToken.None, annotations);
        }

        #endregion
        #endregion
    }
}

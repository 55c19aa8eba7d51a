/*
 * Shows one PDF page as a stack of child views. The busy indicator sits at index 0, then full-page
 * bitmaps, a sharper viewport-region bitmap, link views, search and selection rectangles, the
 * annotation container, selection bubbles and a context menu. RenderContent renders the bitmaps
 * and creates the annotation container the first time a loader with settings is present. From then
 * on, the container's events are translated into page units and forwarded to the annotations
 * loader. Touch, tap and long-press input drives text selection through the text info manager,
 * whose SelectionInfoChanged event redraws the highlights and bubbles. The Assign* methods must
 * supply the managers before rendering; Unload detaches every subscription and drops all
 * references.
 */
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Annotations;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Pdf;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Maui.Controls.Shapes;
using Application = Microsoft.Maui.Controls.Application;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// As an SfView, this page keeps everything in one z-ordered Children list, and m_numberOfParts
    /// indexes into it. The long-press listener interface routes a long press to OnLongPress, which
    /// starts word selection.
    /// </summary>
    internal class PdfPageView : SfView, ILongPressGestureListener
    {
        /// <summary>
        /// Holds the viewport rectangle last rendered as a region for this page.
        /// RenderViewportRegion skips work when the requested region equals it. RefreshContent and
        /// RemoveContent reset it to zero so that the next region render goes ahead.
        /// </summary>
        private Rect m_currentViewportBounds;

        /// <summary>
        /// Every async page or region request uses this token source. One Cancel call, on zoom
        /// start or page removal, aborts all renders started with it, and
        /// RestorePageRenderingCancellation replaces it before the next request.
        /// </summary>
        private CancellationTokenSource m_pageRenderingCancellation;

        /// <summary>
        /// Taken from the document manager in AssignDocumentManager. While it is null, every
        /// GetContent* method returns null and no image is created.
        /// </summary>
        private PdfPageContentManager m_pageContentManager;

        private ViewportManager m_viewportManager;

        private PdfDocumentManager m_documentManager;

        /// <summary>
        /// Set to true at the end of RenderContent and reset to false only in Unload.
        /// </summary>
        internal bool IsContentRendered { get; private set; } = false;

        /// <summary>
        /// While this is true, OnTap and OnTouch return before clearing the text selection or the
        /// context menu.
        /// </summary>
        internal bool IsZoomStarted { get; set; } = false;

        private TextInfoManager m_textInfoManager;
        private AnnotationsLoader annotationsLoader;
        private AnnotationContainerExt annotationContainer;
        private List<string> contextMenuItems;

        private TextSelectionContextMenu TextSelectionContextMenu { get; set; }
        private BusyIndicator BusyIndicator { get; set; }
        private PdfPageContentView CurrentViewportContent { get; set; }

        /// <summary>
        /// One-based. Every call into the content, viewport and text managers subtracts one,
        /// because those managers index pages from zero.
        /// </summary>
        internal int PageNumber { get; set; }

        /// <summary>
        /// True when the viewport manager asked for region rendering of this page during the last
        /// RenderContent or RefreshContent. RemoveContent resets it to false.
        /// </summary>
        internal bool IsViewportRenderingRequired { get; private set; }

        /// <summary>
        /// Counts the full-page images inserted right after the busy indicator at index 0. The
        /// newest image therefore sits at index m_numberOfParts, and the region image is inserted
        /// at m_numberOfParts + 1.
        /// </summary>
        private int m_numberOfParts = 0;

        /// <summary>
        /// Zoom of the last full-page render. The value -1 means nothing is rendered; since it
        /// never equals a real zoom, RefreshContent is forced to render again.
        /// </summary>
        private double m_currentRenderedZoomfactor = -1;
        /// <summary>
        /// Set by CheckBubblesPressed on a touch press and cleared on release. While either flag is
        /// set, touch drags move that selection end instead of starting a new selection.
        /// </summary>
        internal bool IsSelectionStartBubblePressed { get; set; }

        internal bool IsSelectionEndBubblePressed { get; set; }

        /// <summary>
        /// Page position of the last press handled by HandleTextSelection. Drag selection needs it
        /// to be non-null, and HandleReleasedAction clears it.
        /// </summary>
        internal Point? PointerPressedPosition { get; set; } = null;

        /// <summary>
        /// Decides which direction counts as "after" in IsGreater, and sets the bubble rotation in
        /// AddSelectionEnds.
        /// </summary>
        internal PdfPageRotateAngle PdfPageRotateAngle { get; set; }
        /// <summary>
        /// Rectangles drawn for search matches, kept in match order so that ChangeMatchColor can
        /// address a match by its index.
        /// </summary>
        List<Rectangle>? m_searchRectangles = null;

        /// <summary>
        /// Annotations and form widgets handed in before the annotation container exists.
        /// RenderContent replays and clears both queues when it creates the container, and Unload
        /// sets them to null.
        /// </summary>
        private List<Annotation> pendingAnnotations = new List<Annotation>();
        private List<FormWidget> pendingFormWidgets = new List<FormWidget>();

        private ObservableCollection<TextSelectionOptions> selectionOptions = new ObservableCollection<TextSelectionOptions>();
        /// <summary>
        /// While true, drags do not extend the text selection.
        /// </summary>
        internal bool IsSinglePageSwipeStarted { get; set; }

        /// <summary>
        /// The context menu rectangle in page units at its unscaled size. OnTouch ignores touches
        /// inside it, and ClearContextMenu resets it to zero.
        /// </summary>
        Rect contextMenuBounds = new Rect();
        double contextMenuWidth = 0;
        double contextMenuHeight = 0;
        /// <summary>
        /// Bounding box of the current text selection, fetched in SetContextMenuSize and used to
        /// place the context menu around the selection.
        /// </summary>
        internal Rect boundingBox = new Rect();
        /// <summary>
        /// This page's share of the viewport, as reported by the viewport manager. It keeps its
        /// previous value when the viewport info has no entry for this page.
        /// </summary>
        internal Rect viewPortRect = new Rect();

        /// <summary>
        /// A non-empty list means selection highlights are already drawn. AddSelectionHighlights
        /// then does nothing until ClearSelectionRectangles runs.
        /// </summary>
        internal List<Rectangle>? m_selectionRectangles = null;

        /// <summary>
        /// Assigned by AddSelectionEnds and released by RemoveSelectionEnds. When it is null,
        /// bubble hit-tests and bubble-based selection are skipped.
        /// </summary>
        private SelectionEndHelper SelectionEndHelper = null;
        /// <summary>
        /// Minimum gap, in page units, between the selection and the context menu. It is also the
        /// starting margin for every side in UpdateContextMenuPosition.
        /// </summary>
        double minGapForSelectionContextMenu = 10;
        Point longPressedPoint = Point.Zero;
        /// <summary>
        /// Set by FindDistanceFromSelection. ShowContextMenu adds the menu only when the selection
        /// box overlaps this page's part of the viewport.
        /// </summary>
        bool isBoundingBoxIntersectsViewport = false;

        internal event EventHandler<EventArgs> ContentRendered;
        /// <summary>
        /// Flow direction is fixed to left-to-right, so absolute child bounds given in page
        /// coordinates are not mirrored by a right-to-left parent.
        /// </summary>
        internal PdfPageView()
        {
            InitializeComponent();
            FlowDirection = FlowDirection.LeftToRight;
        }

        /// <summary>
        /// The busy indicator is added as the first child, which is why content images are inserted
        /// starting at index 1.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Colors.White;

            BusyIndicator = new BusyIndicator();
            Children.Add(BusyIndicator);

            StartShowBusy();
        }

        internal void StartShowBusy()
        {
            if (BusyIndicator != null)
            {
                // Giving the indicator a ZIndex equal to the current child count lifts it above
                // every child present at this moment.
                BusyIndicator.ZIndex = Children.Count;

                BusyIndicator.CanShowBusy(true);
            }
        }

        /// <summary>
        /// Detaches a content image and releases its bitmap source and platform handler. A null
        /// view, or one that is not a child of this page, is ignored.
        /// </summary>
        private void RemoveImage(PdfPageContentView e)
        {
            if (e != null && Children.Contains(e))
            {
                Children.Remove(e);
                e.DisposeSource();
                e.Handler = null;
                e = null;
            }
        }

        /// <summary>
        /// Synchronous path: renders the stream through GetContent and wraps it in a positioned
        /// image. Returns null when there is no stream.
        /// </summary>
        private PdfPageContentView GetContentView(Rect e, double i, bool s = false)
        {
            Stream pageStream = GetContent(e, i, s);

            if (pageStream == null)
                return null;

            return CreateContentView(pageStream, e);
        }

        private async Task<PdfPageContentView> GetContentViewAsync(Rect e, double i)
        {
            Stream pageStream = await GetContentAsync(e, i);
            if (pageStream == null) return null;
            return CreateContentView(pageStream, e);
        }

        /// <summary>
        /// The image is hidden from accessibility, placed at absolute bounds `i` and stretched with
        /// Aspect.Fill, so a bitmap rendered at a higher zoom fills the page rectangle. Setting the
        /// source is dispatched to the UI thread because callers may reach this from a continuation
        /// of an awaited render.
        /// </summary>
        private PdfPageContentView CreateContentView(Stream e, Rect i)
        {
            var pageStream = e;
            var image = new PdfPageContentView();

            AutomationProperties.SetIsInAccessibleTree(image, false);
            AbsoluteLayout.SetLayoutBounds(image, i);

            image.Aspect = Aspect.Fill;
            DispatcherUtils.Dispatch(this, () => image.SetSource(pageStream));
            return image;
        }

        /// <summary>
        /// Awaits a region render when `s` is true, or a full-page render otherwise, then places
        /// the result at `e`. Returns null if the manager is missing or yields no stream.
        /// </summary>
        private async Task<PdfPageContentView> GetContentWithRegionAsync(Rect e, double i, bool s = false)
        {
            Stream pageStream = await GetContentRegionAsync(e, i, s);

            if (pageStream == null)
                return null;

            return CreateContentView(pageStream, e);
        }

        /// <summary>
        /// When `s` is true, `e` is a region in layout units that is divided by PageSizeMultiplier
        /// before GetPageRegionAsync. For example, with a multiplier of 2 the region (100, 200,
        /// 300, 400) is sent as (50, 100, 150, 200). Otherwise the whole page is requested at `e`'s
        /// size and zoom `i`.
        /// </summary>
        private Task<Stream> GetContentRegionAsync(Rect e, double i, bool s = false)
        {
            if (m_pageContentManager == null)
                return Task.FromResult<Stream>(null);

            // Makes sure a live token source exists, so this request can be cancelled by
            // CancelRerendering, a zoom start or RemoveContent.
            RestorePageRenderingCancellation();

            if (s)
            {
                // Rect is a struct, so scaling this copy leaves the caller's rectangle unchanged;
                // the caller later uses it as the image bounds.
                var temp = e;
                //converting [0..1037,0..1238,0..149,0..149] DPI to [0..773,0..922,0..111,0..111]
                if (m_documentManager != null)
                {
                    temp.X /= m_documentManager.PageSizeMultiplier;
                    temp.Y /= m_documentManager.PageSizeMultiplier;
                    temp.Width /= m_documentManager.PageSizeMultiplier;
                    temp.Height /= m_documentManager.PageSizeMultiplier;
                }

                if (m_pageRenderingCancellation is not null)
                    return m_pageContentManager.GetPageRegionAsync(PageNumber - 1, temp, i, m_pageRenderingCancellation.Token);

                return m_pageContentManager.GetPageRegionAsync(PageNumber - 1, temp, i, default);
            }
            else
            {// PDFPage size = bounds.size * zoom

                if (m_pageRenderingCancellation is not null)
                    return m_pageContentManager.GetPageAsync(PageNumber - 1, e.Size, i, m_pageRenderingCancellation.Token);

                return m_pageContentManager.GetPageAsync(PageNumber - 1, e.Size, i, default);
            }
        }

        /// <summary>
        /// Full-page counterpart of GetContentRegionAsync. The page is rendered at `e`'s size with
        /// zoom `i` and the current cancellation token.
        /// </summary>
        private Task<Stream> GetContentAsync(Rect e, double i)
        {
            if (m_pageContentManager == null)
                return Task.FromResult<Stream>(null);

            RestorePageRenderingCancellation();

            // PDFPage size = bounds.size * zoom
            if (m_pageRenderingCancellation is not null)
                return m_pageContentManager.GetPageAsync(PageNumber - 1, e.Size, i, m_pageRenderingCancellation.Token);

            return m_pageContentManager.GetPageAsync(PageNumber - 1, e.Size, i, default);
        }

        /// <summary>
        /// Reuses the current token source until it is cancelled, then disposes it and creates a
        /// new one. This keeps requests made after a cancellation from starting out already
        /// cancelled.
        /// </summary>
        private void RestorePageRenderingCancellation()
        {
            if (m_pageRenderingCancellation is null || m_pageRenderingCancellation.IsCancellationRequested)
            {
                m_pageRenderingCancellation?.Dispose();
                m_pageRenderingCancellation = new CancellationTokenSource();
            }
        }

        /// <summary>
        /// Cancels every render that holds the current token. The next request receives a fresh
        /// source through RestorePageRenderingCancellation.
        /// </summary>
        internal void CancelRerendering()
        {
            if (m_pageRenderingCancellation != null && m_pageRenderingCancellation is not null)
            {
                m_pageRenderingCancellation.Cancel();
            }
        }

        /// <summary>
        /// Blocking counterpart of GetContentRegionAsync. It applies the same PageSizeMultiplier
        /// scaling of the region but passes no cancellation token.
        /// </summary>
        private Stream GetContent(Rect e, double i, bool s = false)
        {
            if (m_pageContentManager == null)
                return null;

            Stream pageStream = null;

            if (s)
            {
                var temp = e;
                //converting [0..1037,0..1238,0..149,0..149] DPI to [0..773,0..922,0..111,0..111]
                if (m_documentManager != null)
                {
                    temp.X /= m_documentManager.PageSizeMultiplier;
                    temp.Y /= m_documentManager.PageSizeMultiplier;
                    temp.Width /= m_documentManager.PageSizeMultiplier;
                    temp.Height /= m_documentManager.PageSizeMultiplier;
                }
                pageStream = m_pageContentManager.GetPageRegion(PageNumber - 1, temp, i);
            }
            else
                pageStream = m_pageContentManager.GetPage(PageNumber - 1, e.Size, i);

            return pageStream;
        }


        internal void AssignViewportManager(ViewportManager e)
        {
            m_viewportManager = e;
        }

        /// <summary>
        /// Before the container exists, the widget is queued in pendingFormWidgets and added when
        /// RenderContent creates the container. After Unload the queue is null, so the widget is
        /// not kept.
        /// </summary>
        internal void AddFormWidget(FormWidget e)
        {
            if (annotationContainer != null)
                annotationContainer?.AddFormWidget(e);
            else
                pendingFormWidgets?.Add(e);
        }
        /// <summary>
        /// Queues the annotation the same way as AddFormWidget. Adding a highlight, strikeout,
        /// underline or squiggly annotation also clears the current text selection and its bubbles.
        /// </summary>
        internal void AddAnnotation(Annotation e)
        {
            if (annotationContainer != null)
                annotationContainer?.AddAnnotation(e);
            else
                pendingAnnotations?.Add(e);

            if (e is HighlightAnnotation || e is StrikeOutAnnotation || e is UnderlineAnnotation || e is SquigglyAnnotation)
                ClearTextSelectionTraces();
        }
        /// <summary>
        /// Has no effect until the annotation container has been created by RenderContent.
        /// </summary>
        internal void InkEraserThicknessChanged()
        {
            if (annotationContainer != null)
                annotationContainer?.InkEraserThicknessChanged();
        }
        /// <summary>
        /// Forwards the annotation, point and float to the container's GetInkView. Nothing happens
        /// before the container exists.
        /// </summary>
        internal void EraseInkPoints(Annotation e, PointF i, float s)
        {
            if (annotationContainer != null)
            {
                annotationContainer?.GetInkView(e, i, s);
            }
        }
        /// <summary>
        /// Tracks whether consecutive polyline or polygon taps stay on one page. The first tap
        /// records page `i` and marks it as the same page; later taps compare against the recorded
        /// page. For example, a first tap on page 3 followed by a tap on page 4 sets
        /// TappedOnSamePage to false.
        /// </summary>
        internal void CheckPolylineOrPolygonTappedOnSamePage(Core.Internals.TapEventArgs e, int i)
        {
            if (annotationsLoader != null)
            {
                if (!annotationsLoader.IsPolylineOrPolygonStarted)
                {
                    annotationsLoader.IsPolylineOrPolygonStarted = true;
                    annotationsLoader.PreviouslyTappedPageNumber = i;
                    annotationsLoader.TappedOnSamePage = true;
                }
                else
                {
                    annotationsLoader.TappedOnSamePage = annotationsLoader.PreviouslyTappedPageNumber == i;
                }
            }
        }
        /// <summary>
        /// Clears the tracking, so the next polyline or polygon tap is treated as the first one.
        /// </summary>
        internal void ResetPolylineAndPolygonTappedProperty()
        {
            if (annotationsLoader != null)
            {
                annotationsLoader.IsPolylineOrPolygonStarted = false;
                annotationsLoader.TappedOnSamePage = false;
                annotationsLoader.PreviouslyTappedPageNumber = 0;
            }
        }
        /// <summary>
        /// Returns false when no loader is assigned.
        /// </summary>
        internal bool ReturnPolylineOrPolygonTappedPropertyValue()
        {
            var returnValue = false;
            if (annotationsLoader != null)
            {
                returnValue = annotationsLoader.TappedOnSamePage;
            }
            return returnValue;
        }
        internal void RemoveAnnotation(Annotation e)
        {
            annotationContainer?.RemoveAnnotation(e);
        }
        /// <summary>
        /// Without a container there is no view to select, so the loader's selected event is raised
        /// directly with the annotation.
        /// </summary>
        internal void SelectAnnotation(Annotation e)
        {
            annotationContainer?.SelectAnnotation(e);
            
            if(annotationContainer == null)
            {
                var args = new AnnotationEventArgs(e);

                annotationsLoader?.OnAnnotationSelected(args);
            }
        }
        internal void DeselectAnnotation(Annotation e)
        {
            annotationContainer?.DeselectAnnotation(e);
        }
        internal void CloseComboBoxListView()
        {
            if (annotationContainer != null)
                annotationContainer.CloseAllComboBoxListView();
        }
        internal void UnfocusFormFields()
        {
            if (annotationContainer != null)
                annotationContainer.UnfocusFormFields();
        }
        /// <summary>
        /// A null loader is ignored and the current one is kept. The PropertyChanged subscription
        /// made here is removed in Unload and UnloadForCurrentPage.
        /// </summary>
        internal void AssignAnnotationsLoader(AnnotationsLoader e)
        {
            if (e != null)
            {
                annotationsLoader = e;
                annotationsLoader.PropertyChanged += AnnotationsLoader_PropertyChanged;
            }
        }

        /// <summary>
        /// Mirrors the loader's AnnotationMode and PageLayoutMode onto the container as they
        /// change. A mode change that happens before the container exists is picked up when
        /// RenderContent sets the mode on creation.
        /// </summary>
        void AnnotationsLoader_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (annotationsLoader != null)
            {
                // Deactivate editing unfinished annotations if the annotation mode is changed.
                if (annotationContainer != null && e.PropertyName == "AnnotationMode")
                {
                    annotationContainer.SetAnnotationMode(annotationsLoader.AnnotationMode);
                }
                else if (annotationsLoader != null && annotationContainer != null && e.PropertyName == "PageLayoutMode")
                {
                    annotationContainer.PageLayoutMode = annotationsLoader.PageLayoutMode;
                }
            }
        }
        internal void AssignTextInfoManager(TextInfoManager e)
        {
            m_textInfoManager = e;
        }
        /// <summary>
        /// A null manager is ignored. The page content manager used for all rendering comes from
        /// the document manager.
        /// </summary>
        internal void AssignDocumentManager(PdfDocumentManager e)
        {
            if (e != null)
            {
                m_documentManager = e;
                m_pageContentManager = e.PageContentManager;
            }
        }

        /// <summary>
        /// async void, so callers cannot await it; completion is signalled by ContentRendered. If
        /// region rendering is required, it starts RenderViewportRegion without waiting and renders
        /// a synchronous full-page backdrop at zoom 1. Otherwise it awaits a full-page render at
        /// max(1, zoom): zoom 0.5 renders at 1, and zoom 2.5 renders at 2.5.
        /// </summary>
        internal async void RenderContent()
        {
            if (m_viewportManager == null)
                return;

            var controlBounds = AbsoluteLayout.GetLayoutBounds(this);
            var requiredZoomFactor = m_viewportManager.ZoomFactor;

            if (m_viewportManager.IsViewportRenderingRequired(PageNumber - 1))
            {
                IsViewportRenderingRequired = true;
                RenderViewportRegion();
                this.BusyIndicator?.CanShowBusy(false);
                requiredZoomFactor = 1;

                // The backdrop is only rendered at zoom 1, because the sharp detail comes from the
                // region image that RenderViewportRegion inserts one index above the latest
                // full-page image.
                PdfPageContentView image = GetContentView(new Rect(Point.Zero, controlBounds.Size), requiredZoomFactor);
                if (image != null)
                {
                    m_currentRenderedZoomfactor = requiredZoomFactor;
                    m_numberOfParts++;
                    Children.Insert(m_numberOfParts, image);
                }
            }
            else
            {
                requiredZoomFactor = Math.Max(1, requiredZoomFactor);
                PdfPageContentView image = await GetContentViewAsync(new Rect(Point.Zero, controlBounds.Size), requiredZoomFactor);

                if (image != null)
                {
                    m_currentRenderedZoomfactor = requiredZoomFactor;
                    m_numberOfParts++;
                    // Inserting at index n needs at least n children. If the page was cleared
                    // during the await, for example by Unload calling Children.Clear, the count
                    // falls short, so the image is not added and its source is released. For
                    // example, with only the busy indicator (count 1) and m_numberOfParts 1, the
                    // insert succeeds at index 1.
                    if (Children.Count >= m_numberOfParts)
                        Children.Insert(m_numberOfParts, image);
                    else
                        image.DisposeSource();
                }

                this.BusyIndicator?.CanShowBusy(false);
            }

                  
            // From here on, the code runs on both render paths, even when no image was produced.
            IsContentRendered = true;
            // The loader handles link annotations with this page as the target. OnTap and OnTapped
            // later look for LinkView children of this page.
            if (annotationsLoader != null)
                annotationsLoader.RenderLinkAnnotations(this);
            // The container is created only while annotationContainer is null and the loader has
            // settings. Later renders skip this block and only re-render links and raise
            // ContentRendered.
            if (annotationContainer == null && annotationsLoader != null && annotationsLoader.Settings != null)
            {
                annotationContainer = new AnnotationContainerExt(PageNumber, annotationsLoader.Settings);
                // PDF-49175 - Issue with text build up when resizing and navigating between pages
                if (m_viewportManager != null)
                {
                    annotationContainer.AssignViewportManager(m_viewportManager);
                    // Zoom events drive the cancellation of renders and the visibility and scale
                    // of sticky notes and free text. Unload and UnloadForCurrentPage unsubscribe
                    // them.
                    m_viewportManager.ZoomStarted += OnZoomStarted;
                    m_viewportManager.ZoomEnded += OnZoomEnded;
                    m_viewportManager.ZoomChanged += OnZoomChanged;
                }
                annotationContainer.AnnotationViewAdded += AnnotationContainer_AnnotationAdded;
                annotationContainer.AnnotationViewSelected += AnnotationContainer_AnnotationSelected;
                annotationContainer.AnnotationViewDeselected += AnnotationContainer_AnnotationDeselected;
                annotationContainer.AnnotationViewEdited += AnnotationContainer_AnnotationEdited;
                annotationContainer.InkErased += AnnotationContainer_InkErased;
                annotationContainer.AnnotationDragBegan += AnnotationContainer_AnnotationDragBegan;
                annotationContainer.AnnotationDragEnded += AnnotationContainer_AnnotationDragEnded;
                annotationContainer.Tapped += AnnotationContainer_Tapped;
                annotationContainer.Touched += AnnotationContainer_Touched;
                annotationContainer.OnTapToAddSignature += AnnotationContainer_OnTapToAddSignature;
                // Added after the images and existing highlights, so annotations draw above the
                // page bitmap.
                Children.Add(annotationContainer);

                if (annotationsLoader.AnnotationMode != AnnotationMode.Ink)
                {
                    annotationContainer.SetAnnotationMode(annotationsLoader.AnnotationMode);
                }
                else
                {
                    // Picks the first unconfirmed ink recorded for this page and hands it to the
                    // container along with the ink mode. The value is null when there is none or
                    // when the loader's list is null.
                    var unconfirmedInk = annotationsLoader.UnconfirmedInks?.Where(ink => ink.PageNumber == PageNumber).FirstOrDefault();
                    annotationContainer.SetAnnotationMode(annotationsLoader.AnnotationMode, unconfirmedInk);
                }

                // Queued widgets and annotations are replayed in the order they arrived, then the
                // queues are cleared so they are not added twice.
                if (pendingFormWidgets?.Count > 0)
                {
                    foreach (FormWidget formItem in pendingFormWidgets)
                    {
                        annotationContainer?.AddFormWidget(formItem);
                    }
                    pendingFormWidgets.Clear();
                }

                if (pendingAnnotations?.Count > 0)
                {
                    foreach (Annotation annotation in pendingAnnotations)
                    {
                        annotationContainer?.AddAnnotation(annotation);
                    }
                    pendingAnnotations.Clear();
                }
            }

            ContentRendered?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Converts the tap from view coordinates to PDF page points by dividing by zoom times
        /// PageSizeMultiplier. For example, with zoom 2 and a multiplier of 1.5, a tap at X 300
        /// becomes 100.
        /// </summary>
        private void AnnotationContainer_OnTapToAddSignature(object? sender, Core.Internals.TapEventArgs e)
        {
            float pointX = (float)(e.TapPoint.X / (AnnotationConstants.ZoomFactor * AnnotationConstants.PageSizeMultiplier));
            float pointy = (float)(e.TapPoint.Y / (AnnotationConstants.ZoomFactor * AnnotationConstants.PageSizeMultiplier));
            Syncfusion.Drawing.PointF point = new Syncfusion.Drawing.PointF(pointX, pointy);
            annotationsLoader?.OnTapToAddSignature(PageNumber, point);
        }

        internal void InvokeContentRendered()
        {
            ContentRendered?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs only when text selection is enabled. It starts storing this page's text without
        /// awaiting it and subscribes to selection changes, which redraw the highlights through
        /// OnTextSelectionInfoChanged.
        /// </summary>
        internal void SetTextInfoManager()
        {
            if (m_textInfoManager?.EnableTextSelection != true)
                return;
            m_textInfoManager.StoreTextAsync(PageNumber);
            m_textInfoManager.SelectionInfoChanged += OnTextSelectionInfoChanged;
        }

        private void AnnotationContainer_Touched(object? sender, Core.Internals.PointerEventArgs e)
        {
            OnTouch(e);
        }

        private void AnnotationContainer_Tapped(object? sender, Core.Internals.TapEventArgs e)
        {
            // PDF-49621 - Handled the ink annotation edit mode click event invoke failures
            OnTap(e);
        }

        /// <summary>
        /// Notifies the loader of every page tap first. Returns true only when the loader is in
        /// None mode and a LinkView under the tap was passed to it; otherwise returns false.
        /// </summary>
        internal bool OnTapped(Core.Internals.TapEventArgs e)
        {
            // PDF-49607 - Resol tapping multiple signatures not deselecting properly
            annotationsLoader?.OnPageTapped(this);
            if (annotationsLoader != null && annotationsLoader.AnnotationMode == AnnotationMode.None)
            {
                // The TapEventArgs.TouchPoint is screen value and able to navigate when tapping link annotation decrease the zoomFactor value.
                var scaledPoint = e.TapPoint;
                // The tap point is in zoomed view units while link bounds are not, so both
                // coordinates are divided by the zoom factor. For example, at zoom 2 a tap at
                // (400, 600) is tested as (200, 300).
                scaledPoint = new Point(scaledPoint.X / AnnotationConstants.ZoomFactor, scaledPoint.Y / AnnotationConstants.ZoomFactor);
                var visualChildren = Children.Where(child => child is LinkView view && view.Bounds.Contains(scaledPoint));
                var linkInformation = new List<LinkView>();
                foreach (var child in visualChildren)
                {
                    if (child is LinkView linkView)
                    {
                        linkInformation.Add(linkView);
                    }
                }

                if (linkInformation != null && linkInformation.Count() > 0)
                {
                    var view = linkInformation.FirstOrDefault();

                    if (view != null)
                    {
                        annotationsLoader.OnLinkTapped(view);
                        return true;
                    }
                }
            }

            return false;
        }

        internal void OnFormFieldTapped(FormWidget e)
        {
            annotationsLoader?.OnFormFieldTapped(e);
        }

        /// <summary>
        /// Clears the selected flag, unfocuses a sticky note, and raises the loader's deselected
        /// event. Arguments without an annotation view are ignored.
        /// </summary>
        private void AnnotationContainer_AnnotationDeselected(object? sender, AnnotationViewEventArgs e)
        {
            if (e?.AnnotationView is IAnnotationView annotationView)
            {
                annotationView.Annotation.IsSelected = false;
                if (annotationView.Annotation is StickyNoteAnnotation stickyNoteAnnotation)
                    stickyNoteAnnotation.Unfocus();

                var args = new AnnotationEventArgs(annotationView.Annotation);
                annotationsLoader?.OnAnnotationDeselected(args);
            }
        }

        /// <summary>
        /// ErasedInkViews and NewValue are parallel: the n-th erased view receives the n-th new
        /// points collection. The index advances even for views that carry no InkAnnotation, so the
        /// pairing stays aligned.
        /// </summary>
        private void AnnotationContainer_InkErased(object? sender, InkErasedEventArgs e)
        {
            int index = 0;
            foreach (InkDrawableView inkView in e.ErasedInkViews)
            {
                var inkAnnot = (inkView as IAnnotationView)?.Annotation as InkAnnotation;
                if (inkAnnot != null)
                {
                    inkAnnot.PointsCollection = e.NewValue[index];
                }
                index++;
            }
            annotationsLoader?.OnInkErased(e);
        }

        /// <summary>
        /// Converts the edited view bounds into PDF page units. Each side is widened by half the
        /// border width times the multiplier, minus the selection margin, and the result is divided
        /// by the multiplier. For example, with border 2, multiplier 1.5 and margin 4, the
        /// adjustment is 1.5 − 4 = −2.5, so an old X of 50 becomes (50 + 2.5) / 1.5 = 35.
        /// </summary>
        private void AnnotationContainer_AnnotationEdited(object? sender, AnnotationViewEditedEventArgs e)
        {
            ShapeDrawableView? shapeAnnotView = default;

            // Without the document manager the size multiplier is unknown, so the annotation is
            // left unchanged.
            if (m_documentManager is null)
                return;

            //Converting to 96 DPI with appropriate size multiplier
            var offset = AnnotationConstants.SelectionBorderMargin;
            var size = (float)m_documentManager.PageSizeMultiplier;
            var zoomFactor = AnnotationConstants.ZoomFactor;
            if (e.AnnotationView is IAnnotationView annotView)
            {
                // Unboxing casts: an old or new value that is not a Rect throws
                // InvalidCastException.
                var oldBounds = (Rect)e.OldValue;
                var newBounds = (Rect)e.NewValue;
                var borderWidth = 0d;
                if (annotView.Annotation is ShapeAnnotation shapeAnnotation)
                    borderWidth = shapeAnnotation.BorderWidth;
                else if (annotView.Annotation is InkAnnotation inkAnnotation)
                    borderWidth = inkAnnotation.BorderWidth;
                // Included the border width into it.
                var Adjustment = ((borderWidth / 2) * size) - offset;

                var ActualX = ((oldBounds.X - Adjustment) / size);
                var ActualY = ((oldBounds.Y - Adjustment) / size);
                var ActualWidth = ((oldBounds.Width + (Adjustment * 2)) / size);
                var ActualHeight = ((oldBounds.Height + (Adjustment * 2)) / size);
                oldBounds = new Rect(ActualX, ActualY, ActualWidth, ActualHeight);

                ActualX = ((newBounds.X - Adjustment) / size);
                ActualY = ((newBounds.Y - Adjustment) / size);
                // For the new bounds at zoom 1 or more, width and height are divided by the zoom
                // first, except for stamps; X and Y are not. For example, at zoom 2 with width
                // 200, adjustment −2.5 and multiplier 1.5, the width becomes (100 − 5) / 1.5 ≈
                // 63.3.
                if (zoomFactor >= 1 && !(annotView.Annotation is StampAnnotation))
                {
                    ActualWidth = (((newBounds.Width / zoomFactor) + (Adjustment * 2)) / size);
                    ActualHeight = (((newBounds.Height / zoomFactor) + (Adjustment * 2)) / size);
                }
                else
                {
                    ActualWidth = ((newBounds.Width + (Adjustment * 2)) / size);
                    ActualHeight = ((newBounds.Height + (Adjustment * 2)) / size);
                }
                newBounds = new Rect(ActualX, ActualY, ActualWidth, ActualHeight);

                // Related PDF-46618. Here floating-point value is lost while dividing the points and setting the points with edited values.
                if (annotView.Annotation is LineAnnotation lineAnnotation && (shapeAnnotView = annotView as ShapeDrawableView) is not null && (oldBounds.Width != newBounds.Width || oldBounds.Height != newBounds.Height))
                {
                    float[] linePoints = new float[] { shapeAnnotView.LinePoints[0] / size, shapeAnnotView.LinePoints[1] / size, shapeAnnotView.LinePoints[2] / size, shapeAnnotView.LinePoints[3] / size };
                    lineAnnotation.Points = linePoints;
                }
                else if (annotView is ShapeDrawableView shapeDrawableView && (annotView.Annotation is PolylineAnnotation || annotView.Annotation is PolygonAnnotation))
                {
                    // Polyline and polygon vertices come from the view's PolylinePoints divided by
                    // the multiplier. When PolylinePoints is null, an empty list is written.
                    var points = new List<PointF>();
                    if (shapeDrawableView.PolylinePoints != null)
                    {
                        for (var points_i = 0; points_i < shapeDrawableView.PolylinePoints.Count; points_i++)
                        {
                            points.Add(new PointF(shapeDrawableView.PolylinePoints[points_i].X / size, shapeDrawableView.PolylinePoints[points_i].Y / size));
                        }
                    }

                    if (annotView.Annotation is PolylineAnnotation polylineAnnotation)
                        polylineAnnotation.Points = points;
                    else if (annotView.Annotation is PolygonAnnotation polygonAnnotation)
                        polygonAnnotation.Points = points;
                }
                else
                {
                    //Re-setting the annotation bounds only when the geometry is changed as the page is refreshed and 'SetBounds' refers back geometry selected property of Ink annotation.
                    if (annotView.Annotation is InkAnnotation inkAnnotation)
                        inkAnnotation.Bounds = newBounds;
                    else if (annotView.Annotation is ShapeAnnotation borderAnnotation)
                        borderAnnotation.Bounds = newBounds;
                    else if (annotView.Annotation is StampAnnotation stampAnnotation)
                        stampAnnotation.Bounds = newBounds;
                    else if (annotView.Annotation is StickyNoteAnnotation stickyAnnotation)
                        stickyAnnotation.Bounds = newBounds;
                    else if (annotView.Annotation is FreeTextAnnotation freeTextAnnotation)
                        freeTextAnnotation.Bounds = newBounds;
                }

                // Ink bounds updated is already updated in the edit call back.
            }
        }

        /// <summary>
        /// Marks the annotation as selected before raising the loader's selected event. Views
        /// without an annotation are ignored.
        /// </summary>
        private void AnnotationContainer_AnnotationSelected(object? sender, AnnotationViewEventArgs e)
        {
            if (e.AnnotationView is IAnnotationView annotView && annotView.Annotation != null)
            {
                var args = new AnnotationEventArgs(annotView.Annotation);
                annotView.Annotation.IsSelected = true;
                annotationsLoader?.OnAnnotationSelected(args);
            }
        }

        /// <summary>
        /// The end of a drag hands panning back to the viewer for the same pointer device type.
        /// </summary>
        private void AnnotationContainer_AnnotationDragEnded(object? sender, Core.Internals.PointerEventArgs e)
        {
            annotationsLoader?.RequestPanModeChange(true, e.PointerDeviceType);
        }

        /// <summary>
        /// Panning is disabled while an annotation is dragged. In ink mode, the open ink session on
        /// this page is ended first.
        /// </summary>
        private void AnnotationContainer_AnnotationDragBegan(object? sender, Core.Internals.PointerEventArgs e)
        {
            //PDF-48413 - Restricted pan/zoom while ink annotation dragging
            if (annotationsLoader != null)
            {
                if (annotationsLoader.AnnotationMode == AnnotationMode.Ink)
                    annotationsLoader.EndInkSession(this.PageNumber);

                annotationsLoader.RequestPanModeChange(false, e.PointerDeviceType);
            }
        }

        /// <summary>
        /// Forwards a property change to the container. Without a container, the annotation's dirty
        /// mark is cleared directly. Color and opacity changes of a highlight are also passed to
        /// ChangeHighlightProperty.
        /// </summary>
        internal void UpdateAnnotationView(Annotation e, string i)
        {
            annotationContainer?.UpdateAnnotationView(e, i);

            if (annotationContainer == null)
            {
                e?.SetMarkAnnotationViewDirty(false);
            }

            if (e is HighlightAnnotation && (i == nameof(HighlightAnnotation.Color) || i == nameof(HighlightAnnotation.Opacity)))
                annotationContainer?.ChangeHighlightProperty(e);
        }

        internal void ResetInkCanvas()
        {
            annotationContainer?.ResetInkCanvas();
        }

        /// <summary>
        /// Annotations drawn on the container receive this page's number before the loader
        /// announces them.
        /// </summary>
        private void AnnotationContainer_AnnotationAdded(object? sender, AnnotationViewEventArgs e)
        {
            if (e.AnnotationView is IAnnotationView annotView)
            {
                annotView.Annotation.PageNumber = PageNumber;
                annotationsLoader?.OnAnnotationAdded(annotView.Annotation);
            }
        }

        /// <summary>
        /// Re-renders the full-page bitmap at the current zoom by reusing the existing image view.
        /// If region rendering is now required, it clears the stored region so the next
        /// RenderViewportRegion renders again, sets the flag, and stops. Otherwise it removes the
        /// region image and skips rendering when the zoom matches the last render.
        /// </summary>
        internal void RefreshContent()
        {
            if (m_pageContentManager == null || m_viewportManager == null)
                return;

            if (m_viewportManager.IsViewportRenderingRequired(PageNumber - 1))
            {
                if (!m_currentViewportBounds.IsEmpty)
                    m_currentViewportBounds = Rect.Zero;

                IsViewportRenderingRequired = true;
                return;
            }

            IsViewportRenderingRequired = false;
            DispatcherUtils.Dispatch(this, () => RemoveImage(CurrentViewportContent));

            // Zooms below 1 are rendered at 1. For example, zoom 0.75 maps to 1; if the last
            // render was also at 1, the method returns without rendering.
            double requiredZoomFactor = Math.Max(1, m_viewportManager.ZoomFactor);

            if (requiredZoomFactor == m_currentRenderedZoomfactor)
                return;

            var bounds = AbsoluteLayout.GetLayoutBounds(this);

            // Renders synchronously and replaces the source of the image already at index
            // m_numberOfParts; no new child is added. If no image sits there, the stream is not
            // used and the zoom record is not updated.
            var pageStream = m_pageContentManager.GetPage(PageNumber - 1, bounds.Size, requiredZoomFactor);
            PdfPageContentView image = null;
            if (pageStream != null && Children.Count > m_numberOfParts 
                && Children[m_numberOfParts] is PdfPageContentView savedImage)
            {
                image = savedImage;
            }

            if (pageStream != null && image != null)
            {
                m_currentRenderedZoomfactor = requiredZoomFactor;
                AbsoluteLayout.SetLayoutBounds(image, new Rect(Point.Zero, bounds.Size));

                DispatcherUtils.Dispatch(this, () => image.SetSource(pageStream));
            }
        }

        /// <summary>
        /// Renders only the visible part of the page at the current zoom and places it above the
        /// newest full-page image. It returns early when the viewport info has no entry for this
        /// page or when the region is unchanged.
        /// </summary>
        internal async void RenderViewportRegion()
        {
            if (m_viewportManager == null || m_viewportManager.CurrentViewportInfo == null || !m_viewportManager.CurrentViewportInfo.ContainsKey(PageNumber - 1))
                return;

            var viewportRegion = m_viewportManager.CurrentViewportInfo[PageNumber - 1];
            if (m_currentViewportBounds != viewportRegion)
                m_currentViewportBounds = viewportRegion;
            else
                return;

            // The region is shifted left by half the difference between the widest page and this
            // page's width. For example, a maximum width of 800 and a page width of 600 shift X by
            // 100.
            double xToReduce = 0;
            if (m_documentManager != null && m_viewportManager.PagesBoundsInfo != null)
                xToReduce = (m_documentManager.MaxPageWidth - m_viewportManager.PagesBoundsInfo[PageNumber - 1].Width) / 2;

            viewportRegion.X -= xToReduce;

            PdfPageContentView contentView = await GetContentWithRegionAsync(viewportRegion, m_viewportManager.ZoomFactor, true);

            // On the UI thread, the old region image is removed first. The new one is inserted
            // only if index m_numberOfParts + 1 is reachable, and CurrentViewportContent is
            // updated even when nothing was inserted or the render returned null.
            DispatcherUtils.Dispatch(this, () =>
            {
                RemoveImage(CurrentViewportContent);
                if (contentView != null && !(m_numberOfParts + 1 > Children.Count))
                    Children.Insert(m_numberOfParts + 1, contentView);
                CurrentViewportContent = contentView;
            });
        }

        /// <summary>
        /// This method used to clear annotationContainer instance.
        /// </summary>
        internal void ClearAnnotationContainerInstance()
        {
            if (annotationContainer != null)
                annotationContainer = null;
        }

        /// <summary>
        /// Removes the rendered images, cancels pending renders, removes the region image, the
        /// annotation container, the link views and the selection bubbles. The annotationContainer
        /// reference itself is kept.
        /// </summary>
        internal void RemoveContent()
        {
            IsViewportRenderingRequired = false;
            m_currentViewportBounds = Rect.Zero;

            if (Children.Count > m_numberOfParts)
            {
                DispatcherUtils.Dispatch(this, () =>
                {
                    // Walks from the newest image down to index 1, leaving the busy indicator at
                    // index 0 untouched.
                    for (int i = m_numberOfParts; i >= 1; i--)
                    {
                        if (Children[i] is PdfPageContentView pdfPageContentView)
                        {
                            RemoveImage(pdfPageContentView);
                        }
                    };
                    m_currentRenderedZoomfactor = -1;
                });
                m_numberOfParts = 0;
            }

            //To cancel the thumbnail rendering during unloading the page
            m_pageRenderingCancellation?.Cancel();

            DispatcherUtils.Dispatch(this, () =>
            {
                RemoveImage(CurrentViewportContent);
                if (annotationContainer != null && Children.Contains(annotationContainer))
                    Children.Remove(annotationContainer);
            });

            RemoveLinkAnnotations();
            RemoveSelectionEnds();
        }

        /// <summary>
        /// Scans backwards so that removals do not shift indices not yet visited. Index 0 is
        /// skipped.
        /// </summary>
        private void RemoveLinkAnnotations()
        {
            if (Children.Count > 0)
            {
                DispatcherUtils.Dispatch(this, () =>
                {
                    for (int i = Children.Count - 1; i >= 1; i--)
                    {
                        if (Children[i] is LinkView linkView)
                        {
                            Children.Remove(linkView);
                        }
                    };
                });
            }
        }

        /// <summary>
        /// Full teardown. RemoveContent runs first, while the managers are still set. Then the
        /// token source is disposed, the indicator removed, the overlays cleared and the pending
        /// queues nulled. Finally the children are cleared, form field views disposed, events
        /// detached and references released. RenderContent returns early until a viewport manager
        /// is assigned again.
        /// </summary>
        internal void Unload()
        {
            RemoveContent();

            m_pageRenderingCancellation?.Dispose();
            m_pageRenderingCancellation = null;

            if (BusyIndicator != null)
            {
                Children.Remove(BusyIndicator);
                BusyIndicator.Handler = null;
                BusyIndicator = null;
            }
            ClearSearchRectangles();
            ClearTextSelectionTraces();
            ClearContextMenu();

            IsContentRendered = false;

            pendingAnnotations?.Clear();
            pendingAnnotations= null;
            pendingFormWidgets?.Clear();
            pendingFormWidgets = null;

            Children.Clear();
            if (annotationContainer != null)
            {
                // Only text box, combo box, checkbox, radio button and button widget views are
                // disposed. Other children of the container are just cleared.
                for (var i = 0; i < annotationContainer.Children.Count; i++)
                {
                    if (annotationContainer.Children[i] != null && annotationContainer.Children[i] is TextBoxWidgetView drawableView)
                    {
                        drawableView.Dispose();
                    }
                    else if (annotationContainer.Children[i] is ComboBoxWidgetView drawableView1)
                    {
                        drawableView1.Dispose();
                    }
                    else if (annotationContainer.Children[i] is CheckboxWidgetView checkBoxWidget)
                    {
                        checkBoxWidget.Dispose();
                    }
                    else if (annotationContainer.Children[i] is RadioButtonWidgetView radioWidget)
                    {
                        radioWidget.Dispose();
                    }
                    else if (annotationContainer.Children[i] is ButtonItemView buttonDrawableView)
                    {
                        buttonDrawableView.Dispose();
                    }
                }
                annotationContainer.Children.Clear();
                annotationContainer.AnnotationViewAdded -= AnnotationContainer_AnnotationAdded;
                annotationContainer.AnnotationViewSelected -= AnnotationContainer_AnnotationSelected;
                annotationContainer.AnnotationViewDeselected -= AnnotationContainer_AnnotationDeselected;
                annotationContainer.AnnotationViewEdited -= AnnotationContainer_AnnotationEdited;
                annotationContainer.InkErased -= AnnotationContainer_InkErased;
                annotationContainer.AnnotationDragBegan -= AnnotationContainer_AnnotationDragBegan;
                annotationContainer.AnnotationDragEnded -= AnnotationContainer_AnnotationDragEnded;
                annotationContainer.Tapped -= AnnotationContainer_Tapped;
                annotationContainer.Touched -= AnnotationContainer_Touched;
                annotationContainer.OnTapToAddSignature -= AnnotationContainer_OnTapToAddSignature;
                annotationContainer.Handler = null;
                annotationContainer = null;
            }

            //PDF-66327 - Getting Current document dispose & load infinite loader while
            if (m_viewportManager != null)
            {
                m_viewportManager.ZoomStarted -= OnZoomStarted;
                m_viewportManager.ZoomEnded -= OnZoomEnded;
                m_viewportManager.ZoomChanged -= OnZoomChanged;
            }
            //PDF-46465 - Memory leak while unloading page level text markup annotations
            if (m_textInfoManager != null)
            {
                m_textInfoManager.SelectionInfoChanged -= OnTextSelectionInfoChanged;
                m_textInfoManager = null;
            }
            m_viewportManager = null;
            m_documentManager = null;
            if (annotationsLoader != null)
            {
                annotationsLoader.PropertyChanged -= AnnotationsLoader_PropertyChanged;
                annotationsLoader = null;
            }
        }
        /// <summary>
        /// Lighter teardown. It keeps the document and text managers, the token source, the pending
        /// queues and the annotation container, but drops the busy indicator, the zoom
        /// subscriptions, the viewport manager and the loader.
        /// </summary>
        internal void UnloadForCurrentPage()
        {
            RemoveContent();

            if (BusyIndicator != null)
            {
                Children.Remove(BusyIndicator);
                BusyIndicator.Handler = null;
                BusyIndicator = null;
            }

            // PDF-50365 - Perf & memory issues
            if (m_viewportManager != null)
            {
                m_viewportManager.ZoomStarted -= OnZoomStarted;
                m_viewportManager.ZoomEnded -= OnZoomEnded;
                m_viewportManager.ZoomChanged -= OnZoomChanged;
                m_viewportManager = null;
            }

            if (annotationsLoader != null)
            {
                annotationsLoader.PropertyChanged -= AnnotationsLoader_PropertyChanged;
                annotationsLoader = null;
            }
        }
        /// <summary>
        /// Draws one colored rectangle per match. It is ignored when the list is null or empty, or
        /// when highlights are already shown, so ClearSearchRectangles must run before redrawing.
        /// </summary>
        internal void AddSearchHighlights(List<Rect> rects, Color color)
        {
            // Search highlights added already
            if (rects == null || rects.Count == 0 || (m_searchRectangles != null && m_searchRectangles.Count > 0))
                return;

            m_searchRectangles = new();

            for (int i = 0; i < rects.Count; i++)
            {
                var rectangle = new Rectangle();
                rectangle.BackgroundColor = color;
                AbsoluteLayout.SetLayoutBounds(rectangle, rects[i]);
                Children.Add(rectangle);
                m_searchRectangles.Add(rectangle);
            }
        }

        /// <summary>
        /// Removes the rectangles from Children and drops the list, so a second call returns at
        /// once.
        /// </summary>
        internal void ClearSearchRectangles()
        {
            if (m_searchRectangles == null)
                return;

            for (int i = 0; i < m_searchRectangles.Count; i++)
            {
                Children.Remove(m_searchRectangles[i]);
            }

            m_searchRectangles?.Clear();
            m_searchRectangles = null;
        }
        /// <summary>
        /// Uses the same guard as the search highlights and takes its color from the text settings.
        /// It stops at the first empty rectangle; rectangles added before it stay, and the list is
        /// then non-empty.
        /// </summary>
        internal void AddSelectionHighlights(List<Rect> rects)
        {
            // Selection highlights added already
            if (rects == null || rects.Count == 0 || (m_selectionRectangles != null && m_selectionRectangles.Count > 0))
                return;

            m_selectionRectangles = new();

            for (int i = 0; i < rects.Count; i++)
            {
                if (rects[i].IsEmpty)
                    return;

                var rectangle = new Rectangle();
                rectangle.BackgroundColor = m_textInfoManager?.Settings?.HighlightColor;
                AbsoluteLayout.SetLayoutBounds(rectangle, rects[i]);
                Children.Add(rectangle);
                m_selectionRectangles.Add(rectangle);
            }
        }

        /// <summary>
        /// Removes the selection highlight rectangles so AddSelectionHighlights can draw new ones.
        /// </summary>
        internal void ClearSelectionRectangles()
        {
            if (m_selectionRectangles == null)
                return;

            foreach (var rectangle in m_selectionRectangles)
            {
                Children.Remove(rectangle);
            }

            m_selectionRectangles.Clear();
            m_selectionRectangles = null;
        }

        /// <summary>
        /// Replaces the rectangle of match `index` with a new one of the same bounds in the new
        /// color. It is inserted at the same child position and list position, which keeps both the
        /// z-order and the match indices. An index at or past the count is ignored.
        /// </summary>
        internal void ChangeMatchColor(int index, Color color)
        {
            if (m_searchRectangles != null && m_searchRectangles.Count > index)
            {
                var searchRectangle = m_searchRectangles[index];

                var bounds = AbsoluteLayout.GetLayoutBounds(searchRectangle);
                var outerIndex = Children.IndexOf(searchRectangle);

                Children.Remove(searchRectangle);
                m_searchRectangles.Remove(searchRectangle);

                var rectangle = new Rectangle();
                AbsoluteLayout.SetLayoutBounds(rectangle, bounds);
                rectangle.BackgroundColor = color;
                Children.Insert(outerIndex, rectangle);
                m_searchRectangles.Insert(index, rectangle);
            }
        }

        /// <summary>
        /// The loader is told about a page tap when the press falls outside the selected annotation
        /// or nothing is selected. When both managers are present, processing stops if text
        /// selection is off or an annotation mode is active.
        /// </summary>
        public void OnLongPress(Core.Internals.LongPressEventArgs e)
        {
            if(annotationContainer != null && annotationsLoader != null &&
                ((this.annotationContainer.SelectedAnnotationView is IAnnotationView selectedAnnotationView && 
                  selectedAnnotationView is VisualElement selectedAnnotation && !selectedAnnotation.Bounds.Contains(e.TouchPoint)) ||
                 this.annotationContainer.SelectedAnnotationView == null))
            {
                // PDF-49607 - Resol tapping multiple signatures not deselecting properly
                annotationsLoader.OnPageTapped(this);
            }

            //PDF-50121 - Resolved loader infinite rendering issue when changing doc with texthighlight annotation selected
            if (m_documentManager != null && m_textInfoManager != null)
            {
                if (!m_textInfoManager.EnableTextSelection || (annotationsLoader != null && annotationsLoader.AnnotationMode != AnnotationMode.None))
                    return;
            }

            longPressedPoint = e.TouchPoint;

            if (m_viewportManager != null)
            {
                // The gesture point is mapped to page coordinates. An empty result stops
                // processing before any selection is cleared.
                longPressedPoint = m_viewportManager.ConvertGesturePointToPagePoint(longPressedPoint, PageNumber - 1);
                if (longPressedPoint.IsEmpty)
                    return;
            }

            if (m_textInfoManager == null)
                return;

            // The old selection is cleared before selecting the word under the press. Passing true
            // makes InitiateSelectText select a whole word.
            ClearTextSelectionTraces();
            InitiateSelectText(longPressedPoint, true);
        }

        /// <summary>
        /// The tap point is divided by the zoom. In None mode, the first link view with a URI or a
        /// destination page above 0 goes to the loader. Scrolling resumes unless stylus ink is
        /// active. Taps on the context menu, or taps during a zoom, keep the selection; any other
        /// tap clears it along with the menu and highlights.
        /// </summary>
        public void OnTap(Core.Internals.TapEventArgs e)
        {
            var zoomFactor = AnnotationConstants.ZoomFactor;
            var tapPoint = e.TapPoint;
            tapPoint = new Point(tapPoint.X / zoomFactor, tapPoint.Y / zoomFactor);
            var visualChildren = Children.Where(child =>
            {
                return child is LinkView linkView && linkView.Bounds.Contains(tapPoint) && ((linkView.Uri != null) || linkView.DestinationPageNumber > 0);
            });
            var objTextSelectionContextMenu = this.TextSelectionContextMenu?.Content as Grid;
            if (visualChildren != null && visualChildren.Count() > 0 && annotationsLoader != null && annotationsLoader.AnnotationMode == AnnotationMode.None)
            {
                var child = visualChildren.First();
                if (child is LinkView linkView)
                {
                    annotationsLoader?.OnLinkTapped(linkView);
                }
            }
            
            if (ShouldResumeScroll())
                m_viewportManager?.RequestToResumeScroll();

            // Because && binds tighter than ||, zooming alone also returns, whatever the menu
            // state.
            if (objTextSelectionContextMenu != null && objTextSelectionContextMenu.Bounds.Contains(tapPoint) || IsZoomStarted)
            {
                // If the context menu is tapped, the selected text and its traces will not be cleared.
                return;
            }

            ClearTextSelectionTraces();
            ClearContextMenu();
            ClearSelectionRectangles();
        }

        /// <summary>
        /// The position is unzoomed before use. Touches inside the context menu, or during a zoom,
        /// are ignored. Selection only runs in None mode or one of the four text markup modes, with
        /// Released handled before press and move.
        /// </summary>
        public void OnTouch(Core.Internals.PointerEventArgs e)
        {
            var zoomFactor = AnnotationConstants.ZoomFactor;
            // Comparing with false lets a null manager pass here; the null check after the menu
            // test stops it.
            if (m_textInfoManager?.EnableTextSelection == false)
                return;
            var position = e.TouchPoint;
            position = new Point(position.X / zoomFactor, position.Y / zoomFactor);

            if (contextMenuBounds.Contains(position) || IsZoomStarted)
            {
                // If the context menu is tapped, the selected text and its traces will not be cleared.
                return;
            }
            if (m_textInfoManager is null)
                return;

            // Text markup annotations does not have touch event hence while we are in highlight, need to enable text selection

            if (annotationsLoader != null)
            {
                // Text selection is only enabled if annotation mode is none or one of the Markup type
                if (annotationsLoader.AnnotationMode == AnnotationMode.None
                   || annotationsLoader.AnnotationMode == AnnotationMode.Squiggly
                   || annotationsLoader.AnnotationMode == AnnotationMode.StrikeOut
                   || annotationsLoader.AnnotationMode == AnnotationMode.Underline
                   || annotationsLoader.AnnotationMode == AnnotationMode.Highlight)
                {
                    HandleReleasedAction(e);
                    HandlePressAndMoveAction(e, position);
                }
            }
        }


        /// <summary>
        /// Handle the pointer released action to reset text selection state and request viewport scroll to resume.
        /// </summary>
        /// <param name="e">Touch Event Args</param>
        private void HandleReleasedAction(Core.Internals.PointerEventArgs e)
        {
            // On release, the pressed position and both bubble flags are cleared, and scrolling is
            // resumed. The text manager is only told when this page holds the current selection.
            if (e.Action == Core.Internals.PointerActions.Released)
            {
                PointerPressedPosition = null;
                IsSelectionStartBubblePressed = false;
                IsSelectionEndBubblePressed = false;
                if (m_textInfoManager != null && m_textInfoManager.CurrentSelectionPageNumber == PageNumber)
                    //informs the change in selection info to display the context menu
                    m_textInfoManager.InformSelectionChanged();
                m_viewportManager?.RequestToResumeScroll();
            }
        }

        /// <summary>
        ///  Handle the pressed & dragged actions to perform text selection.
        /// </summary>
        /// <param name="e">Touch Event Args</param>
        /// <param name="position">Touched smart point</param>
        private void HandlePressAndMoveAction(Core.Internals.PointerEventArgs e, Point position)
        {
            // A touch press first hit-tests the bubbles. Mouse input, or any pointer in markup
            // mode, selects directly by dragging. Touch input outside markup mode changes the
            // selection only through a pressed bubble.
            if (e.PointerDeviceType == Core.Internals.PointerDeviceType.Touch && e.Action == Core.Internals.PointerActions.Pressed)
                CheckBubblesPressed(position);

            if (e.PointerDeviceType == Core.Internals.PointerDeviceType.Mouse || (annotationsLoader != null && annotationsLoader.IsTextMarkupAnnotationMode))
            {
                HandleTextSelection(e.Action, position);
            }
            else if (this.SelectionEndHelper != null && this.SelectionEndHelper.IsSelectionBubblesAdded && (IsSelectionStartBubblePressed || IsSelectionEndBubblePressed) && e.PointerDeviceType == Core.Internals.PointerDeviceType.Touch)
            {
                HandleTextSelection(e.Action, position);
            }
        }

        /// <summary>
        ///  Check the pressed action is applied to the selection ends.
        /// </summary>
        /// <param name="e">Smart point</param>
        private void CheckBubblesPressed(Point e)
        {
            // IsPathSelected with false tests the start bubble and with true the end bubble. Both
            // flags are recomputed on every press.
            if (this.SelectionEndHelper != null)
            {
                IsSelectionStartBubblePressed = this.SelectionEndHelper.IsPathSelected(e, false);
                IsSelectionEndBubblePressed = this.SelectionEndHelper.IsPathSelected(e, true);
            }
        }

        /// <summary>
        /// Handle Text Selection based on pointer actions.
        /// </summary>
        /// <param name="e">Pointer Actions</param>
        /// <param name="position">Smart point.</param>
        private void HandleTextSelection(Core.Internals.PointerActions e, Point position)
        {
            if (m_textInfoManager == null)
                return;
            // A press on a selectable annotation that is not a text markup view returns early and
            // leaves the selection alone. Otherwise, a press outside the selected annotation, or
            // with none selected, notifies the loader.
            if (e == Core.Internals.PointerActions.Pressed)
            {
                if (annotationContainer != null)
                {
                    var selectedAnnots = annotationContainer.Children.Where((view) =>
                    {
                        return view is IAnnotationView && view is not TextMarkupView;
                    }).Where((annotView) =>
                    {
                        return annotView is View view && view.Bounds.Contains(position) && annotationContainer.CanSelectAnnotationOnTap(view, position);
                    });
                    if (selectedAnnots != null && selectedAnnots.Count() > 0)
                    {
                        return;
                    }

                    // PDF-49607 - Resol tapping multiple signatures not deselecting properly
                    if (annotationsLoader != null &&
                        ((annotationContainer.SelectedAnnotationView is IAnnotationView selectedAnnotationView && selectedAnnotationView is VisualElement selectedView && !annotationContainer.GetAnnotationBounds((Core.Annotations.InteractiveGraphicsView)selectedView).Contains(position))
                         || annotationContainer.SelectedAnnotationView == null))
                    {
                        // On selecting some point in the page outside the text
                        annotationsLoader.OnPageTapped(this);
                    }
                }
                // A pressed bubble pauses scrolling so the drag moves the selection end. A press
                // elsewhere clears the old selection. Column info and the pressed position are
                // then recorded for the drag.
                CheckBubblesPressed(position);

                if (IsSelectionStartBubblePressed || IsSelectionEndBubblePressed)
                {
                    //Pause the scrolling while pressing on bubbles
                    m_viewportManager?.RequestToPauseScroll();
                }
                else
                {
                    ClearTextSelectionTraces();
                }

                m_textInfoManager.AsssignPageColumnsInfo(position, PageNumber);
                PointerPressedPosition = position;
            }

            // Drags select only after a press on this page and when no single-page swipe is
            // running. Any movement counts in continuous layouts; in single layout mode the
            // pointer must move at least 1. For example, a press at (10, 10) and a drag to (10.5,
            // 10) selects only in continuous layouts.
            if (PointerPressedPosition != null && e == Core.Internals.PointerActions.Dragged && !IsSinglePageSwipeStarted)
            {
                bool canSelectText = PointerPressedPosition.Value.Distance(position) != 0;

                if (annotationContainer != null && annotationContainer.PageLayoutMode == PageLayoutMode.Single)
                {
                    canSelectText = PointerPressedPosition.Value.Distance(position) >= 1;
                }

                if (canSelectText)
                {
                    // Once a start character exists the selection is extended; otherwise selection
                    // starts from this point.
                    if (m_textInfoManager.StartCharacterBounds != null)
                        PerformTextSelection(position);
                    //Select the text begins from the point when the starting point is not initiated for text selection
                    else
                        InitiateSelectText(position);
                }
            }
        }

        /// <summary>
        /// Perform the text selection begins from the dragged point.
        /// </summary>
        /// <param name="position">Smart point</param>
        private void PerformTextSelection(Point position)
        {
            if (this.SelectionEndHelper != null && this.SelectionEndHelper.IsSelectionBubblesAdded)
            {
                HandleTextSelectionWithBubbles(position);
            }
            else
            {
                HandleTextSelectionWithoutBubbles(position);
            }
        }

        /// <summary>
        /// Handle the text selection with the selection ends.
        /// </summary>
        /// <param name="position">Smart point</param>
        private void HandleTextSelectionWithBubbles(Point position)
        {
            // Shifts the touch point by half the bubble's PathSize: toward negative Y at rotation
            // 0, positive X at 90, positive Y at 180 and negative X at 270. Other rotations leave
            // the point unchanged. For example, with PathSize 20 at rotation 0, a touch at (100,
            // 200) becomes (100, 190).
            if (this.SelectionEndHelper == null)
                return;
            Point bubblePoint = position;
            double reduceBubbleSizeBy = 0.5;
            if (this.SelectionEndHelper.Rotation == 0)
                bubblePoint.Y -= this.SelectionEndHelper.PathSize * reduceBubbleSizeBy;
            else if (this.SelectionEndHelper.Rotation == 90)
                bubblePoint.X += this.SelectionEndHelper.PathSize * reduceBubbleSizeBy;
            else if (this.SelectionEndHelper.Rotation == 180)
                bubblePoint.Y += this.SelectionEndHelper.PathSize * reduceBubbleSizeBy;
            else if (this.SelectionEndHelper.Rotation == 270)
                bubblePoint.X -= this.SelectionEndHelper.PathSize * reduceBubbleSizeBy;

            // If both flags are set, the start bubble takes precedence.
            if (IsSelectionStartBubblePressed)
            {
                m_textInfoManager?.SelectText(PageNumber, bubblePoint, SelectionEnd.Start);
            }
            else if (IsSelectionEndBubblePressed)
            {
                m_textInfoManager?.SelectText(PageNumber, bubblePoint, SelectionEnd.End);
            }
        }

        /// <summary>
        /// Handle the text selection without selection ends.
        /// </summary>
        /// <param name="position">Smart point</param>
        private void HandleTextSelectionWithoutBubbles(Point position)
        {
            // IsGreater compares the point with the anchor character. A point after the anchor
            // moves the end; a point before it swaps the ends and moves the start, so dragging
            // backward across the anchor still yields an ordered selection.
            if (m_textInfoManager == null || m_textInfoManager.StartCharacterBounds == null)
                return;

            if (IsGreater(position, m_textInfoManager.StartCharacterBounds.Value))
            {
                m_textInfoManager?.SwapSelectionInfo(SelectionEnd.End);
                m_textInfoManager?.SelectText(PageNumber, position, SelectionEnd.End);
            }
            else
            {
                m_textInfoManager?.SwapSelectionInfo(SelectionEnd.Start);
                m_textInfoManager?.SelectText(PageNumber, position, SelectionEnd.Start);
            }
        }

        /// <summary>
        /// Redraws only on the page that holds the selection. The old rectangles and menu are
        /// cleared first, because AddSelectionHighlights ignores calls while rectangles exist. The
        /// bubbles are repositioned to the new line bounds.
        /// </summary>
        private void OnTextSelectionInfoChanged(object sender, EventArgs e)
        {
            if (m_textInfoManager == null)
                return;
            // Perform visual selection traces when the selected page is the current page
            if (m_textInfoManager.CurrentSelectionPageNumber == PageNumber)
            {
                ClearSelectionRectangles();
                ClearContextMenu();
                // Set position in selection ends
                if (this.SelectionEndHelper != null)
                {
                    this.SelectionEndHelper.SetSelectionEndPosition(m_textInfoManager.SelectedTextLineBoundsInPixels);
                }
                var rects = (m_textInfoManager.SelectedTextLineBoundsInPixels);
                AddSelectionHighlights(rects);
            }
        }

        /// <summary>
        /// Requires non-empty selected line bounds and a document manager. Both bubbles are added
        /// as children, marked as added, rotated and scaled from the page rotation and zoom, and
        /// placed at the selection ends.
        /// </summary>
        internal void AddSelectionEnds(SelectionEndHelper selectionEndHelper)
        {
            if (m_textInfoManager?.SelectedTextLineBoundsInPixels.Count == 0 || m_documentManager == null)
                return;
            if (m_textInfoManager == null)
                return;
            this.SelectionEndHelper = selectionEndHelper;
            Children.Add(this.SelectionEndHelper.StartSelectionBubble);
            Children.Add(this.SelectionEndHelper.EndSelectionBubble);
            this.SelectionEndHelper.IsSelectionBubblesAdded = true;

            if (m_viewportManager != null)
                this.SelectionEndHelper?.SetRotateAndScale(this.PdfPageRotateAngle, this.m_viewportManager.ZoomFactor);
            this.SelectionEndHelper?.SetSelectionEndPosition(m_textInfoManager.SelectedTextLineBoundsInPixels);
        }

        /// <summary>
        /// The bubbles are removed and the helper released only in bubble-based selection mode;
        /// otherwise the helper stays.
        /// </summary>
        internal void RemoveSelectionEnds()
        {
            if (this.SelectionEndHelper == null)
                return;
            if (m_textInfoManager != null && m_textInfoManager.IsSelectionBubbleBased)
            {
                Children.Remove(this.SelectionEndHelper.StartSelectionBubble);
                Children.Remove(this.SelectionEndHelper.EndSelectionBubble);
                this.SelectionEndHelper.IsSelectionBubblesAdded = false;
                this.SelectionEndHelper = null;
            }
        }

        /// <summary>
        /// To show the context menu.
        /// </summary>
        internal void ShowContextMenu()
        {
            if (m_documentManager == null || m_textInfoManager == null || m_viewportManager == null)
                return;

            CreateContextMenuButton();

            SetContextMenuSize();

            if (this.TextSelectionContextMenu == null)
                return;

            if (this.TextSelectionContextMenu.Parent is PdfPageView parent)
                parent.Children.Remove(this.TextSelectionContextMenu);

            UpdateContextMenuPosition();

            if (!isBoundingBoxIntersectsViewport)
                return;

            Children.Add(this.TextSelectionContextMenu);
        }


        /// <summary>
        /// To intialize the TextContextMenu component.
        /// </summary>
        private void CreateContextMenuButton()
        {
            // Builds the menu once per page view from localized labels. Right-to-left text gives a
            // right-to-left menu. A 0,0 anchor makes scaling start from the top-left corner, which
            // matches the layout position set for it.
            if (m_viewportManager == null)
                return;
            if (this.TextSelectionContextMenu == null)
            {
                contextMenuItems = new List<string>
                {
                    SfPdfViewerResources.GetLocalizedString("Copy"),
                    SfPdfViewerResources.GetLocalizedString("Highlight"),
                    SfPdfViewerResources.GetLocalizedString("Underline"),
                    SfPdfViewerResources.GetLocalizedString("Strikeout"),
                    SfPdfViewerResources.GetLocalizedString("Squiggly")
                };
                this.TextSelectionContextMenu = new TextSelectionContextMenu();
                if (m_textInfoManager?.Direction == FlowDirection.RightToLeft)
                {
                    this.TextSelectionContextMenu.FlowDirection = FlowDirection.RightToLeft;
                }

                this.TextSelectionContextMenu.BackgroundColor = Colors.Transparent;
                this.TextSelectionContextMenu.AnchorX = 0;
                this.TextSelectionContextMenu.AnchorY = 0;

                this.TextSelectionContextMenu.ItemTapped += TextSelectionContextMenu_ItemTapped;
                this.TextSelectionContextMenu.AddItems(contextMenuItems!);
            }
        }

        /// <summary>
        /// Copy is matched against the localized "Copy" label; every other item is passed to
        /// RequestTextMarkup as its localized label. Some markup items also collapse the
        /// more-options area.
        /// </summary>
        private void TextSelectionContextMenu_ItemTapped(object? sender, ItemTappedEventArgs e)
        {
            if (sender == null)
                return;
            if (m_textInfoManager == null)
                return;
            var lineBounds = new List<Rect>(m_textInfoManager.SelectedTextLineBoundsInPixels);
            var itemText = e.Item;
            if (itemText != null)
            {
                if (itemText == SfPdfViewerResources.GetLocalizedString("Copy"))
                {
                    CopySelectedText();
                }
                else
                    m_textInfoManager?.RequestTextMarkup(itemText);

                if (itemText == SfPdfViewerResources.GetLocalizedString("Underline")
                    || itemText == SfPdfViewerResources.GetLocalizedString("Strikeouts")
                    || itemText == SfPdfViewerResources.GetLocalizedString("Squiggly"))
                {
                    //Hide the more options layout after selecting text markup
                    this.TextSelectionContextMenu?.CollapseMoreOptions();
                }
            }
        }

        /// <summary>
        /// To set the size of contextmenu.
        /// </summary>
        private void SetContextMenuSize()
        {
            // The height is fixed at 50. Width and height are divided by the zoom and the menu is
            // scaled by 1/zoom, so it keeps the same on-screen size as the page zooms. For
            // example, at zoom 2 a height of 50 becomes 25 page units with scale 0.5.
            if (m_viewportManager != null && this.TextSelectionContextMenu != null)
            {
                this.TextSelectionContextMenu.HeightRequest = 50;
                //To handle the size of textselection contextmenu while zooming
                contextMenuWidth = this.TextSelectionContextMenu.WidthRequest / m_viewportManager.ZoomFactor;
                contextMenuHeight = this.TextSelectionContextMenu.HeightRequest / m_viewportManager.ZoomFactor;
                this.TextSelectionContextMenu.Scale = 1 / m_viewportManager.ZoomFactor;
            }

            if (m_documentManager != null && m_textInfoManager != null)
            {
                // The selection box is read here, so FindDistanceFromSelection must run after this
                // call to see the current box.
                boundingBox = m_textInfoManager.GetBoundingBox();
            }
        }

        /// <summary>
        /// To update the position of contextmenu.
        /// </summary>
        private void UpdateContextMenuPosition()
        {
            // Returns 0 for left, 1 for right, 2 for top, 3 for below, or −1 for the viewport
            // centre. The call also updates viewPortRect and the overlap flag.
            var position = FindDistanceFromSelection();
            if (m_documentManager != null && m_viewportManager != null && m_textInfoManager != null)
            {
                double topMung = minGapForSelectionContextMenu, bottomMung = minGapForSelectionContextMenu, leftMung = minGapForSelectionContextMenu, rightMung = minGapForSelectionContextMenu;
                // With bubbles shown, PathSize is added to three of the four margins, chosen by
                // rotation, so the menu clears the bubbles.
                if (m_textInfoManager.IsSelectionBubbleBased && this.SelectionEndHelper != null)
                {

                    // When the rotation angle is 0, bubbles will appear at the bottom of selection
                    // For calculation of context menu position, the start bubble's radius will be considered as turning top, end bubble's radius will be bottom
                    var rotation = this.SelectionEndHelper.Rotation;
                    if (rotation == 0)
                    {
                        rightMung += this.SelectionEndHelper.PathSize;
                        topMung += this.SelectionEndHelper.PathSize;
                        leftMung += this.SelectionEndHelper.PathSize;
                    }
                    else if (rotation == 90)
                    {
                        topMung += this.SelectionEndHelper.PathSize;
                        rightMung += this.SelectionEndHelper.PathSize;
                        bottomMung += this.SelectionEndHelper.PathSize;
                    }
                    else if (rotation == 180)
                    {
                        leftMung += this.SelectionEndHelper.PathSize;
                        bottomMung += this.SelectionEndHelper.PathSize;
                        topMung += this.SelectionEndHelper.PathSize;
                    }
                    else if (rotation == 270)
                    {
                        leftMung += this.SelectionEndHelper.PathSize;
                        rightMung += this.SelectionEndHelper.PathSize;
                        bottomMung += this.SelectionEndHelper.PathSize;
                    }
                }

                // Example for the top case: a selection box at X 100, Y 300, width 200, with a
                // menu of width 80 and height 25, a bottomMung of 10 and zoom 2, gives X = 100 +
                // (200 − 80) / 2 = 160 and Y = 300 − 25 − 5 = 270.
                switch (position)
                {
                    // Left
                    case 0:
                        contextMenuBounds = new Rect(boundingBox.X - contextMenuWidth - (topMung / m_viewportManager.ZoomFactor), boundingBox.Y + (boundingBox.Bottom - boundingBox.Y - contextMenuHeight) / 2, contextMenuWidth, contextMenuHeight);
                        break;
                    // Right
                    case 1:
                        contextMenuBounds = new Rect(boundingBox.Right + (leftMung / m_viewportManager.ZoomFactor), boundingBox.Y + (boundingBox.Bottom - boundingBox.Y - contextMenuHeight) / 2, contextMenuWidth, contextMenuHeight);
                        break;
                    // Top
                    case 2:
                        contextMenuBounds = new Rect(boundingBox.X + ((boundingBox.Right - boundingBox.X) - contextMenuWidth) / 2, boundingBox.Y - contextMenuHeight - (bottomMung / m_viewportManager.ZoomFactor), contextMenuWidth, contextMenuHeight);
                        break;
                    // Down
                    case 3:
                        contextMenuBounds = new Rect(boundingBox.X + ((boundingBox.Right - boundingBox.X) - contextMenuWidth) / 2, boundingBox.Bottom + (rightMung / m_viewportManager.ZoomFactor), contextMenuWidth, contextMenuHeight);
                        break;
                    // Center
                    case -1:
                        contextMenuBounds = new Rect(viewPortRect.X + viewPortRect.Width / 2.0f, viewPortRect.Y + viewPortRect.Height / 2.0f, contextMenuWidth, contextMenuHeight);
                        break;
                }

                // Set context menu as inside visible viewport if there is enough space in bottom or top
                if (viewPortRect.Contains(contextMenuBounds))
                {
                    AbsoluteLayout.SetLayoutBounds(this.TextSelectionContextMenu, new Rect(contextMenuBounds.X, contextMenuBounds.Y, contextMenuWidth * m_viewportManager.ZoomFactor, contextMenuHeight * m_viewportManager.ZoomFactor));
                }
                else
                {
                    // Set context menu inside viewport if there is not enough space in bottom or top.
                    var maxRight = viewPortRect.Right - contextMenuWidth;
                    var maxBottom = viewPortRect.Bottom - contextMenuHeight;
                    var minLeft = viewPortRect.Left;
                    var minTop = viewPortRect.Top;

                    // Clamps the menu into the viewport. For example, with a viewport from 0 to
                    // 400 and a menu width of 80, X 350 becomes 320 and X −20 becomes 0.
                    var adjustedX = Math.Max(minLeft, Math.Min(contextMenuBounds.X, maxRight));
                    var adjustedY = Math.Max(minTop, Math.Min(contextMenuBounds.Y, maxBottom));

                    // The first rectangle is used for layout at the zoomed size. It is then
                    // reassigned at the unscaled size for touch tests.
                    contextMenuBounds = new Rect(adjustedX, adjustedY, contextMenuWidth * m_viewportManager.ZoomFactor, contextMenuHeight * m_viewportManager.ZoomFactor);
                    AbsoluteLayout.SetLayoutBounds(this.TextSelectionContextMenu, contextMenuBounds);

                    contextMenuBounds = new Rect(contextMenuBounds.X, contextMenuBounds.Y, contextMenuWidth, contextMenuHeight);
                }
            }
        }

        /// <summary>
        /// To Handle the selected text copy action and clear the text trace.
        /// </summary>
        internal async void CopySelectedText()
        {
            // async void. The string form of the selected text goes to the system clipboard, and
            // the selection is cleared only after the clipboard call completes.
            if (m_textInfoManager == null)
                return;
            string? selectedText = m_textInfoManager.SelectedText.ToString();
            if (selectedText != null)
            {
                await Clipboard.SetTextAsync(selectedText);

                ClearTextSelectionTraces();
            }
        }

        /// <summary>
        /// To clear the ContextMenu.
        /// </summary>
        internal void ClearContextMenu()
        {
            // Acts only while the menu is attached to a page. It calls the menu's Clear, detaches
            // it and resets the hit-test bounds.
            if (this.TextSelectionContextMenu?.Parent is PdfPageView parent)
            {
                contextMenuBounds = Rect.Zero;
                this.TextSelectionContextMenu.Clear();
                parent.Children.Remove(this.TextSelectionContextMenu);
            }
        }
        internal AnnotationMode GetAnnotationMode()
        {
            if (annotationsLoader != null)
                return annotationsLoader.AnnotationMode;
            // Returns None when no loader is assigned.
            return AnnotationMode.None;
        }

        /// <summary>
        /// To find the nearest part of the selected text to display the context menu.
        /// </summary>
        /// <returns></returns>
        internal int FindDistanceFromSelection()
        {
            // Also refreshes viewPortRect and whether the selection box overlaps it.
            // ShowContextMenu relies on this side effect.
            if (m_viewportManager != null)
            {
                var viewportBounds = m_viewportManager.GetViewPortInfo();
                if (viewportBounds.ContainsKey(PageNumber - 1))
                {
                    viewPortRect = viewportBounds[PageNumber - 1];
                    isBoundingBoxIntersectsViewport = boundingBox.IntersectsWith(viewPortRect);
                }
            }

            double topGap = boundingBox.Top - viewPortRect.Top;
            double bottomGap = viewPortRect.Bottom - boundingBox.Bottom;
            double leftGap = boundingBox.Left - viewPortRect.Left;
            double rightGap = viewPortRect.Right - boundingBox.Right;

            // Only the side with the largest gap is tried; ties are resolved in the order top,
            // left, bottom, right. If that side cannot fit the menu plus the margin, the result is
            // −1 rather than another side. For example, with a viewport of (0, 0, 400, 600) and a
            // box of (50, 400, 300, 20), the top gap of 400 wins and returns 2 if 25 + 10 ≤ 400.
            var maxGap = Math.Max(Math.Max(topGap, leftGap), Math.Max(bottomGap, rightGap));
            var extraMung = minGapForSelectionContextMenu;
            if (m_documentManager != null && m_textInfoManager != null && m_textInfoManager.IsSelectionBubbleBased && this.SelectionEndHelper != null)
                extraMung += this.SelectionEndHelper.PathSize;
            if (maxGap == topGap && (contextMenuHeight + extraMung <= topGap))
            {
                return 2;
            }
            else if (maxGap == leftGap && (contextMenuWidth + extraMung <= leftGap))
            {
                return 0;
            }
            else if (maxGap == bottomGap && (contextMenuHeight + extraMung <= bottomGap))
            {
                return 3;
            }
            else if (maxGap == rightGap && (contextMenuWidth + extraMung <= rightGap))
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// To check whether the current point is greater than start point or not based on page rotation angle.
        /// </summary>
        /// <returns></returns>
        private bool IsGreater(Point e, Rect i)
        {

            // Each branch decides whether point `e` comes after rect `i` in reading order for that
            // rotation. A point inside `i` returns true, and a point within the rect's bands on
            // both axes falls through to false.
            if (PdfPageRotateAngle == PdfPageRotateAngle.RotateAngle180)
            {
                if (i.Contains(e))
                    return true;
                else if (e.Y > i.Bottom)
                    return false;
                else if (e.Y < i.Top)
                    return true;
                else if (e.X < i.Left)
                    return true;
                else if (e.X > i.Right)
                    return false;
                return false;
            }
            else if (PdfPageRotateAngle == PdfPageRotateAngle.RotateAngle270)
            {
                if (i.Contains(e))
                    return true;
                else if (e.X < i.Left)
                    return false;
                else if (e.X > i.Right)
                    return true;
                else if (e.Y > i.Bottom)
                    return false;
                else if (e.Y < i.Top)
                    return true;
                return false;
            }
            else if (PdfPageRotateAngle == PdfPageRotateAngle.RotateAngle90)
            {
                if (i.Contains(e))
                    return true;
                else if (e.X > i.Right)
                    return false;
                else if (e.X < i.Left)
                    return true;
                else if (e.Y > i.Bottom)
                    return true;
                else if (e.Y < i.Top)
                    return false;
                return false;
            }
            else
            {
                // Rotation 0: below the rect is after and above is before; within the rect's
                // vertical band, left is before and right is after. For example, with rect (100,
                // 100, 50, 10), the point (120, 150) is below, so the result is true.
                if (i.Contains(e))
                    return true;
                else if (e.Y > i.Bottom)
                    return true;
                else if (e.Y < i.Top)
                    return false;
                else if (e.X < i.Left)
                    return false;
                else if (e.X > i.Right)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// To initiate the text selection.
        /// </summary>
        private void InitiateSelectText(Point e, bool i = false)
        {
            // When the selection page number is 0 before the call and non-zero after it, a new
            // selection has started. In that case scrolling is paused unless stylus ink mode is
            // active.
            bool initialSelection = false;
            if (m_textInfoManager == null)
                return;
            if (m_textInfoManager.CurrentSelectionPageNumber == 0)
                initialSelection = true;

            if (i)
                m_textInfoManager.SelectWord(PageNumber, e);
            else
                m_textInfoManager.SelectText(PageNumber, e, SelectionEnd.Both);

            if (initialSelection && m_textInfoManager.CurrentSelectionPageNumber != 0)
            {
                if (ShouldResumeScroll())
                    m_viewportManager?.RequestToPauseScroll();
                var count = m_textInfoManager.SelectedTextLineBoundsInPixels.Count;
                if (count > 0)
                {
                    // The last selected line becomes the anchor, StartCharacterBounds, which
                    // IsGreater compares drag points against.
                    m_textInfoManager.StartCharacterBounds = m_textInfoManager.SelectedTextLineBoundsInPixels[count - 1];
                }
            }
        }

        /// <summary>
        /// Resets the text selection information and updates the state of selection helpers.
        /// </summary>
        private void ClearTextSelectionTraces()
        {
            // Clears the selection data and resets the bubbles. Scrolling is resumed unless
            // ShouldResumeScroll reports stylus ink.
            m_textInfoManager?.ClearSelectionInfo();
            this.SelectionEndHelper?.Reset();
            if (ShouldResumeScroll())
                m_viewportManager?.RequestToResumeScroll();
        }

        /// <summary>
        /// To check whether the scroll can be resumed.
        /// </summary>
        /// <returns>Boolean.</returns>
        internal bool ShouldResumeScroll()
        {
            // Returns false only when ink mode is on, the ink input mode is stylus and the
            // stylus-with-stylus-touch flag is set. A missing loader or missing settings make it
            // true.
            return (annotationsLoader?.AnnotationMode != AnnotationMode.Ink
                || annotationContainer?.Settings?.Ink.TouchScreenInputMode != TouchScreenInputMode.Stylus
                || !annotationContainer.Settings.Ink.IsStylusModeWithStylusTouch);
        }

        internal void OnStickyNoteDoubleTapped(Annotation e)
        {
            if (e is StickyNoteAnnotation stickyNoteAnnotation)
            {
                annotationsLoader?.OnStickyNoteDoubleTapped(stickyNoteAnnotation);
            }
        }

        internal void OnFreeTextDoubleTapped(Annotation e)
        {
            if (e is FreeTextAnnotation freeTextAnnotation)
            {
                annotationsLoader?.OnFreeTextDoubleTapped(freeTextAnnotation);
            }
        }

        private void OnZoomStarted(object? sender, EventArgs e)
        {
            // Pending renders are cancelled because their zoom is about to become outdated. Sticky
            // note views found in the container are hidden during the zoom.
            this.CancelRerendering();

            // PDF-53784 - Crash occurs when performing zoom while deleting the sticky note
            if (this.annotationsLoader != null && annotationContainer != null && this.annotationsLoader.Annotations != null)
            {

                foreach (var annotation in this.annotationsLoader.Annotations)
                {
                    if (annotation is StickyNoteAnnotation stickyNoteAnnotation)
                    {
                        if (annotationContainer.GetAnnotationView(stickyNoteAnnotation) is StickyNoteAnnotationView annotationView)
                        {
                            annotationView.IsVisible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows this page's sticky notes again and scales them by 1/zoom so they keep the same
        /// on-screen size. For example, zoom 4 gives a scale of 0.25.
        /// </summary>
        private void OnZoomEnded(object? sender, EventArgs e)
        {
            if (this.annotationContainer != null && this.annotationsLoader != null && this.m_viewportManager != null && this.annotationsLoader.Annotations != null)
            {
                foreach (var annotation in this.annotationsLoader.Annotations)
                {
                    if (annotation is StickyNoteAnnotation stickyNoteAnnotation)
                    {
                        if (annotation.PageNumber == this.PageNumber)
                        {
                            if (annotationContainer.GetAnnotationView(stickyNoteAnnotation) is StickyNoteAnnotationView annotationView)
                            {
                                annotationView.IsVisible = true;
                                //PDF-52216 - Sticky Notes not showing with same size as original when saved in third party tools
                                annotationView.Scale = 1 / m_viewportManager.ZoomFactor;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Asks each free text view on this page to redraw at the new zoom.
        /// </summary>
        private void OnZoomChanged(object? sender, EventArgs e)
        {
            if (this.annotationContainer != null && this.annotationsLoader != null && this.m_viewportManager != null && this.annotationsLoader.Annotations != null)
            {
                foreach (var annotation in this.annotationsLoader.Annotations)
                {
                    if (annotation is FreeTextAnnotation freeTextAnnotation)
                    {
                        if (annotation.PageNumber == this.PageNumber)
                        {
                            if (annotationContainer.GetAnnotationView(freeTextAnnotation) is Core.Annotations.InteractiveGraphicsView freeText)
                            {
                                freeText.InvalidateDrawable();
                            }
                        }
                    }
                }
            }
        }
        internal bool CanInvokeHyperlinkEvent()
        {
            // True only when a container exists and it did not handle the hyperlink click itself.
            return annotationContainer != null && !annotationContainer.IsHyperlinkClickHandled;
        }
        /// <summary>
        /// Unloads only the annotation container. The rest of the teardown lives in Unload and
        /// UnloadForCurrentPage.
        /// </summary>
        internal void Dispose()
        {
            //PDF-67619- Resolved dispose issue in pdf viewer control
            if (annotationContainer is not null)
                annotationContainer.Unload();
        }
    }
}

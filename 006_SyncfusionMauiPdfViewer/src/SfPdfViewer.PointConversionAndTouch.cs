using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;
using RectF = Microsoft.Maui.Graphics.RectF;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// <see cref="SfPdfViewer"/> is used to view and interact with a PDF file.
    /// </summary>
    /// <remarks>
    /// The <see cref="SfPdfViewer"/> allows the user to open PDF files using PDF Viewer's default toolbar and edit the contents of the file such as add, modify or remove annotations, form fields, and more.
    /// </remarks>
    public partial class SfPdfViewer : SfView, ITouchListener, IThemeElement
    {
        /// <summary>
        /// Gets the current extent size of the scroll view.
        /// </summary>
        /// <returns>The current extent size as a Size object.</returns>
        private Size GetCurrentExtentSize()
        {
            if (ScrollView != null)
            {
                var extentSize = ScrollView.ExtentSize;

                // In single-page layout the visible page view keeps its own extent, which replaces
                // the scroll view's extent when it has one.
                var currentView = this.PageLayoutMode == PageLayoutMode.Single ? GetCurrentSinglePageView(PageNumber) : null;
                if (currentView?.ExtentSize is Size currentViewSize)
                {
                    extentSize = currentViewSize;
                }
                // A size of (-1, -1) signals that no extent is known; callers using it for
                // centring get a shifted result instead of an exception.
                return extentSize ?? new Size(-1, -1);
            }
            return new Size(-1, -1);
        }

        /// <summary>
        /// Calculates the vertical scroll offset for a single-page view.
        /// </summary>
        /// <param name="e">The initial scroll offset value.</param>
        /// <returns>The adjusted scroll offset for the single-page view.</returns>
        private double GetScrollYforSinglePageView(double e)
        {
            if (PageLayoutMode == PageLayoutMode.Single)
            {
                var singlePageView = GetCurrentSinglePageView(PageNumber);
                if (singlePageView?.ViewportManager != null)
                {
                    e = singlePageView.ViewportManager.VerticalOffset;
                    // An offset beyond the page view's height is treated as stale and reset to 0,
                    // keeping the conversion inside the current page.
                    if (singlePageView.ExtentSize.HasValue)
                        if (e > singlePageView.ExtentSize.Value.Height) e = 0;
                }
            }
            return e;
        }


        /// <summary>
        /// Converts a client point to the corresponding page point based on the specified page number.
        /// </summary>
        /// <param name="clientPoint">The client point, represented as a Point structure, to be converted.</param>
        /// <param name="pageNumber">The page number used for the conversion. This parameter is required to calculate the page point accurately.</param>
        /// <returns>
        /// A Point structure representing the converted page point. If the conversion cannot be performed (e.g., due to
        /// missing data or invalid inputs), the method returns Point.Zero.
        /// </returns>
        /// <remarks>
        /// This method relies on the component's internal state, including the scroll view, document view, and viewport managers,
        /// to perform the conversion. If any required data is missing or invalid, the method returns Point.Zero as a fallback.
        /// </remarks>
        public Point ConvertClientPointToPagePoint(Point clientPoint, int pageNumber)
        {
            if (m_documentManager != null && ScrollView != null && DocumentView != null)
            {
                if (pageNumber <= 0 || m_documentManager.PagesBoundsInfo == null)
                {
                    return Point.Zero;
                }
                else
                {
                    double horizontalOffset = 0, verticalOffset = 0;

                    // Retrieve the horizontal and vertical offsets if available.
                    if (HorizontalOffset.HasValue) horizontalOffset = HorizontalOffset.Value;
                    if (VerticalOffset.HasValue) verticalOffset = VerticalOffset.Value;

                    // Fetch page bounds information and calculate bounds for the specified page.
                    var pageBoundCollection = m_documentManager.PagesBoundsInfo;
                    // Page numbers are 1-based while PagesBoundsInfo is 0-based; a number past the
                    // page count is not checked and would throw here.
                    var bounds = pageBoundCollection[pageNumber - 1];

                    // Page bounds are stored scaled by PageSizeMultiplier, so dividing brings the
                    // top back to page units before it is subtracted.
                    double pageTop = bounds.Top / m_documentManager.PageSizeMultiplier;
                    // Pages are centred horizontally, so the left margin is half the spare width:
                    // content 1000 wide, page 400 at zoom 2 gives (1000 - 800) / 2 = 100.
                    double pageLeft = (ScrollView.ContentSize.Width - bounds.Width * ZoomFactor) / 2;
                    // When the document is shorter than the scroll content it is centred
                    // vertically, and this half-gap is removed from the client Y.
                    double pageStart = (ScrollView.ContentSize.Height - DocumentView.Height * ZoomFactor) / 2;

                    double x = (clientPoint.X - pageLeft + horizontalOffset) / (m_documentManager.PageSizeMultiplier * ZoomFactor);
                    double y = ((clientPoint.Y - pageStart + verticalOffset) / (m_documentManager.PageSizeMultiplier * ZoomFactor)) - pageTop;
                    return new Point(x, y);
                }
            }
            else
            {
                return Point.Zero;
            }
        }

        /// <summary>
        /// Converts a point from page coordinates to client coordinates.
        /// </summary>
        /// <param name="pagePoint">The point in page coordinates to be converted.</param>
        /// <param name="pageNumber">The page number where the conversion applies.</param>
        /// <returns>
        /// A <see cref="Point"/> representing the converted coordinates in client space.
        /// Returns <see cref="Point.Zero"/> if the conversion cannot be performed due to invalid input or state.
        /// </returns>
        /// <remarks>
        /// This method takes into account the document view, scroll view, page layout mode,
        /// and other relevant parameters to calculate the corresponding client point.
        /// Ensure that the required dependencies, such as <see cref="m_documentManager"/>,
        /// <see cref="ScrollView"/>, and <see cref="DocumentView"/>, are properly initialized
        /// before calling this method.
        /// </remarks>
        public Point ConvertPagePointToClientPoint(Point pagePoint, int pageNumber)
        {
            if (m_documentManager != null && ScrollView != null && ScrollView.ExtentSize != null)
            {

                if (pageNumber <= 0 || m_documentManager.PagesBoundsInfo == null)
                {
                    return Point.Zero; // Return zero if the conversion is not possible.
                }
                else
                {
                    double horizontalOffset = HorizontalOffset.HasValue ? HorizontalOffset.Value : 0;
                    double verticalOffset = VerticalOffset.HasValue ? VerticalOffset.Value : 0;
                    Rect pageBounds = GetCurrentPageBounds(pageNumber);
                    Size contentSize = GetCurrentContentSize();
                    Size extentSize = GetCurrentExtentSize();
                    verticalOffset = GetScrollYforSinglePageView(verticalOffset);
                    // This inverts the client-to-page mapping: page units are scaled by multiplier
                    // and zoom, then the scroll offset is subtracted and the centring margins
                    // added.
                    double pageTop = pageBounds.Top * ZoomFactor;
                    double pageLeft = (contentSize.Width - pageBounds.Width * ZoomFactor) / 2;
                    // The vertical margin here comes from the extent size, and it is negative when
                    // the extent reports -1 as unknown.
                    double pageStart = (contentSize.Height - extentSize.Height) / 2;
                    double x = (pagePoint.X * m_documentManager.PageSizeMultiplier * ZoomFactor) - horizontalOffset + pageLeft;
                    double y = (pagePoint.Y * m_documentManager.PageSizeMultiplier * ZoomFactor) + pageTop - verticalOffset + pageStart;
                    return new Point(x, y);
                }
            }
            else
            {
                return Point.Zero;
            }
        }

        /// <summary>
        /// Converts a page point to a scroll point within the specified page number context.
        /// </summary>
        /// <param name="pagePoint">The point on the page to be converted.</param>
        /// <param name="pageNumber">The page number where the conversion should occur. Must be a positive integer.</param>
        /// <returns>
        /// A <see cref="Point"/> representing the scroll position. Returns <see cref="Point.Zero"/> if the page number is not positive.
        /// </returns>
        /// <remarks>
        /// This method relies on the following properties of the current view context:
        /// - <see cref="HorizontalOffset"/> and <see cref="VerticalOffset"/>, which are used to determine the current scroll offsets.
        /// </remarks>
        public Point ConvertPagePointToScrollPoint(Point pagePoint, int pageNumber)
        {
            if (pageNumber > 0)
            {
                double horizontalOffset = 0, verticalOffset = 0;
                if (HorizontalOffset.HasValue) horizontalOffset = HorizontalOffset.Value;
                if (VerticalOffset.HasValue) verticalOffset = VerticalOffset.Value;

                var point = ConvertPagePointToClientPoint(pagePoint, pageNumber);
                // Adding the scroll offsets back gives a position within the whole scrollable
                // content rather than within the visible viewport.
                return new Point(point.X + horizontalOffset, point.Y + verticalOffset);
            }
            else
            {
                return Point.Zero;
            }
        }

        /// <summary>
        /// Gets the page number from the specified client point within the viewport.
        /// </summary>
        /// <param name="clientPoint">The point on the client's screen to retrieve the corresponding page number from.</param>
        /// <returns>
        /// The page number corresponding to the specified client point. 
        /// Returns -1 if the specified point does not correspond to a valid page.
        /// </returns>
        /// <remarks>
        /// This method determines the page number based on the <paramref name="clientPoint"/> 
        /// relative to the current scroll offsets (<c>HorizontalOffset</c> and <c>VerticalOffset</c>) 
        /// and the bounds of the document pages.
        /// 
        /// Precondition: The <c>m_viewportManager</c> and <c>m_documentManager</c> must be initialized, 
        /// and their respective properties <c>CurrentViewportInfo</c> and <c>PagesBoundsInfo</c> 
        /// must contain valid data for the operation to succeed. If the clientPoint does not fall 
        /// within any page bounds, the method returns -1.
        /// </remarks>
        public int GetPageNumberFromClientPoint(Point clientPoint)
        {
            if (m_viewportManager != null &&
                m_documentManager != null &&
                m_viewportManager.CurrentViewportInfo != null &&
                m_documentManager.PagesBoundsInfo != null)
            {
                double horizontalOffset = 0, verticalOffset = 0;
                if (HorizontalOffset.HasValue) horizontalOffset = HorizontalOffset.Value;
                if (VerticalOffset.HasValue) verticalOffset = VerticalOffset.Value;
                // The point is moved into content coordinates, which are where the zoomed page
                // bounds below are expressed.
                var point = new Point(clientPoint.X + horizontalOffset, clientPoint.Y + verticalOffset);
                int firstPage = m_viewportManager.StartingPageNumber - 1;
                // Only pages in the current viewport are tested, starting from the first visible
                // page, so a point over a page scrolled out of view returns -1.
                for (int i = firstPage; i < firstPage + m_viewportManager.CurrentViewportInfo.Count; i++)
                {
                    var pageBounds = m_documentManager.PagesBoundsInfo[i];
                    var contentSize = ScrollView?.ContentSize;
                    if (contentSize != null)
                    {
                        // Bounds are copies scaled by zoom and centred horizontally, the same
                        // layout used by the conversions above; the stored bounds are left
                        // unchanged.
                        pageBounds.Width *= ZoomFactor;
                        pageBounds.Height *= ZoomFactor;
                        pageBounds.X = (contentSize.Value.Width - pageBounds.Width) / 2;
                        pageBounds.Y *= ZoomFactor;
                        if (pageBounds.Contains(point))
                        {
                            // The first page whose bounds contain the point wins, and its 1-based
                            // number is returned.
                            return i + 1;
                        }
                    }
                }
            }
            return -1;
        }


        /// <inheritdoc/>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            bool touchScreenMode = true;
            var touchPoint = e.TouchPoint;
            // When ink input is limited to stylus, touch and mouse pointers only move the eraser
            // pointer and never erase; touchScreenMode turns false so the erasing switch below is
            // skipped for them.
            if (this.AnnotationSettings.Ink.TouchScreenInputMode == TouchScreenInputMode.Stylus && e.PointerDeviceType != PointerDeviceType.Stylus)
            {
                touchScreenMode = false;
                switch (e.Action)
                {
                    case PointerActions.Moved:
                        if (eraserPointer is not null)
                        {
                            // The eraser pointer is hidden while the touch is within the top
                            // quarter of its own height, so it is not drawn partly above the top
                            // edge of the view.
                            if (touchPoint.Y < eraserPointer.Bounds.Height / 4)
                            {
                                eraserPointer.IsVisible = false;
                            }
                            else
                            {
                                eraserPointer.IsVisible = true;
                            }

                            // The pointer square is centred on the touch point: with a thickness
                            // of 20 and a touch at (100, 50), its bounds become (90, 40, 20, 20).
                            float pointerX = (float)touchPoint.X - this.AnnotationSettings.InkEraser.Thickness / 2;
                            float pointerY = (float)touchPoint.Y - this.AnnotationSettings.InkEraser.Thickness / 2;
                            float height = this.AnnotationSettings.InkEraser.Thickness;
                            float width = this.AnnotationSettings.InkEraser.Thickness;

                            // Set the layout bounds for the ink eraser pointer
                            AbsoluteLayout.SetLayoutBounds(eraserPointer, new RectF(pointerX, pointerY, width, height));

                            // Clearing eraserPressed here stops a later stylus move from erasing
                            // until the stylus is pressed again.
                            eraserPressed = false;
                        }
                        break;
                }
            }
          
            if (eraserPointer is not null && touchScreenMode)
            {
                switch (e.Action)
                {
                    case PointerActions.Pressed:
                        eraserPressed = true;
                        if (eraserPointer is not null)
                        {
                            // Marking the scroll view as scrolling while the eraser is pressed
                            // keeps the drag from being taken as a pan.
                            if (ScrollView is not null)
                                ScrollView.IsScrolling = true;
                            if (m_viewportManager is not null)
                            {
                                var pageNumber = this.PageLayoutMode == PageLayoutMode.Single ? PageNumber : ConversionUtil.GetPageNumberFromClientPoint(touchPoint, m_viewportManager);
                                // Every ink annotation on the touched page is copied into
                                // BackUpAnnotations on each press, before any points are erased,
                                // so the strokes as they were when erasing started can be
                                // restored; repeated presses add further copies.
                                var actualInkElements = Annotations.Where(x => x is InkAnnotation && x.PageNumber == pageNumber).ToList();
                                foreach (InkAnnotation actualInkElement in actualInkElements)
                                {
                                    InkAnnotation clonedInkElement = new InkAnnotation(actualInkElement.PointsCollection, pageNumber);
                                    BackUpAnnotations.Add(clonedInkElement);
                                }
                                var pagePoint = PointF.Zero;
                                if (ScrollView is not null && DocumentView is not null && m_viewportManager is not null && m_documentManager is not null)
                                    pagePoint = ConversionUtil.ConvertClientPointToPagePoint(touchPoint, pageNumber, ScrollView.ContentSize, DocumentView.Height, m_viewportManager, m_documentManager.PageSizeMultiplier, PageLayoutMode);
                                if (this.PageLayoutMode == PageLayoutMode.Single)
                                {
                                    var singleView = GetCurrentSinglePageView(PageNumber);
                                    if (singleView is not null && singleView.Content is not null && m_viewportManager is not null && m_documentManager is not null)
                                        pagePoint = ConversionUtil.ConvertClientPointToPagePoint(touchPoint, PageNumber, singleView.ContentSize, singleView.Content.Height, m_viewportManager, m_documentManager.PageSizeMultiplier, PageLayoutMode);
                                }
                                // Only ink whose bounds contain the eraser's centre point is
                                // passed on for erasing; strokes touched only by the eraser's edge
                                // are not considered.
                                var annotations = Annotations.Where(x => x is InkAnnotation && x.PageNumber == pageNumber && ((InkAnnotation)x).Bounds.Contains(pagePoint)).ToList();
                                if (annotations.Count > 0)
                                {
                                    foreach (var annotation in annotations)
                                    {
                                        // Signature ink is skipped here, so an eraser stroke never
                                        // removes points from a signature even when the eraser
                                        // lies over its bounds.
                                        if ((annotation is InkAnnotation inkAnnotation) && !inkAnnotation.IsSignature)
                                        {
                                            if (this.PageLayoutMode == PageLayoutMode.Continuous)
                                                DocumentView?.EraseInkPoints(annotation, pagePoint, eraserPointer.Thickness);
                                            else
                                                this.SinglePageViewContainer?.EraseInkPoints(annotation, pagePoint, eraserPointer.Thickness);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case PointerActions.Moved:
                        if (touchPoint.Y < eraserPointer.Bounds.Height / 4)
                        {
                            eraserPointer.IsVisible = false;
                        }
                        else
                        {
                            eraserPointer.IsVisible = true;
                        }
                        float pointerX = (float)touchPoint.X - this.AnnotationSettings.InkEraser.Thickness / 2;
                        float pointerY = (float)touchPoint.Y - this.AnnotationSettings.InkEraser.Thickness / 2;
                        float height = this.AnnotationSettings.InkEraser.Thickness;
                        float width = this.AnnotationSettings.InkEraser.Thickness;

                        // Set the layout bounds for the ink eraser pointer
                        AbsoluteLayout.SetLayoutBounds(eraserPointer, new RectF(pointerX, pointerY, width, height));

                        {
                            // Moves erase only between a press and the next stylus-mode hover, so
                            // plain pointer movement just repositions the eraser.
                            if (eraserPressed && DocumentView is not null && ScrollView is not null && m_viewportManager is not null && m_documentManager is not null)
                            {
                                var pageNumber = ConversionUtil.GetPageNumberFromClientPoint(touchPoint, m_viewportManager);
                                var pagePoint = ConversionUtil.ConvertClientPointToPagePoint(touchPoint, pageNumber, ScrollView.ContentSize, DocumentView.Height, m_viewportManager, m_documentManager.PageSizeMultiplier, PageLayoutMode);
                                if (this.PageLayoutMode == PageLayoutMode.Single)
                                {
                                    // In single-page layout erasing always targets the displayed
                                    // page, whatever page the hit test returned.
                                    pageNumber = PageNumber;
                                    var view = GetCurrentSinglePageView(PageNumber);
                                    if (view is not null && view.Content is not null && m_viewportManager is not null)
                                        pagePoint = ConversionUtil.ConvertClientPointToPagePoint(touchPoint, pageNumber, view.ContentSize, view.Content.Height, m_viewportManager, m_documentManager.PageSizeMultiplier, PageLayoutMode);
                                }
                                var annotations = Annotations.Where(x => x is InkAnnotation && x.PageNumber == pageNumber && ((InkAnnotation)x).Bounds.Contains(pagePoint)).ToList();
                                if (annotations.Count > 0)
                                {
                                    foreach (var annotation in annotations)
                                    {
                                        if ((annotation is InkAnnotation inkAnnotation) && !inkAnnotation.IsSignature)
                                        {
                                            if (this.PageLayoutMode == PageLayoutMode.Continuous)
                                                DocumentView?.EraseInkPoints(annotation, pagePoint, eraserPointer.Thickness);
                                            else
                                                this.SinglePageViewContainer?.EraseInkPoints(annotation, pagePoint, eraserPointer.Thickness);
                                            // LastTouchPoint is updated only when a non-signature
                                            // stroke was erased at this move.
                                            LastTouchPoint = touchPoint;
          
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
}

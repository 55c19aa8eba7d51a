using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using RectangleF = Microsoft.Maui.Graphics.RectF;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides utility methods for converting point coordinates between different coordinate systems.
    /// </summary>
    internal class ConversionUtil
    {
        /// <summary>
        /// Converts a client point to a page point based on the specified page number and zoom factor.
        /// </summary>
        /// <param name="point">The client point coordinates to convert.</param>
        /// <param name="pageNumber">The page number to convert the point for.</param>
        /// <param name="clientSize">The size of the client area.</param>
        /// <param name="viewHeight">The height of the view.</param>
        /// <param name="viewportManager">The viewport manager containing the PDF viewport information.</param>
        /// <param name="pdfZoom">The zoom factor of the PDF document.</param>
        /// <param name="pageLayoutMode">The page layout mode of the viewer.</param>
        /// <returns>The converted point coordinates relative to the specified page.</returns>
        internal static PointF ConvertClientPointToPagePoint(PointF point, int pageNumber, Microsoft.Maui.Graphics.Size clientSize, double viewHeight, ViewportManager viewportManager, double pdfZoom, PageLayoutMode pageLayoutMode)
        {
            // (-1, -1) is the result for an invalid page number or for page bounds that are not
            // ready; callers must check for it.
            if (pageNumber <= 0 || viewportManager.PagesBoundsInfo == null)
            {
                return new PointF(-1, -1);
            }

            double hOffset = viewportManager.HorizontalOffset;
            double vOffset = viewportManager.VerticalOffset;
            Dictionary<int, Microsoft.Maui.Graphics.Rect> pageBounds = viewportManager.PagesBoundsInfo;
            // Page numbers start at 1, but the bounds dictionary uses keys starting at 0.
            Microsoft.Maui.Graphics.Rect selectedPageBounds = pageBounds[pageNumber - 1];
            if (pageLayoutMode == PageLayoutMode.Single)
            {
                // In single-page layout only one page is shown, so its vertical position in the
                // document is ignored.
                selectedPageBounds.Y = 0;
            }
            double topPageBound = selectedPageBounds.Top / pdfZoom;
            // When the zoomed page is narrower than the client, it is centered by half the spare
            // width; the value is clamped at 0 once the page is wider.
            double offsetX = (clientSize.Width - selectedPageBounds.Width * viewportManager.ZoomFactor) / 2;
            offsetX = Math.Max(offsetX, 0);
            double offsetY = (clientSize.Height - viewHeight * viewportManager.ZoomFactor) / 2;
            offsetY = Math.Max(offsetY, 0);
            // Converts screen units to page units; for example, a pdfZoom of 1.5 and a ZoomFactor
            // of 2 divide client distances by 3.
            double multiplier = pdfZoom * viewportManager.ZoomFactor;
            double pageX = (point.X - offsetX + hOffset) / multiplier;
            // Subtracts the page top so that Y is measured from this page's own top edge, not from
            // the document's top.
            double pageY = (point.Y - offsetY + vOffset) / multiplier - topPageBound;
            return new PointF((float)pageX, (float)pageY);
        }

        /// <summary>
        /// Converts a point on a specific page to client coordinates based on the provided parameters.
        /// </summary>
        /// <param name="point">The point to convert.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="clientSize">The client size.</param>
        /// <param name="viewHeight">The height of the view.</param>
        /// <param name="viewportManager">The viewport manager.</param>
        /// <param name="pdfZoom">The PDF zoom.</param>
        /// <returns>The converted point in client coordinates.</returns>
        internal static PointF ConvertPagePointToClientPoint(PointF point, int pageNumber, Microsoft.Maui.Graphics.Size clientSize, double viewHeight, ViewportManager viewportManager, double pdfZoom)
        {
            if (pageNumber <= 0 || viewportManager.PagesBoundsInfo == null)
            {
                return new PointF(-1, -1);
            }

            double hOffset = viewportManager.HorizontalOffset;
            double vOffset = viewportManager.VerticalOffset;

            Dictionary<int, Microsoft.Maui.Graphics.Rect> pageBounds = viewportManager.PagesBoundsInfo;
            Microsoft.Maui.Graphics.Rect selectedPageBounds = pageBounds[pageNumber - 1];
            // The inverse of ConvertClientPointToPagePoint, where single-page view likewise
            // ignores the page's document offset.
            double topPageBound = viewportManager.IsSinglePageView ? 0 : selectedPageBounds.Top / pdfZoom;
            double offsetX = (clientSize.Width - selectedPageBounds.Width * viewportManager.ZoomFactor) / 2;
            offsetX = Math.Max(offsetX, 0);
            double offsetY = (clientSize.Height - viewHeight * viewportManager.ZoomFactor) / 2;
            offsetY = Math.Max(offsetY, 0);

            // Multiplies by both zoom factors, then subtracts the scroll offset and adds the
            // centering offset.
            double clientX = point.X * pdfZoom * viewportManager.ZoomFactor - hOffset + offsetX;
            double clientY = (point.Y + topPageBound) * pdfZoom * viewportManager.ZoomFactor - vOffset + offsetY;

            return new PointF((float)clientX, (float)clientY);
        }

        /// <summary>
        /// Gets the page number from a client point.
        /// </summary>
        /// <param name="point">The client point.</param>
        /// <param name="viewportManager">The viewport manager.</param>
        /// <returns>The page number corresponding to the client point.</returns>
        internal static int GetPageNumberFromClientPoint(PointF point, ViewportManager viewportManager)
        {
            // Scroll offsets are in zoomed units, so they are divided by ZoomFactor to compare
            // with the page bounds.
            double vOffset = viewportManager.VerticalOffset / viewportManager.ZoomFactor;
            double pageY = point.Y / viewportManager.ZoomFactor + vOffset;

            Dictionary<int, Microsoft.Maui.Graphics.Rect>? viewPort = viewportManager.GetViewPortInfo();
            Dictionary<int, Microsoft.Maui.Graphics.Rect>? _pagesBoundsInfo = viewportManager.PagesBoundsInfo;

            if (viewPort != null && _pagesBoundsInfo != null)
            {
                // Only pages in the current viewport are searched, so a point in the gap between
                // pages returns -1.
                foreach (KeyValuePair<int, Microsoft.Maui.Graphics.Rect> vpPages in viewPort)
                {
                    if (_pagesBoundsInfo[vpPages.Key].Top < pageY && _pagesBoundsInfo[vpPages.Key].Bottom > pageY)
                    {
                        // Returns a 1-based page number.
                        return vpPages.Key + 1;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Adjusts the given bounds for rotation based on the specified width, height, and rotation angle.
        /// </summary>
        /// <param name="width">The width of the bounds.</param>
        /// <param name="height">The height of the bounds.</param>
        /// <param name="rotationAngle">The rotation angle.</param>
        /// <param name="bounds">The bounds to adjust.</param>
        /// <returns>The adjusted bounds as a <see cref="Microsoft.Maui.Graphics.Rect"/> object.</returns>
        internal static Microsoft.Maui.Graphics.Rect AdjustForRotation(double width, double height, PdfPageRotateAngle rotationAngle, Microsoft.Maui.Graphics.Rect bounds)
        {
            if (rotationAngle == PdfPageRotateAngle.RotateAngle90)
            {
                // A 90° turn maps the top edge to the right side; width and height are swapped.
                // For example, with height 800, a rect at (10, 20) of size 30×40 becomes (740, 10)
                // of size 40×30.
                double x = height - bounds.Y - bounds.Height;
                double y = bounds.X;
                double h = bounds.Height;
                double w = bounds.Width;
                return new Microsoft.Maui.Graphics.Rect(x, y, h, w);
            }
            else if (rotationAngle == PdfPageRotateAngle.RotateAngle180)
            {
                double x = width - bounds.X - bounds.Width;
                double y = height - bounds.Y - bounds.Height;
                double w = bounds.Width;
                double h = bounds.Height;
                return new Microsoft.Maui.Graphics.Rect(x, y, w, h);
            }
            else if (rotationAngle == PdfPageRotateAngle.RotateAngle270)
            {
                double x = bounds.Y;
                // The 270° case mirrors 90°, measuring from the width instead of the height.
                double y = width - bounds.X - bounds.Width;
                double w = bounds.Height;
                double h = bounds.Width;
                return new Microsoft.Maui.Graphics.Rect(x, y, w, h);
            }
            else
            {
                // Zero rotation, or any other value, returns the bounds unchanged.
                return bounds;
            }
        }

        /// <summary>
        /// Adjusts the given point for rotation based on the specified width, height, and rotation angle.
        /// </summary>
        /// <param name="width">The width of the PDF page.</param>
        /// <param name="height">The height of the PDF page.</param>
        /// <param name="rotationAngle">The rotation angle of the PDF page.</param>
        /// <param name="x">The x-coordinate of the point to be adjusted.</param>
        /// <param name="y">The y-coordinate of the point to be adjusted.</param>
        /// <returns>The adjusted point with the applied rotation.</returns>
        internal static Microsoft.Maui.Graphics.Point AdjustForRotation(double width, double height, PdfPageRotateAngle rotationAngle, double x, double y)
        {
            if (rotationAngle == PdfPageRotateAngle.RotateAngle90)
            {
                // For a point at 90°, with height 800, (10, 20) becomes (780, 10).
                double originX = height - y;
                double originY = x;
                return new Microsoft.Maui.Graphics.Point(originX, originY);
            }
            else if (rotationAngle == PdfPageRotateAngle.RotateAngle180)
            {
                double originX = width - x;
                double originY = height - y;
                return new Microsoft.Maui.Graphics.Point(originX, originY);
            }
            else if (rotationAngle == PdfPageRotateAngle.RotateAngle270)
            {
                double originX = y;
                double originY = width - x;
                return new Microsoft.Maui.Graphics.Point(originX, originY);
            }
            else
            {
                return new Microsoft.Maui.Graphics.Point(x, y);
            }
        }

        /// <summary>
        /// Reverses the rotation of a rectangle based on a given rotation angle.
        /// </summary>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="rotationAngle">The rotation angle of the rectangle.</param>
        /// <param name="bounds">The bounds of the rectangle.</param>
        /// <returns>The rotated rectangle.</returns>
        internal static Microsoft.Maui.Graphics.Rect ReverseRotation(double width, double height, PdfPageRotateAngle rotationAngle, Microsoft.Maui.Graphics.Rect bounds)
        {
            PdfPageRotateAngle reverseRotation = rotationAngle;
            if (rotationAngle == PdfPageRotateAngle.RotateAngle90)
            {
                reverseRotation = PdfPageRotateAngle.RotateAngle270;
                // The inverse of 90° is 270° applied with width and height swapped, because the
                // rotated page has swapped dimensions; 180° is its own inverse.
                return ConversionUtil.AdjustForRotation(height, width, reverseRotation, bounds);
            }
            else if (rotationAngle == PdfPageRotateAngle.RotateAngle270)
            {
                reverseRotation = PdfPageRotateAngle.RotateAngle90;
                return ConversionUtil.AdjustForRotation(height, width, reverseRotation, bounds);
            }

            return ConversionUtil.AdjustForRotation(width, height, reverseRotation, bounds);
        }

        /// <summary>
        /// Reverses the rotation of a point based on a given rotation angle.
        /// </summary>
        /// <param name="width">The width of the original object.</param>
        /// <param name="height">The height of the original object.</param>
        /// <param name="rotationAngle">The rotation angle of the original object.</param>
        /// <param name="x">The x-coordinate of the point.</param>
        /// <param name="y">The y-coordinate of the point.</param>
        /// <returns>The reversed rotated point.</returns>
        internal static Microsoft.Maui.Graphics.Point ReverseRotation(double width, double height, PdfPageRotateAngle rotationAngle, double x, double y)
        {
            PdfPageRotateAngle reverseRotation = rotationAngle;
            if (rotationAngle == PdfPageRotateAngle.RotateAngle90)
            {
                reverseRotation = PdfPageRotateAngle.RotateAngle270;
                // Same rule as the rect overload: swap the dimensions and use the opposite quarter
                // turn.
                return ConversionUtil.AdjustForRotation(height, width, reverseRotation, x, y);
            }
            else if (rotationAngle == PdfPageRotateAngle.RotateAngle270)
            {
                reverseRotation = PdfPageRotateAngle.RotateAngle90;
                return ConversionUtil.AdjustForRotation(height, width, reverseRotation, x, y);
            }

            return ConversionUtil.AdjustForRotation(width, height, reverseRotation, x, y);
        }

        /// <summary>
        /// Converts a <see cref="PdfPageRotateAngle"/> enum value to its corresponding double angle value.
        /// </summary>
        /// <param name="angle">The rotation angle to convert.</param>
        /// <returns>The angle in degrees as a double value.</returns>
        internal static double ConvertPdfRotateAngleToDouble(PdfPageRotateAngle angle)
        {
            // Any value other than 90, 180 or 270 gives 0.
            double result = 0;
            if (angle == PdfPageRotateAngle.RotateAngle90) result = 90;
            else if (angle == PdfPageRotateAngle.RotateAngle180) result = 180;
            else if (angle == PdfPageRotateAngle.RotateAngle270) result = 270;
            return result;
        }

        /// <summary>
        /// Converts a <see cref="Syncfusion.Drawing.RectangleF"/> object to a <see cref="Microsoft.Maui.Graphics.RectF"/> object.
        /// </summary>
        /// <param name="rectF">The <see cref="Syncfusion.Drawing.RectangleF"/> object to convert.</param>
        /// <returns>
        /// A <see cref="Microsoft.Maui.Graphics.RectF"/> object representing the same rectangle as the provided <see cref="Syncfusion.Drawing.RectangleF"/> object.
        /// </returns>
        internal static RectangleF ConvertRectangleFToRectF(Syncfusion.Drawing.RectangleF rectF)
        {
            return new Microsoft.Maui.Graphics.Rect(rectF.X, rectF.Y, rectF.Width, rectF.Height);
        }

        /// <summary>
        /// Calculates the bounding box that encloses all given rectangles.
        /// </summary>
        /// <param name="rects">The list of rectangles.</param>
        /// <returns>A <see cref="RectangleF"/> representing the bounding box that encloses all the given rectangles.</returns>
        internal static RectangleF GetBoundingBox(List<RectangleF> rects)
        {
            // An empty list gives Rect.Zero, which cannot be told apart from a real zero-size rect
            // at the origin.
            if (rects.Count > 0)
            {
                double minX = rects[0].X;
                double minY = rects[0].Y;
                double maxX = rects[0].Right;
                double maxY = rects[0].Bottom;

                for (int i = 1; i < rects.Count; i++)
                {
                    minX = Math.Min(rects[i].X, minX);
                    minY = Math.Min(rects[i].Y, minY);
                    maxX = Math.Max(rects[i].Right, maxX);
                    maxY = Math.Max(rects[i].Bottom, maxY);
                }
                // Create a rectangle from the extremes
                return new Microsoft.Maui.Graphics.Rect(minX, minY, maxX - minX, maxY - minY);
            }
            else
            {
                return Microsoft.Maui.Graphics.Rect.Zero;
            }
        }
    }
}

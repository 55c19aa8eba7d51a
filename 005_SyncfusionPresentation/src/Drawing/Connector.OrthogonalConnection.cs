/*
 * Computes the corner points of an elbow connector routed between two connected shapes.
 * GetBentPoints runs the routing only when both ends are attached. DefaultOrthoConnection reads
 * each shape's bounds, gets a direction for each end point from GetDirection, and picks how many
 * axis-aligned segments (one to five) the route needs; it swaps the ends first so that mirrored
 * side pairs share one set of rules. AddOrthoSegments turns that count into points, narrowing the
 * default 20-unit gap when the shapes are close, and hands the three-, four- and five-segment
 * cases to their builders. Every builder moves the shared RunPoint cursor through AddLineSegment,
 * so points must be appended in path order.
 */
using Syncfusion.Drawing;
using Syncfusion.Presentation.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Presentation.Drawing
{
    internal partial class Connector : Shape, ISlideItem, IShape
    {
        /// <summary>
        /// Offsets the rectangle's origin by a fraction of its size, the fraction being factor
        /// divided by scale. For example, bounds at X 10 with width 200, xFactor 1 and scale 2 give
        /// x = 10 + 200 * 1 / 2 = 110. Because the arithmetic is float, a zero scale yields an
        /// infinite or NaN coordinate rather than an exception.
        /// </summary>
        private PointF GetXYPosition(RectangleF bounds, float xFactor, float yFactor, float scale)
        {
            float x = bounds.X + bounds.Width * xFactor / scale;
            float y = bounds.Y + bounds.Height * yFactor / scale;
            PointF result = new PointF(x, y);
            return result;
        }

        /// <summary>
        /// Wraps the angle into 0 to 360, reduces it to its offset inside a 90-degree quadrant,
        /// then rebuilds an angle in the same quadrant from that offset. Only an offset of exactly
        /// 45 is replaced, by the diagonal angle of the width-by-height box: width 200, height 100
        /// and angle 135 give atan(0.5) = 26.565, returned as 180 - 26.565 = 153.435. Other offsets
        /// are reused as they are, so 120 (offset 30) returns 150 and 300 returns 330.
        /// </summary>
        private float GetEllipseAngleWithCircleAngle(float width, float height, float angle)
        {
            // The empty loops perform the wrap: 400 becomes 40 and -30 becomes 330. An exact 360
            // is left as 360, not 0.
            for(;angle > 360f;angle -= 360f)
            {
            }
            for(;angle < 0f;angle += 360f)
            {
            }
            float quadrantAngle = angle;
            // Leaves a value in 0 to 90; any positive multiple of 90 ends at exactly 90 rather
            // than 0.
            for(;quadrantAngle > 90f;quadrantAngle -= 90f)
            {
            }
            // Angles on an axis (0, 90, 180, 270, 360) need no mapping and come back unchanged.
            if(quadrantAngle == 0f || quadrantAngle == 90f)
            {
                return angle;
            }
            if(quadrantAngle == 45f)
            {
                // The diagonal angle in degrees; a zero width with positive height makes height /
                // width infinite, so the result is 90.
                quadrantAngle = (float)Math.Atan(height / width) * 180f / 3.1415927f;
            }
            if(angle > 0f && angle < 90f)
            {
                return quadrantAngle + 0f;
            }
            if(angle > 90f && angle < 180f)
            {
                return 180f - quadrantAngle;
            }
            if(angle > 180f && angle < 270f)
            {
                return quadrantAngle + 180f;
            }
            if(angle > 270f && angle < 360f)
            {
                return 360f - quadrantAngle;
            }
            return angle;
        }

        /// <summary>
        /// Finds where a ray at the given angle meets an ellipse with these radii, in the ellipse's
        /// bounding box: the centre is at (radiusX, radiusY) and Y grows with the angle. The
        /// horizontal offset solves x²/rx² + (x·tan)²/ry² = 1, and the vertical offset is that
        /// times the tangent. Example: rx 100, ry 50 and angle 0 give (200, 50); angle 90 gives
        /// about (100, 100).
        /// </summary>
        private PointF GetArcPoint(double radiusX, double radiusY, float angle)
        {
            // The remainder keeps the sign, so a negative angle stays negative and matches none of
            // the first three ranges. It falls to the last branch, right of the centre and above
            // it, which is where a negative angle points in this frame.
            angle %= 360f;
            // The absolute value lets each quadrant apply its own signs below. Near 90 or 270 the
            // tangent is huge, so offsetX tends to zero and offsetY tends to radiusY.
            double tangent = Math.Abs(Math.Tan((double)angle * 0.017453292519943295));
            double offsetX = Math.Sqrt(Math.Pow(radiusX, 2.0) * Math.Pow(radiusY, 2.0) / (Math.Pow(radiusY, 2.0) + Math.Pow(radiusX, 2.0) * Math.Pow(tangent, 2.0)));
            double offsetY = offsetX * tangent;
            if((double)angle >= 0.0 && (double)angle < 90.0)
            {
                return new PointF((float)(radiusX + offsetX), (float)(radiusY + offsetY));
            }
            if((double)angle >= 90.0 && (double)angle < 180.0)
            {
                return new PointF((float)(radiusX - offsetX), (float)(radiusY + offsetY));
            }
            if((double)angle >= 180.0 && (double)angle < 270.0)
            {
                return new PointF((float)(radiusX - offsetX), (float)(radiusY - offsetY));
            }
            return new PointF((float)(radiusX + offsetX), (float)(radiusY - offsetY));
        }

        /// <summary>
        /// Groups ElbowConnector and BentConnector2, 4 and 5 as Elbow, and the four listed curved
        /// connectors as Curve. Line, StraightConnector and every other shape type fall to
        /// Straight.
        /// </summary>
        internal ConnectorType GetConnectorTypeWithAutoShapeType(AutoShapeType shapeType)
        {
            switch(shapeType)
            {
                case AutoShapeType.ElbowConnector:
                case AutoShapeType.BentConnector2:
                case AutoShapeType.BentConnector4:
                case AutoShapeType.BentConnector5:
                    return ConnectorType.Elbow;
                case AutoShapeType.CurvedConnector:
                case AutoShapeType.CurvedConnector2:
                case AutoShapeType.CurvedConnector4:
                case AutoShapeType.CurvedConnector5:
                    return ConnectorType.Curve;
                case AutoShapeType.Line:
                case AutoShapeType.StraightConnector:
                default:
                    return ConnectorType.Straight;
            }
        }

        /// <summary>
        /// Only stores the value in _type; nothing else is recalculated here.
        /// </summary>
        internal void SetConnectorType(ConnectorType connectorType)
        {
            _type = connectorType;
        }

        /// <summary>
        /// Copies the shape's Left, Top, Width and Height into a float rectangle, casting each
        /// value to float. A null shape, such as the result of a failed as-cast in
        /// DefaultOrthoConnection, throws NullReferenceException on the first read.
        /// </summary>
        internal RectangleF GetShapeBounds(Shape shape)
        {
            float x = (float)shape.Left;
            float y = (float)shape.Top;
            float width = (float)shape.Width;
            float height = (float)shape.Height;
            return new RectangleF(x, y, width, height);
        }

        /// <summary>
        /// Returns an empty list unless both ends are attached, because the routing needs both
        /// shapes' bounds. Otherwise it rounds each routed point to three decimals, so 12.34567
        /// becomes 12.346.
        /// </summary>
        internal List<PointF> GetBentPoints(PointF startPoint, PointF endPoint)
        {
            List<PointF> roundedPoints = new List<PointF>();
            List<PointF> points = new List<PointF>();
            // Both flags must be set; a connector with one free end gets no bent points from this
            // method.
            if(BeginConnected && EndConnected)
            {
                DefaultOrthoConnection(startPoint, endPoint, ref points);
            }
            foreach(PointF item in points)
            {
                PointF roundedPoint = default(PointF);
                // Math.Round on the float widens it to double and rounds midpoints to even, then
                // the result is narrowed back to float.
                roundedPoint.X = (float)Math.Round(item.X, 3);
                roundedPoint.Y = (float)Math.Round(item.Y, 3);
                roundedPoints.Add(roundedPoint);
            }
            points.Clear();
            return roundedPoints;
        }

        /// <summary>
        /// Chooses the segment count from the two end directions and from how the two shape
        /// rectangles sit relative to each other. It then appends the start point and lets
        /// AddOrthoSegments append the rest. Both connected shapes must be Shape instances. Any
        /// direction pair not handled below leaves the count at Zero, in which case only the start
        /// point is added.
        /// </summary>
        internal void DefaultOrthoConnection(PointF startPoint, PointF endPoint, ref List<PointF> points)
        {
            RectangleF startBounds = GetShapeBounds(BeginConnectedShape as Shape);
            RectangleF endBounds = GetShapeBounds(EndConnectedShape as Shape);
            // Gets a direction for each end point relative to its own shape's bounds; the rules
            // below treat it as the side the line leaves or enters through.
            OrthogonalDirection startDirection = GetDirection(startPoint, startBounds);
            OrthogonalDirection endDirection = GetDirection(endPoint, endBounds);
            RectCorners startCorners = new RectCorners(startBounds);
            RectCorners endCorners = new RectCorners(endBounds);
            NoOfSeg noOfSeg = NoOfSeg.Zero;
            bool swapped = false;
            // Six of the sixteen side pairs are mirrors of others. Left-Right, Left-Bottom,
            // Top-Right, Top-Bottom, Top-Left and Bottom-Right are swapped into Right-Left,
            // Bottom-Left, Right-Top, Bottom-Top, Left-Top and Right-Bottom. The ten pairs below
            // therefore cover every combination of the four sides.
            switch(startDirection)
            {
                case OrthogonalDirection.Left:
                    if(endDirection == OrthogonalDirection.Right || endDirection == OrthogonalDirection.Bottom)
                    {
                        swapped = true;
                    }
                    break;
                case OrthogonalDirection.Top:
                    if(endDirection == OrthogonalDirection.Right || endDirection == OrthogonalDirection.Bottom || endDirection == OrthogonalDirection.Left)
                    {
                        swapped = true;
                    }
                    break;
                case OrthogonalDirection.Bottom:
                    if(endDirection == OrthogonalDirection.Right)
                    {
                        swapped = true;
                    }
                    break;
            }

            // Points, directions, corners and bounds must all swap together; swapping only some
            // would test one shape's edges against the other shape's point.
            if(swapped)
            {
                Swap(ref startPoint, ref endPoint);
                Swap(ref startDirection, ref endDirection);
                Swap(ref startCorners, ref endCorners);
                Swap(ref startBounds, ref endBounds);
            }
            // Default margins for the pairs that do not set their own: one built from 5 for the
            // start and one from 10 for the end. They only steer the segment count;
            // AddOrthoSegments applies its own margins when it builds points.
            Thickness marginOut = new Thickness(5.0);
            Thickness marginIn = new Thickness(10.0);
            // Absolute distances between the end points, rounded to four decimals, so any
            // difference below 0.00005 counts as exactly zero in the alignment tests.
            double dx = Math.Round(Math.Abs(startPoint.X - endPoint.X), 4);
            double dy = Math.Round(Math.Abs(startPoint.Y - endPoint.Y), 4);
            // Start exits right, end enters from the left. The 10-unit margin is kept only when
            // the shapes are more than 20 apart vertically (10 on each side). For example, start
            // bottom 100 and end top 125 keep it (110 < 115); end top 115 drops it to 0 unless the
            // start sits that far below the end instead.
            if(startDirection == OrthogonalDirection.Right && endDirection == OrthogonalDirection.Left)
            {
                PointF startOut = new PointF(Math.Max(startPoint.X, startBounds.Right), startPoint.Y);
                PointF endIn = new PointF(Math.Min(endPoint.X, endBounds.Left), endPoint.Y);
                double margin = 10.0;
                if(!(startCorners.Bottom.Y + margin < endCorners.Top.Y - margin))
                {
                    if(!(startCorners.Top.Y - margin > endCorners.Bottom.Y + margin))
                    {
                        margin = 0.0;
                    }
                }
                marginOut = new Thickness(margin);
                marginIn = new Thickness(margin);
                // A single straight segment when the points share a Y and the start shape ends
                // before the end shape begins.
                if(dy == 0.0 && startCorners.Right.X < endCorners.Left.X)
                {
                    noOfSeg = NoOfSeg.One;
                }
                else if(startCorners.Right.X + marginOut.Right < endCorners.Left.X - marginIn.Left)
                {
                    // Horizontal room beyond both margins allows an out, across, in route.
                    noOfSeg = NoOfSeg.Three;
                }
                else if(startBounds.Contains(endIn) || endBounds.Contains(startOut))
                {
                    // startOut and endIn push each point at least to its edge; if either lands
                    // inside the other rectangle, the shapes overlap and three segments are used.
                    noOfSeg = NoOfSeg.Three;
                }
                else if(startCorners.Bottom.Y <= endCorners.Top.Y)
                {
                    // Every remaining layout gets five segments; the separate tests all choose the
                    // same count.
                    noOfSeg = NoOfSeg.Five;
                }
                else if(startCorners.Top.Y >= endCorners.Top.Y)
                {
                    noOfSeg = NoOfSeg.Five;
                }
                else if(startPoint.Y <= endCorners.Top.Y)
                {
                    noOfSeg = NoOfSeg.Five;
                }
                else if(startPoint.Y >= endCorners.Bottom.Y)
                {
                    noOfSeg = NoOfSeg.Five;
                }
                else
                {
                    noOfSeg = NoOfSeg.Five;
                }
            }
            else if(startDirection == OrthogonalDirection.Right && endDirection == OrthogonalDirection.Right)
            {
                // Same-facing ends use 10 on both sides whatever the spacing. When the start shape
                // reaches at least as far right as the end shape, three segments suffice if the
                // start shape is wholly above or below the end point. Shapes apart horizontally
                // need five, and aligned points take one.
                marginOut = new Thickness(10.0);
                marginIn = new Thickness(10.0);
                if(startCorners.Right.X >= endCorners.Right.X)
                {
                    if(startCorners.Bottom.Y < endPoint.Y)
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                    else if(startCorners.Top.Y > endPoint.Y)
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                    else if(startCorners.Right.X < endCorners.Left.X || endCorners.Right.X < startCorners.Left.X)
                    {
                        noOfSeg = NoOfSeg.Five;
                    }
                    else if(dx == 0.0 || dy == 0.0)
                    {
                        noOfSeg = NoOfSeg.One;
                    }
                    else
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                }
                else if(startPoint.Y < endCorners.Top.Y)
                {
                    // In this branch the start shape ends left of the end shape's right edge. The
                    // start point above the end shape, or below it by more than the inbound margin
                    // with the whole start shape below, gives three segments; a start shape
                    // entirely to the left gives five.
                    noOfSeg = NoOfSeg.Three;
                }
                else if(startPoint.Y > endCorners.Bottom.Y + marginIn.Bottom && startCorners.Top.Y > endCorners.Bottom.Y)
                {
                    noOfSeg = NoOfSeg.Three;
                }
                else if(startCorners.Right.X < endCorners.Left.X)
                {
                    noOfSeg = NoOfSeg.Five;
                }
                else if(dx == 0.0 || dy == 0.0)
                {
                    noOfSeg = NoOfSeg.One;
                }
                else
                {
                    noOfSeg = NoOfSeg.Three;
                }
            }
            else if(startDirection == OrthogonalDirection.Right && endDirection == OrthogonalDirection.Top)
            {
                // Start exits right, end enters from the top. When the start point is higher than
                // the end's top by more than the inbound margin, one corner at (end X, start Y)
                // serves if the start shape does not block it. Otherwise four segments go around
                // it.
                PointF startOut = new PointF(Math.Max(startPoint.X, startBounds.Right), startPoint.Y);
                PointF endIn = new PointF(endPoint.X, Math.Min(endPoint.Y, endBounds.Top));
                if(startPoint.Y < endCorners.Top.Y - marginIn.Top)
                {
                    if(startCorners.Bottom.Y < endCorners.Top.Y)
                    {
                        if(startCorners.Right.X + marginOut.Right < endPoint.X)
                        {
                            noOfSeg = NoOfSeg.Two;
                        }
                        else
                        {
                            noOfSeg = NoOfSeg.Four;
                        }
                    }
                    else if(startCorners.Left.X > endPoint.X)
                    {
                        noOfSeg = NoOfSeg.Four;
                    }
                    else
                    {
                        noOfSeg = NoOfSeg.Two;
                    }
                }
                else if(Math.Abs(startCorners.Right.X - endCorners.Left.X) <= 25f && Math.Abs(startPoint.Y - endCorners.Top.Y) <= 25f)
                {
                    // Nearly touching shapes: the start's right edge is within 25 of the end's
                    // left edge, and the start point is within 25 of the end's top. Example: right
                    // edge 200, left edge 220, start Y 105 and top 100 give two segments.
                    noOfSeg = NoOfSeg.Two;
                }
                else if(startCorners.Right.X < endCorners.Left.X)
                {
                    // A start shape entirely to the left with the start point too low for a single
                    // corner takes four segments.
                    noOfSeg = NoOfSeg.Four;
                }
                else if(startBounds.Contains(endIn) || endBounds.Contains(startOut))
                {
                    noOfSeg = NoOfSeg.Two;
                }
                else
                {
                    noOfSeg = NoOfSeg.Four;
                }
            }
            else if(startDirection == OrthogonalDirection.Right && endDirection == OrthogonalDirection.Bottom)
            {
                // Mirror of Right-Top about the horizontal axis: the tests use the end shape's
                // bottom edge and check whether the start lies below it instead of above.
                PointF startOut = new PointF(Math.Max(startPoint.X, startBounds.Right), startPoint.Y);
                PointF endIn = new PointF(endPoint.X, Math.Max(endPoint.Y, endBounds.Bottom));
                if(startPoint.Y > endCorners.Bottom.Y + marginIn.Bottom)
                {
                    if(startCorners.Top.Y > endCorners.Bottom.Y)
                    {
                        if(startCorners.Right.X + marginOut.Right < endPoint.X)
                        {
                            noOfSeg = NoOfSeg.Two;
                        }
                        else
                        {
                            noOfSeg = NoOfSeg.Four;
                        }
                    }
                    else if(startCorners.Left.X > endPoint.X)
                    {
                        noOfSeg = NoOfSeg.Four;
                    }
                    else
                    {
                        noOfSeg = NoOfSeg.Two;
                    }
                }
                else if(Math.Abs(startCorners.Right.X - endCorners.Left.X) <= 25f && Math.Abs(startPoint.Y - endCorners.Bottom.Y) <= 25f)
                {
                    noOfSeg = NoOfSeg.Two;
                }
                else if(startCorners.Right.X < endCorners.Left.X)
                {
                    noOfSeg = NoOfSeg.Four;
                }
                else if(startBounds.Contains(endIn) || endBounds.Contains(startOut))
                {
                    noOfSeg = NoOfSeg.Two;
                }
                else
                {
                    noOfSeg = NoOfSeg.Four;
                }
            }
            else if(startDirection == OrthogonalDirection.Bottom && endDirection == OrthogonalDirection.Top)
            {
                // Right-Left turned a quarter turn. The 10-unit margin survives only when the
                // shapes are more than 20 apart horizontally. One segment needs equal X with the
                // start shape above the end shape; three need vertical room beyond both margins or
                // overlapping shapes; other layouts take five.
                PointF startOut = new PointF(startPoint.X, Math.Max(startPoint.Y, startBounds.Bottom));
                PointF endIn = new PointF(endPoint.X, Math.Min(endPoint.Y, endBounds.Top));
                double margin = 10.0;
                if(!(startCorners.Right.X + margin < endCorners.Left.X - margin))
                {
                    if(!(startCorners.Left.X - margin > endCorners.Right.X + margin))
                    {
                        margin = 0.0;
                    }
                }
                marginOut = new Thickness(margin);
                marginIn = new Thickness(margin);
                if(dx == 0.0 && startCorners.Bottom.Y < endCorners.Top.Y)
                {
                    noOfSeg = NoOfSeg.One;
                }
                else if(startCorners.Bottom.Y + marginOut.Bottom < endCorners.Top.Y - marginIn.Top)
                {
                    noOfSeg = NoOfSeg.Three;
                }
                else if(startCorners.Right.X + marginOut.Right < endCorners.Left.X - marginIn.Left)
                {
                    noOfSeg = NoOfSeg.Five;
                }
                else if(startCorners.Left.X - marginOut.Left > endCorners.Right.X + marginIn.Right)
                {
                    noOfSeg = NoOfSeg.Five;
                }
                else if(startBounds.Contains(endIn) || endBounds.Contains(startOut))
                {
                    noOfSeg = NoOfSeg.Three;
                }
                else
                {
                    noOfSeg = NoOfSeg.Five;
                }
            }
            else if(startDirection == OrthogonalDirection.Bottom && endDirection == OrthogonalDirection.Bottom)
            {
                // Both ends face down. If the start's bottom is above the end's bottom, a start
                // point beside the end shape (beyond the inbound margin) gives three segments, and
                // a start shape wholly above gives five. The else branch mirrors this with the end
                // point tested against the start shape.
                marginOut = new Thickness(10.0);
                marginIn = new Thickness(10.0);
                if(startCorners.Bottom.Y < endCorners.Bottom.Y)
                {
                    if(startPoint.X < endCorners.Left.X - marginIn.Left)
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                    else if(startPoint.X > endCorners.Right.X + marginIn.Right)
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                    else if(startCorners.Bottom.Y < endCorners.Top.Y)
                    {
                        noOfSeg = NoOfSeg.Five;
                    }
                    else if(dx == 0.0 || dy == 0.0)
                    {
                        noOfSeg = NoOfSeg.One;
                    }
                    else
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                }
                else if(startCorners.Left.X > endPoint.X)
                {
                    noOfSeg = NoOfSeg.Three;
                }
                else if(startCorners.Right.X < endPoint.X)
                {
                    noOfSeg = NoOfSeg.Three;
                }
                else if(startCorners.Top.Y > endCorners.Bottom.Y)
                {
                    noOfSeg = NoOfSeg.Five;
                }
                else if(dx == 0.0 || dy == 0.0)
                {
                    noOfSeg = NoOfSeg.One;
                }
                else
                {
                    noOfSeg = NoOfSeg.Three;
                }
            }
            else if(startDirection == OrthogonalDirection.Bottom && endDirection == OrthogonalDirection.Left)
            {
                // Start exits downward, end enters from the left. With the start point left of the
                // end shape by more than the inbound margin, one corner at (start X, end Y)
                // serves. The exceptions are a start shape clear to the left whose bottom plus
                // margin is not above end Y, or an overlapping start shape whose top is below end
                // Y; these take four.
                PointF startOut = new PointF(startPoint.X, Math.Max(startPoint.Y, startBounds.Bottom));
                PointF endIn = new PointF(Math.Min(endPoint.X, endBounds.Left), endPoint.Y);
                if(startPoint.X < endCorners.Left.X - marginIn.Left)
                {
                    if(startCorners.Right.X < endCorners.Left.X)
                    {
                        if(startCorners.Bottom.Y + marginOut.Bottom < endPoint.Y)
                        {
                            noOfSeg = NoOfSeg.Two;
                        }
                        else
                        {
                            noOfSeg = NoOfSeg.Four;
                        }
                    }
                    else if(startCorners.Top.Y > endPoint.Y)
                    {
                        noOfSeg = NoOfSeg.Four;
                    }
                    else
                    {
                        noOfSeg = NoOfSeg.Two;
                    }
                }
                else
                {
                    // When the start point is not clear to the left, nearly touching shapes (the
                    // 25-unit tests) or overlapping ones take two segments, and anything else
                    // takes four.
                    if(Math.Abs(startCorners.Right.X - endCorners.Left.X) <= 25f && Math.Abs(endPoint.Y - startCorners.Bottom.Y) <= 25f)
                    {
                        noOfSeg = NoOfSeg.Two;
                    }
                    else if(startBounds.Contains(endIn) || endBounds.Contains(startOut))
                    {
                        noOfSeg = NoOfSeg.Two;
                    }
                    else
                    {
                        noOfSeg = NoOfSeg.Four;
                    }
                }
            }
            else if(startDirection == OrthogonalDirection.Left && endDirection == OrthogonalDirection.Left)
            {
                // Mirror of Right-Right: the route must reach past the farther left edge. Here the
                // start-shape tests also pad by the outbound margin before choosing three
                // segments.
                marginOut = new Thickness(10.0);
                marginIn = new Thickness(10.0);
                if(startCorners.Left.X < endCorners.Left.X)
                {
                    if(startCorners.Bottom.Y + marginOut.Bottom < endPoint.Y)
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                    else if(startCorners.Top.Y - marginOut.Top > endPoint.Y)
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                    else if(startCorners.Right.X < endCorners.Left.X || endCorners.Right.X < startCorners.Left.X)
                    {
                        noOfSeg = NoOfSeg.Five;
                    }
                    else if(dx == 0.0 || dy == 0.0)
                    {
                        noOfSeg = NoOfSeg.One;
                    }
                    else
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                }
                else if(startPoint.Y < endCorners.Top.Y - marginIn.Top)
                {
                    noOfSeg = NoOfSeg.Three;
                }
                else if(startPoint.Y > endCorners.Bottom.Y + marginIn.Bottom)
                {
                    noOfSeg = NoOfSeg.Three;
                }
                else if(startCorners.Left.X > endCorners.Right.X)
                {
                    noOfSeg = NoOfSeg.Five;
                }
                else if(dx == 0.0 || dy == 0.0)
                {
                    noOfSeg = NoOfSeg.One;
                }
                else
                {
                    noOfSeg = NoOfSeg.Three;
                }
            }
            else if(startDirection == OrthogonalDirection.Left && endDirection == OrthogonalDirection.Top)
            {
                // Mirror of Right-Top about the vertical axis, with the 25-unit nearness test
                // placed before the overlap test. Every other layout in the lower branch takes
                // four segments.
                PointF startOut = new PointF(Math.Min(startPoint.X, startBounds.Left), startPoint.Y);
                PointF endIn = new PointF(endPoint.X, Math.Min(endPoint.Y, endBounds.Top));
                if(startPoint.Y < endCorners.Top.Y - marginIn.Top)
                {
                    if(startCorners.Bottom.Y < endCorners.Top.Y)
                    {
                        if(startCorners.Left.X - marginOut.Left > endPoint.X)
                        {
                            noOfSeg = NoOfSeg.Two;
                        }
                        else
                        {
                            noOfSeg = NoOfSeg.Four;
                        }
                    }
                    else if(startCorners.Right.X < endPoint.X)
                    {
                        noOfSeg = NoOfSeg.Four;
                    }
                    else
                    {
                        noOfSeg = NoOfSeg.Two;
                    }
                }
                else
                {
                    if(Math.Abs(startCorners.Left.X - endCorners.Right.X) <= 25f && Math.Abs(startPoint.Y - endCorners.Top.Y) <= 25f)
                    {
                        noOfSeg = NoOfSeg.Two;
                    }
                    else if(startBounds.Contains(endIn) || endBounds.Contains(startOut))
                    {
                        noOfSeg = NoOfSeg.Two;
                    }
                    else if(startCorners.Left.X > endCorners.Right.X)
                    {
                        noOfSeg = NoOfSeg.Four;
                    }
                    else
                    {
                        noOfSeg = NoOfSeg.Four;
                    }
                }
            }
            else if(startDirection == OrthogonalDirection.Top && endDirection == OrthogonalDirection.Top)
            {
                // Mirror of Bottom-Bottom about the horizontal axis, with no margin padding in the
                // sideways tests. A start shape or point lying entirely to one side of the other
                // gives three segments; one shape wholly above the other gives five.
                marginOut = new Thickness(10.0);
                marginIn = new Thickness(10.0);
                if(startCorners.Top.Y < endCorners.Top.Y)
                {
                    if(startCorners.Left.X > endPoint.X)
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                    else if(startCorners.Right.X < endPoint.X)
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                    else if(startCorners.Bottom.Y < endCorners.Top.Y)
                    {
                        noOfSeg = NoOfSeg.Five;
                    }
                    else if(dx == 0.0 || dy == 0.0)
                    {
                        noOfSeg = NoOfSeg.One;
                    }
                    else
                    {
                        noOfSeg = NoOfSeg.Three;
                    }
                }
                else if(startPoint.X > endCorners.Right.X)
                {
                    noOfSeg = NoOfSeg.Three;
                }
                else if(startPoint.X < endCorners.Left.X)
                {
                    noOfSeg = NoOfSeg.Three;
                }
                else if(startCorners.Top.Y > endCorners.Bottom.Y)
                {
                    noOfSeg = NoOfSeg.Five;
                }
                else if(dx == 0.0 || dy == 0.0)
                {
                    noOfSeg = NoOfSeg.One;
                }
                else
                {
                    noOfSeg = NoOfSeg.Three;
                }
            }

            // Restores the real begin and end order so the list starts at the begin point. The
            // count chosen in the swapped frame is kept.
            if(swapped)
            {
                Swap(ref startPoint, ref endPoint);
                Swap(ref startDirection, ref endDirection);
                Swap(ref startCorners, ref endCorners);
                Swap(ref startBounds, ref endBounds);
            }
            // RunPoint is the cursor the segment builders extend; it must equal the first listed
            // point before any relative move.
            RunPoint = startPoint;
            points.Add(startPoint);
            AddOrthoSegments(noOfSeg, startPoint, endPoint, ref startCorners, ref endCorners, startDirection, endDirection, ref points);
        }

        /// <summary>
        /// Auto, or any value other than the four sides, maps to Auto.
        /// </summary>
        internal OrthogonalDirection GetOppositeDirection(OrthogonalDirection direction)
        {
            switch(direction)
            {
                case OrthogonalDirection.Top:
                    return OrthogonalDirection.Bottom;
                case OrthogonalDirection.Bottom:
                    return OrthogonalDirection.Top;
                case OrthogonalDirection.Left:
                    return OrthogonalDirection.Right;
                case OrthogonalDirection.Right:
                    return OrthogonalDirection.Left;
                default:
                    return OrthogonalDirection.Auto;
            }
        }

        /// <summary>
        /// Absolute move: the point becomes the new cursor and is appended, so later relative moves
        /// start from it.
        /// </summary>
        protected void AddLineSegment(PointF point, ref List<PointF> points)
        {
            RunPoint = point;
            points.Add(RunPoint);
        }

        /// <summary>
        /// Relative move from the current RunPoint. A negative length goes the opposite way, which
        /// the three-segment builder uses for leftward and upward legs.
        /// </summary>
        protected void AddLineSegment(double length, double angle, ref List<PointF> points)
        {
            PointF point = Transform(RunPoint, length, angle);
            RunPoint = point;
            points.Add(point);
        }

        /// <summary>
        /// The angle is in degrees, with 0 along +X and 90 along +Y, the same direction the code
        /// calls Bottom. Example: (10, 10), length 20 and angle 90 give (10, 30), because cos 90°
        /// is only about 6e-17.
        /// </summary>
        internal PointF Transform(PointF point, double length, double angle)
        {
            return new PointF(point.X + (float)length * (float)Math.Cos(angle * Math.PI / 180.0), point.Y + (float)length * (float)Math.Sin(angle * Math.PI / 180.0));
        }

        /// <summary>
        /// Turns the segment count into points appended after the start point already in the list.
        /// Directions and points are read with .Value, so a null in an unchecked place throws
        /// InvalidOperationException. The gap starts at 20 and drops to half the free space between
        /// the shapes when that is smaller.
        /// </summary>
        private void AddOrthoSegments(NoOfSeg segmentCount, PointF? startPoint, PointF? endPoint, ref RectCorners startCorners, ref RectCorners endCorners, OrthogonalDirection? startDirection, OrthogonalDirection? endDirection, ref List<PointF> points)
        {
            double gap = 20.0;
            // Narrowing applies when the directions differ or five segments are needed, except for
            // directly opposed sides such as Right with Left, unless the count is three. Example:
            // start exits right at X 100 and the end shape begins at X 130, so gap = min(20, 30 /
            // 2) = 15 and the turn sits midway.
            if(startDirection.Value != endDirection.Value || segmentCount == NoOfSeg.Five)
            {
                OrthogonalDirection? direction = startDirection;
                OrthogonalDirection oppositeDirection = GetOppositeDirection(endDirection.Value);
                if(!(direction.GetValueOrDefault() == oppositeDirection & direction.HasValue) || segmentCount == NoOfSeg.Three)
                {
                    if(startDirection.HasValue)
                    {
                        switch(startDirection.GetValueOrDefault())
                        {
                            case OrthogonalDirection.Left:
                                if(startCorners.Left.X > endCorners.Right.X)
                                {
                                    gap = Math.Min(gap, (startCorners.Left.X - endCorners.Right.X) / 2f);
                                }
                                break;
                            case OrthogonalDirection.Right:
                                if(startCorners.Right.X < endCorners.Left.X)
                                {
                                    gap = Math.Min(gap, (endCorners.Left.X - startCorners.Right.X) / 2f);
                                }
                                break;
                            case OrthogonalDirection.Top:
                                if(startCorners.Top.Y > endCorners.Bottom.Y)
                                {
                                    gap = Math.Min(gap, (startCorners.Top.Y - endCorners.Bottom.Y) / 2f);
                                }
                                break;
                            case OrthogonalDirection.Bottom:
                                if(startCorners.Bottom.Y < endCorners.Top.Y)
                                {
                                    gap = Math.Min(gap, (endCorners.Top.Y - startCorners.Bottom.Y) / 2f);
                                }
                                break;
                        }
                    }
                }
            }

            // One segment: straight to the end point, two points in total.
            if(segmentCount == NoOfSeg.One)
            {
                AddLineSegment(endPoint.Value, ref points);
                return;
            }
            // Two segments: one corner, at (end X, start Y) for a horizontal start or (start X,
            // end Y) for a vertical one. Example: start (0, 0) Right to end (100, 50) adds (100,
            // 0), then (100, 50).
            if(segmentCount == NoOfSeg.Two)
            {
                if(startDirection.HasValue)
                {
                    switch(startDirection.GetValueOrDefault())
                    {
                        case OrthogonalDirection.Right:
                        case OrthogonalDirection.Left:
                            RunPoint = startPoint.Value;
                            AddLineSegment(new PointF(endPoint.Value.X, startPoint.Value.Y), ref points);
                            AddLineSegment(endPoint.Value, ref points);
                            break;
                        case OrthogonalDirection.Bottom:
                        case OrthogonalDirection.Top:
                            RunPoint = startPoint.Value;
                            AddLineSegment(new PointF(startPoint.Value.X, endPoint.Value.Y), ref points);
                            AddLineSegment(endPoint.Value, ref points);
                            break;
                    }
                }
                return;
            }
            // Three segments: delegated with the current gap, with the end direction passed on as
            // nullable.
            if(segmentCount == NoOfSeg.Three)
            {
                OrthoConnection3Segment(startPoint.Value, endPoint.Value, new Thickness(5.0, 5.0, 5.0, 5.0), new Thickness(5.0, 5.0, 5.0, 5.0), startDirection.Value, endDirection, ref points, gap);
                return;
            }
            // Four segments: both corner sets are passed by ref aliases of the caller's values,
            // with no middle direction.
            if(segmentCount == NoOfSeg.Four)
            {
                var firstPoint = startPoint.Value;
                var lastPoint = endPoint.Value;
                ref var firstCorners = ref startCorners;
                ref var lastCorners = ref endCorners;
                Thickness marginOut = new Thickness(5.0, 5.0, 5.0, 5.0);
                Thickness marginIn = new Thickness(5.0, 5.0, 5.0, 5.0);
                OrthogonalDirection firstDirection = startDirection.Value;
                OrthogonalDirection lastDirection = endDirection.Value;
                ref List<PointF> ptList = ref points;
                OrthogonalDirection? midDirection = null;
                OrthoConnection4Segment(firstPoint, lastPoint, ref firstCorners, ref lastCorners, marginOut, marginIn, firstDirection, lastDirection, ref ptList, midDirection, gap);
                return;
            }
            // Five segments; any other count, Zero included, adds nothing.
            if(segmentCount == NoOfSeg.Five)
            {
                OrthoConnection5Segment(startPoint.Value, endPoint.Value, ref startCorners, ref endCorners, new Thickness(5.0, 5.0, 5.0, 5.0), new Thickness(5.0, 5.0, 5.0, 5.0), startDirection.Value, endDirection.Value, ref points, gap);
            }
        }

        /// <summary>
        /// Top and Bottom are vertical; every other value, Auto included, counts as horizontal.
        /// </summary>
        internal Orientation GetOrientation(OrthogonalDirection direction)
        {
            if(direction == OrthogonalDirection.Top || direction == OrthogonalDirection.Bottom)
            {
                return Orientation.Vertical;
            }
            return Orientation.Horizontal;
        }

        /// <summary>
        /// Direction from the first point to the second, decided by X first. Any X difference gives
        /// Left or Right regardless of Y, so (0, 0) to (5, 100) is Right. Only equal X looks at Y,
        /// and identical points count as Top.
        /// </summary>
        internal OrthogonalDirection FindOrthogonalDirection(PointF startPoint, PointF endPoint)
        {
            if((double)endPoint.X == (double)startPoint.X)
            {
                if(endPoint.Y > startPoint.Y)
                {
                    return OrthogonalDirection.Bottom;
                }
                return OrthogonalDirection.Top;
            }
            if(endPoint.X > startPoint.X)
            {
                return OrthogonalDirection.Right;
            }
            return OrthogonalDirection.Left;
        }

        /// <summary>
        /// Builds an out, across, in route: a leg of length gap in the start direction, a
        /// perpendicular leg to line up with the end, then a final leg to the end point. With
        /// same-facing ends the first leg is stretched past the farther end. Example: start (0, 0)
        /// Right, end (100, 50) Right, gap 20: 0 + 20 &lt; 100 + 20, so gap becomes 120, giving
        /// (120, 0), (120, 50), (100, 50).
        /// </summary>
        private void OrthoConnection3Segment(PointF startPoint, PointF endPoint, Thickness marginOut, Thickness marginIn, OrthogonalDirection startDirection, OrthogonalDirection? endDirection, ref List<PointF> points, double gap)
        {
            double dx = endPoint.X - startPoint.X;
            double dy = endPoint.Y - startPoint.Y;
            // Both extents are zero, so startGap and endGap both equal gap.
            double startExtent = 0.0;
            double endExtent = 0.0;
            double startGap = startExtent == 0.0 ? gap : startExtent + gap / 2.0;
            double endGap = (endExtent == 0.0) ? gap : (endExtent + gap / 2.0);
            // Nearly aligned points (under 0.001 apart on one axis) go straight when the end
            // direction is unknown or matches the direction from the end point back to the start.
            // Example: start (0, 50), end (100, 50) with end direction Left: end to start is Left,
            // so a single line is drawn.
            if(Math.Abs(dx) < 0.001 || Math.Abs(dy) < 0.001)
            {
                if(!endDirection.HasValue || FindOrthogonalDirection(endPoint, startPoint) == endDirection.Value)
                {
                    RunPoint = startPoint;
                    AddLineSegment(endPoint, ref points);
                    return;
                }
            }
            // When the ends face different ways, gap keeps the value AddOrthoSegments chose.
            if(startDirection == OrthogonalDirection.Left || startDirection == OrthogonalDirection.Right)
            {
                if(startDirection == OrthogonalDirection.Right)
                {
                    if(endDirection.HasValue && endDirection.GetValueOrDefault() == OrthogonalDirection.Right)
                    {
                        if(startPoint.X + startGap < endPoint.X + endGap)
                        {
                            gap = endPoint.X - startPoint.X + endGap;
                        }
                        else
                        {
                            gap = startGap;
                        }
                    }
                }
                else if(startDirection == OrthogonalDirection.Left)
                {
                    if(endDirection.HasValue && endDirection.GetValueOrDefault() == OrthogonalDirection.Left)
                    {
                        if(startPoint.X - startGap > endPoint.X - endGap)
                        {
                            gap = startPoint.X - endPoint.X + endGap;
                        }
                        else
                        {
                            gap = startGap;
                        }
                    }
                    // A leftward start reverses the first leg by negating its length.
                    gap = -gap;
                }
                // The first leg runs along 0 degrees from the start point.
                AddLineSegment(gap, 0.0, ref points);
                // The vertical leg is skipped when the cursor already has the end's Y, so no
                // zero-length step is added.
                if(endPoint.Y - RunPoint.Y != 0.0)
                {
                    AddLineSegment(endPoint.Y - RunPoint.Y, 90.0, ref points);
                }
                AddLineSegment(endPoint, ref points);
            }
            else if(startDirection == OrthogonalDirection.Top || startDirection == OrthogonalDirection.Bottom)
            {
                if(startDirection == OrthogonalDirection.Bottom)
                {
                    if(endDirection.HasValue && endDirection.GetValueOrDefault() == OrthogonalDirection.Bottom)
                    {
                        if(startPoint.Y + startGap < endPoint.Y + endGap)
                        {
                            gap = endPoint.Y - startPoint.Y + endGap;
                        }
                        else
                        {
                            gap = startGap;
                        }
                    }
                }
                else if(startDirection == OrthogonalDirection.Top)
                {
                    if(endDirection.HasValue && endDirection.GetValueOrDefault() == OrthogonalDirection.Top)
                    {
                        if(startPoint.Y - startGap > endPoint.Y - endGap)
                        {
                            gap = startPoint.Y - endPoint.Y + endGap;
                        }
                        else
                        {
                            gap = startGap;
                        }
                    }
                    // Negating makes the first leg go up, toward smaller Y.
                    gap = -gap;
                }
                // Both branches make the same call; the sign of gap already sets up or down.
                if(startDirection == OrthogonalDirection.Top)
                {
                    AddLineSegment(gap, 90.0, ref points);
                }
                else
                {
                    AddLineSegment(gap, 90.0, ref points);
                }
                // The horizontal leg is skipped when the cursor already shares the end's X; the
                // last call then lands on the end point.
                if(endPoint.X - RunPoint.X != 0.0)
                {
                    AddLineSegment(endPoint.X - RunPoint.X, 0.0, ref points);
                }
                AddLineSegment(endPoint, ref points);
            }
        }
    }
}

/*
 * Routes an orthogonal connector between two shapes as a chain of axis-aligned legs and finds
 * which side of a rectangle a point lies on. OrthoConnection5Segment adds one leg and hands the
 * rest to OrthoConnection4Segment, which adds one more leg and hands off to
 * OrthoConnection3Segment, which adds the last two legs and the end point. All three append to the
 * same linePoints list, and each later stage starts from RunPoint. GetDirection sorts a point into
 * Top, Bottom, Left or Right by comparing its angle from a rectangle's center, found by FindAngle,
 * with the angles of the four corners. RectCorners holds a rectangle's reference points, and
 * Thickness holds the per-side padding used around each shape.
 */
using Syncfusion.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.OfficeChart;
namespace Syncfusion.Presentation.Drawing
{
    internal partial class Connector : Shape
    {
        #region Protected Methods


        /// <summary>
        /// Adds three legs from currentPoint to endPoint: a first leg along firstDirection, a leg
        /// on the other axis that lines up with endPoint, and the end point itself. selfRect is the
        /// start shape and otherRect the target; otherDirection is the target side being entered,
        /// and threshold and connectionThreshold pad the two shapes.
        /// </summary>
        private void OrthoConnection3Segment(PointF currentPoint, PointF endPoint, ref RectCorners selfRect, ref RectCorners otherRect, Thickness threshold, Thickness connectionThreshold, Orientation firstDirection, OrthogonalDirection direction, OrthogonalDirection otherDirection, ref List<PointF> linePoints)
        {
            // Bounds are rounded to integer rectangles, so every edge comparison below works on
            // whole numbers.
            Rectangle selfBounds = Rectangle.Round(selfRect.OuterBounds);
            Rectangle otherBounds = Rectangle.Round(otherRect.OuterBounds);
            // previousLength starts at 20 and is used as a gap limit in the clear-gap tests before
            // it is overwritten with the first leg's length.
            double previousLength = 20;
            double dist = previousLength;
            double startAdd = 0;
            double endAdd = 0;
            // startAdd and endAdd are always 0, so startAdjust and endAdjust both equal dist,
            // which is 20.
            double startAdjust = startAdd == 0 ? dist : startAdd + dist / 2;
            double endAdjust = endAdd == 0 ? dist : endAdd + dist / 2;
            if (firstDirection == Orientation.Horizontal)
            {
                switch (otherDirection)
                {
                    case OrthogonalDirection.Left:
                        // Target entered from its left: first checks for a clear horizontal gap
                        // between self's padded right edge and other's padded left edge.
                        if (selfBounds.Right + threshold.Right < otherBounds.Left - connectionThreshold.Left)
                        {
                            // The midpoint route is taken when the start does not leave
                            // vertically, when the gap is wider than 20, or when endPoint.Y falls
                            // inside self's padded vertical span.
                            if (GetOrientation(direction) != Orientation.Vertical || otherBounds.Left - selfBounds.Right > previousLength || (selfBounds.Top - threshold.Top <= endPoint.Y && selfBounds.Bottom + threshold.Bottom >= endPoint.Y))
                            {
                                double val = Math.Min(Math.Abs(otherBounds.Left - selfBounds.Right) / 2, dist);
                                // The first leg stops halfway into the gap, never more than 20
                                // past self's right edge. With selfRight 100, otherLeft 130 and
                                // currentPoint.X 100, val is 15, so the leg is 15 long and the
                                // vertical leg sits at X 115. The break leaves the switch and
                                // skips the fallback below.
                                previousLength = selfBounds.Right - currentPoint.X + val;
                                break;
                            }
                        }
                        // Fallback when there is no usable gap. If the start leaves toward the
                        // side where endPoint lies vertically, the leg only moves back to other's
                        // left edge when that edge is left of the start; otherwise it is 0 before
                        // the adjust.
                        if (direction == OrthogonalDirection.Top && currentPoint.Y > endPoint.Y || direction == OrthogonalDirection.Bottom && currentPoint.Y < endPoint.Y)
                        {
                            previousLength = Math.Min(otherBounds.Left, currentPoint.X) - currentPoint.X;
                        }
                        else if (currentPoint.X >= selfBounds.Left - threshold.Left && currentPoint.X <= selfBounds.Right + threshold.Right)
                        {
                            // The start is inside self's padded horizontal span, so the leg runs
                            // to whichever left edge is smaller, which puts the vertical leg left
                            // of both shapes.
                            previousLength = Math.Min(otherBounds.Left, selfBounds.Left) - currentPoint.X;
                        }
                        else
                        {
                            previousLength = otherBounds.Left - currentPoint.X;
                        }
                        // Moves the vertical leg 20 further left to clear the edge; both choices
                        // of the ternary are 20 here. For example, selfLeft 80, otherLeft 60 and
                        // currentPoint.X 120 give 60 - 120 = -60, and then -80.
                        previousLength -= Math.Min(currentPoint.X, endPoint.X) == currentPoint.X ? startAdjust : endAdjust;
                        break;
                    case OrthogonalDirection.Right:
                        // Target entered from its right: this mirrors the Left case, with a clear
                        // gap when self's padded left edge is past other's padded right edge.
                        if (selfBounds.Left - threshold.Left > otherBounds.Right + connectionThreshold.Right)
                        {
                            if (GetOrientation(direction) != Orientation.Vertical || selfBounds.Left - otherBounds.Right > previousLength || (selfBounds.Top - threshold.Top <= endPoint.Y && selfBounds.Bottom + threshold.Bottom >= endPoint.Y))
                            {
                                double val = Math.Min(Math.Abs(selfBounds.Left - otherBounds.Right) / 2, dist);
                                // Subtracting val makes the length negative, because it is
                                // measured from currentPoint.X toward smaller X into the gap.
                                previousLength = selfBounds.Left - currentPoint.X - val;
                                break;
                            }
                        }
                        if (direction == OrthogonalDirection.Top && currentPoint.Y > endPoint.Y || direction == OrthogonalDirection.Bottom && currentPoint.Y < endPoint.Y)
                        {
                            // Max instead of Min, so the fallback lengths extend toward larger X,
                            // past the right edges.
                            previousLength = Math.Max(otherBounds.Right, currentPoint.X) - currentPoint.X;
                        }
                        else if (currentPoint.X >= selfBounds.Left - threshold.Left && currentPoint.X <= selfBounds.Right + threshold.Right)
                        {
                            previousLength = Math.Max(otherBounds.Right, selfBounds.Right) - currentPoint.X;
                        }
                        else
                        {
                            previousLength = otherBounds.Right - currentPoint.X;
                        }
                        // Adds 20 to push the vertical leg to the right, clear of the right edges.
                        previousLength += Math.Max(currentPoint.X, endPoint.X) == currentPoint.X ? startAdjust : endAdjust;
                        break;
                    case OrthogonalDirection.Bottom:
                    case OrthogonalDirection.Top:
                        // A horizontal first leg cannot enter a top or bottom side with only one
                        // more turn. Callers must pair a horizontal first leg with a Left or Right
                        // target side, or this throws.
                        throw new InvalidOperationException("3 segments cannot be drawn");
                }
                // First leg at angle 0 with the signed X length.
                AddLineSegment(previousLength, 0, ref linePoints);
                // The second leg at angle 90 covers endPoint.Y - currentPoint.Y. The first leg
                // changed only X, so this brings the path level with endPoint.
                AddLineSegment(endPoint.Y - currentPoint.Y, 90, ref linePoints);
                // Closes the path on endPoint itself.
                AddLineSegment(endPoint, ref linePoints);
            }
            else if (firstDirection == Orientation.Vertical)
            {
                // Mirrors the horizontal branch with X and Y swapped: Top or Bottom targets, gaps
                // measured vertically, and endPoint.X tested against self's padded horizontal
                // span.
                switch (otherDirection)
                {
                    case OrthogonalDirection.Top:
                        if (selfBounds.Bottom + threshold.Bottom < otherBounds.Top - connectionThreshold.Top)
                        {
                            if (GetOrientation(direction) != Orientation.Horizontal || otherBounds.Top - selfBounds.Bottom > previousLength || (selfBounds.Left - threshold.Left <= endPoint.X && selfBounds.Right + threshold.Right >= endPoint.X))
                            {
                                double val = Math.Min(Math.Abs(otherBounds.Top - selfBounds.Bottom) / 2, dist);
                                // With selfBottom 200, otherTop 224 and currentPoint.Y 200, val is
                                // 12, so the horizontal leg runs at Y 212.
                                previousLength = selfBounds.Bottom - currentPoint.Y + val;
                                break;
                            }
                        }
                        if (direction == OrthogonalDirection.Left && currentPoint.X > endPoint.X || direction == OrthogonalDirection.Right && currentPoint.X < endPoint.X)
                        {
                            previousLength = Math.Min(otherBounds.Top, currentPoint.Y) - currentPoint.Y;
                        }
                        else if (currentPoint.Y >= selfBounds.Top - threshold.Top && currentPoint.Y <= selfBounds.Bottom + threshold.Bottom)
                        {
                            previousLength = Math.Min(otherBounds.Top, selfBounds.Top) - currentPoint.Y;
                        }
                        else
                        {
                            previousLength = otherBounds.Top - currentPoint.Y;
                        }
                        // Moves the horizontal leg 20 above the top edges; both adjusts are 20.
                        previousLength -= Math.Min(currentPoint.Y, endPoint.Y) == currentPoint.Y ? startAdjust : endAdjust;
                        break;
                    case OrthogonalDirection.Bottom:
                        if (selfBounds.Top - threshold.Top > otherBounds.Bottom + connectionThreshold.Bottom)
                        {
                            if (GetOrientation(direction) != Orientation.Horizontal || selfBounds.Top - otherBounds.Bottom > previousLength || (selfBounds.Left - threshold.Left <= endPoint.X && selfBounds.Right + threshold.Right >= endPoint.X))
                            {
                                double val = Math.Min(Math.Abs(selfBounds.Top - otherBounds.Bottom) / 2, dist);
                                previousLength = selfBounds.Top - currentPoint.Y - val;
                                break;
                            }
                        }
                        if (direction == OrthogonalDirection.Left && currentPoint.X > endPoint.X || direction == OrthogonalDirection.Right && currentPoint.X < endPoint.X)
                        {
                            previousLength = Math.Max(otherBounds.Bottom, currentPoint.Y) - currentPoint.Y;
                        }
                        else if (currentPoint.Y >= selfBounds.Top - threshold.Top && currentPoint.Y <= selfBounds.Bottom + threshold.Bottom)
                        {
                            previousLength = Math.Max(otherBounds.Bottom, selfBounds.Bottom) - currentPoint.Y;
                        }
                        else
                        {
                            previousLength = otherBounds.Bottom - currentPoint.Y;
                        }
                        // Moves the horizontal leg 20 below the bottom edges.
                        previousLength += Math.Max(currentPoint.Y, endPoint.Y) == currentPoint.Y ? startAdjust : endAdjust;
                        break;
                    case OrthogonalDirection.Left:
                    case OrthogonalDirection.Right:
                        // A vertical first leg cannot enter a left or right side with a single
                        // further turn.
                        throw new InvalidOperationException("3 segments cannot be drawn");
                }
                // First leg at angle 90 along Y, then an X leg of endPoint.X - currentPoint.X,
                // then endPoint.
                AddLineSegment(previousLength, 90, ref linePoints);
                AddLineSegment((endPoint.X - currentPoint.X), 0, ref linePoints);
                AddLineSegment(endPoint, ref linePoints);
            }
        }


        /// <summary>
        /// Adds one leg from currentPoint in direction, then runs OrthoConnection3Segment from
        /// RunPoint with its first leg on the other axis. prevLength is the margin beyond the edge
        /// the leg reaches. otherEndDirection is the first leg's direction when the call comes from
        /// OrthoConnection5Segment, and null otherwise.
        /// </summary>
        private void OrthoConnection4Segment(PointF currentPoint, PointF endPoint, ref RectCorners selfRect, ref RectCorners otherRect, Thickness threshold, Thickness connectionThreshold, OrthogonalDirection direction, OrthogonalDirection otherDirection, ref List<PointF> linePoints, OrthogonalDirection? otherEndDirection, double prevLength)
        {
            Rectangle selfBounds = Rectangle.Round(selfRect.OuterBounds);
            Rectangle otherBounds = Rectangle.Round(otherRect.OuterBounds);
            // Without otherEndDirection, the caller's paddings are replaced: 2 on every side of
            // self, and 5 on the two sides of other along otherDirection's orientation, top and
            // bottom when GetOrientation reports Vertical.
            if (!otherEndDirection.HasValue)
            {
                threshold = new Thickness(2, 2, 2, 2);
                if (GetOrientation(otherDirection) == Orientation.Vertical)
                {
                    connectionThreshold = new Thickness(0, 5, 0, 5);
                }
                else
                {
                    connectionThreshold = new Thickness(5, 0, 5, 0);
                }
            }
            else
            {
                // From the five-leg path, a gap under 20 between self's edge facing direction and
                // other's opposite edge replaces prevLength with half the gap. The bounds are
                // integers, so the half is truncated: a gap of 15 gives 7.
                if (direction == OrthogonalDirection.Bottom)
                {
                    if (otherBounds.Top > selfBounds.Bottom && otherBounds.Top - selfBounds.Bottom < 20)
                    {
                        prevLength = (otherBounds.Top - selfBounds.Bottom) / 2;
                    }
                }
                else if (direction == OrthogonalDirection.Top)
                {
                    if (otherBounds.Bottom < selfBounds.Top && selfBounds.Top - otherBounds.Bottom < 20)
                    {
                        prevLength = (selfBounds.Top - otherBounds.Bottom) / 2;
                    }
                }
                else if (direction == OrthogonalDirection.Right)
                {
                    if (otherBounds.Left > selfBounds.Right && otherBounds.Left - selfBounds.Right < 20)
                    {
                        prevLength = (otherBounds.Left - selfBounds.Right) / 2;
                    }
                }
                else if (direction == OrthogonalDirection.Left)
                {
                    if (otherBounds.Right < selfBounds.Left && selfBounds.Left - otherBounds.Right < 20)
                    {
                        prevLength = (selfBounds.Left - otherBounds.Right) / 2;
                    }
                }
            }
            switch (direction)
            {
                case OrthogonalDirection.Left:
                    // Left: self's padded left edge lies inside other's padded horizontal span, so
                    // the leg may need to reach past other's left edge.
                    if (selfBounds.Left - threshold.Left > otherBounds.Left - connectionThreshold.Left && selfBounds.Left - threshold.Left < otherBounds.Right + connectionThreshold.Right)
                    {
                        // When the target side faces the start (Bottom with the start above, or
                        // Top with the start below), the leg is lengthened to other's left edge.
                        // With prevLength 20, currentPoint.X 100, selfLeft 100 and otherLeft 70,
                        // the total is 20 + 30 + 0 = 50, and the leg ends at X 50.
                        if (otherDirection == OrthogonalDirection.Bottom && currentPoint.Y < endPoint.Y)
                        {
                            prevLength += (selfBounds.Left - otherBounds.Left);
                        }
                        else if (otherDirection == OrthogonalDirection.Top && currentPoint.Y > endPoint.Y)
                        {
                            prevLength += (selfBounds.Left - otherBounds.Left);
                        }
                        prevLength += currentPoint.X - selfBounds.Left;
                    }
                    else if (otherEndDirection.HasValue && otherEndDirection.Value != OrthogonalDirection.Top && otherDirection == OrthogonalDirection.Bottom && currentPoint.Y < endPoint.Y)
                    {
                        // When the first leg was not Top and the target side is Bottom with the
                        // start above, the distance from the start to other's right edge is added
                        // instead.
                        prevLength += Math.Abs(currentPoint.X - otherBounds.Right);
                    }
                    else if (otherEndDirection.HasValue && otherEndDirection.Value != OrthogonalDirection.Bottom && otherDirection == OrthogonalDirection.Top && endPoint.Y < currentPoint.Y)
                    {
                        prevLength += Math.Abs(currentPoint.X - otherBounds.Right);
                    }
                    else
                    {
                        // Default: reach self's left edge, then go prevLength further.
                        prevLength += currentPoint.X - selfBounds.Left;
                    }
                    // Positive length at angle 180, the mirror of the 0 used for Right.
                    AddLineSegment(prevLength, 180, ref linePoints);
                    break;
                case OrthogonalDirection.Right:
                    // Right: mirrors Left, testing self's padded right edge against other's padded
                    // horizontal span.
                    if (selfBounds.Right + threshold.Right < otherBounds.Right + connectionThreshold.Right && selfBounds.Right + threshold.Right > otherBounds.Left - connectionThreshold.Left)
                    {
                        if (otherDirection == OrthogonalDirection.Bottom && currentPoint.Y < endPoint.Y)
                        {
                            prevLength += (otherBounds.Right - selfBounds.Right);
                        }
                        else if (otherDirection == OrthogonalDirection.Top && currentPoint.Y > endPoint.Y)
                        {
                            prevLength += (otherBounds.Right - selfBounds.Right);
                        }
                        // Adds the distance from the start to self's right edge on top of any
                        // extension to other's right edge.
                        prevLength += selfBounds.Right - currentPoint.X;
                    }
                    else if (otherEndDirection.HasValue && otherEndDirection.Value != OrthogonalDirection.Top && otherDirection == OrthogonalDirection.Bottom && currentPoint.Y < endPoint.Y)
                    {
                        prevLength += Math.Abs(currentPoint.X - otherBounds.Right);
                    }
                    else if (otherEndDirection.HasValue && otherEndDirection.Value != OrthogonalDirection.Bottom && otherDirection == OrthogonalDirection.Top && endPoint.Y < currentPoint.Y)
                    {
                        prevLength += Math.Abs(currentPoint.X - otherBounds.Right);
                    }
                    else
                    {
                        prevLength += selfBounds.Right - currentPoint.X;
                    }
                    AddLineSegment(prevLength, 0, ref linePoints);
                    break;
                case OrthogonalDirection.Top:
                    // Top: tests self's padded top edge against other's padded vertical span, and
                    // extends toward other's top edge when the target side faces the start
                    // horizontally.
                    if (selfBounds.Top - threshold.Top > otherBounds.Top + connectionThreshold.Top && selfBounds.Top - threshold.Top < otherBounds.Bottom + connectionThreshold.Bottom)
                    {
                        if (otherDirection == OrthogonalDirection.Right && currentPoint.X < endPoint.X)
                        {
                            prevLength += (selfBounds.Top - otherBounds.Top);
                        }
                        else if (otherDirection == OrthogonalDirection.Left && currentPoint.X > endPoint.X)
                        {
                            prevLength += (selfBounds.Top - otherBounds.Top);
                        }
                        prevLength += currentPoint.Y - selfBounds.Top;
                    }
                    else if (otherEndDirection.HasValue && otherEndDirection.Value != OrthogonalDirection.Left && otherDirection == OrthogonalDirection.Right && currentPoint.X < endPoint.X)
                    {
                        prevLength += Math.Abs(currentPoint.Y - otherBounds.Bottom);
                    }
                    else if (otherEndDirection.HasValue && otherEndDirection.Value != OrthogonalDirection.Right && otherDirection == OrthogonalDirection.Left && endPoint.X < currentPoint.X)
                    {
                        prevLength += Math.Abs(currentPoint.Y - otherBounds.Bottom);
                    }
                    else
                    {
                        prevLength += currentPoint.Y - selfBounds.Top;
                    }
                    // Angle 270 carries the positive length upward, the opposite of the 90 used
                    // for Bottom.
                    AddLineSegment(prevLength, 270, ref linePoints);
                    break;
                case OrthogonalDirection.Bottom:
                    // Bottom: mirrors Top, using self's padded bottom edge and other's bottom
                    // edge.
                    if (selfBounds.Bottom + threshold.Bottom < otherBounds.Bottom + connectionThreshold.Bottom && selfBounds.Bottom + threshold.Bottom > otherBounds.Top - connectionThreshold.Top)
                    {
                        if (otherDirection == OrthogonalDirection.Right && currentPoint.X < endPoint.X)
                        {
                            prevLength += (otherBounds.Bottom - selfBounds.Bottom);
                        }
                        else if (otherDirection == OrthogonalDirection.Left && currentPoint.X > endPoint.X)
                        {
                            prevLength += (otherBounds.Bottom - selfBounds.Bottom);
                        }
                        prevLength += selfBounds.Bottom - currentPoint.Y;
                    }
                    else if (otherEndDirection.HasValue && otherEndDirection.Value != OrthogonalDirection.Left && otherDirection == OrthogonalDirection.Right && currentPoint.X < endPoint.X)
                    {
                        prevLength += Math.Abs(currentPoint.Y - otherBounds.Bottom);
                    }
                    else if (otherEndDirection.HasValue && otherEndDirection.Value != OrthogonalDirection.Right && otherDirection == OrthogonalDirection.Left && endPoint.X < currentPoint.X)
                    {
                        prevLength += Math.Abs(currentPoint.Y - otherBounds.Bottom);
                    }
                    else
                    {
                        prevLength += selfBounds.Bottom - currentPoint.Y;
                    }
                    AddLineSegment(prevLength, 90, ref linePoints);
                    break;
            }
            // Continues from RunPoint with a three-leg path whose first leg is on the other axis,
            // with 10 padding on that axis for both shapes. Because OrthoConnection3Segment throws
            // on a same-axis target, a Top or Bottom leg here needs otherDirection Left or Right,
            // and the reverse.
            if (direction == OrthogonalDirection.Top || direction == OrthogonalDirection.Bottom)
            {
                OrthoConnection3Segment(RunPoint, endPoint, ref selfRect, ref otherRect, new Thickness(0, 10, 0, 10), new Thickness(0, 10, 0, 10), Orientation.Horizontal, direction, otherDirection, ref linePoints);
            }
            else if (direction == OrthogonalDirection.Left || direction == OrthogonalDirection.Right)
            {
                OrthoConnection3Segment(RunPoint, endPoint, ref selfRect, ref otherRect, new Thickness(10, 0, 10, 0), new Thickness(10, 0, 10, 0), Orientation.Vertical, direction, otherDirection, ref linePoints);
            }
        }

        /// <summary>
        /// Adds one leg in direction, then passes the rest to OrthoConnection4Segment with a
        /// perpendicular direction, which makes five legs in all. prevLength is the default leg
        /// length.
        /// </summary>
        private void OrthoConnection5Segment(PointF currentPoint, PointF endPoint, ref RectCorners selfRect, ref RectCorners otherRect, Thickness threshold, Thickness connectionThreshold, OrthogonalDirection direction, OrthogonalDirection otherDirection, ref List<PointF> linePoints, double prevLength)
        {
            double prev = prevLength;
            // Padded edges of both shapes. RectCorners.Left, Right, Top and Bottom are edge
            // midpoints, so their X or Y is that edge's coordinate.
            double l = selfRect.Left.X - threshold.Left;
            double r = selfRect.Right.X + threshold.Right;
            double t = selfRect.Top.Y - threshold.Top;
            double b = selfRect.Bottom.Y + threshold.Bottom;
            double ol = otherRect.Left.X - connectionThreshold.Left;
            double or = otherRect.Right.X + connectionThreshold.Right;
            double ot = otherRect.Top.Y - connectionThreshold.Top;
            double ob = otherRect.Bottom.Y + connectionThreshold.Bottom;
            switch (direction)
            {
                case OrthogonalDirection.Left:
                    // Left: the shapes' padded vertical spans overlap when self's top or bottom
                    // falls inside other's.
                    if ((t > ot && t < ob) || (b < ob && b > ot))
                    {
                        // When self's padded left edge is also inside other's horizontal span and
                        // the margin is at least 20, the leg is lengthened to pass other's left
                        // edge by prev. With currentPoint.X 200, otherLeft 150 and prev 20, the
                        // leg becomes 70.
                        if (l > ol && l <= or && 20 <= prevLength)
                        {
                            prev = currentPoint.X - otherRect.Left.X + prev;
                        }
                    }
                    // Without overlap, the leg keeps the plain prevLength.
                    AddLineSegment(prev, 180, ref linePoints);
                    break;
                case OrthogonalDirection.Top:
                    // Top: horizontal overlap of the padded spans, then self's padded top inside
                    // other's vertical span.
                    if ((l > ol && l < or) || (r < or && r > ol))
                    {
                        if (t > ot && t <= ob && 20 <= prevLength)
                        {
                            prev = currentPoint.Y - otherRect.Top.Y + prev;
                        }
                    }
                    AddLineSegment(prev, 270, ref linePoints);
                    break;
                case OrthogonalDirection.Right:
                    if ((t > ot && t < ob) || (b < ob && b > ot))
                    {
                        if (r < or && r >= ol && 20 <= prevLength)
                        {
                            prev = otherRect.Right.X - currentPoint.X + prev;
                        }
                    }
                    AddLineSegment(prev, 0, ref linePoints);
                    break;
                case OrthogonalDirection.Bottom:
                    if ((l > ol && l < or) || (r < or && r > ol))
                    {
                        if (b < ob && b >= ot && 20 <= prevLength)
                        {
                            prev = otherRect.Bottom.Y - currentPoint.Y + prev;
                        }
                    }
                    AddLineSegment(prev, 90, ref linePoints);
                    break;
            }
            // The next leg is perpendicular and heads toward endPoint on that axis, chosen by
            // comparing this method's start with endPoint. Passing direction as otherEndDirection
            // sends OrthoConnection4Segment into its gap-halving branch with a margin of 20.
            if (direction == OrthogonalDirection.Top || direction == OrthogonalDirection.Bottom)
            {
                OrthoConnection4Segment(RunPoint, endPoint, ref selfRect, ref otherRect, threshold, connectionThreshold, currentPoint.X > endPoint.X ? OrthogonalDirection.Left : OrthogonalDirection.Right, otherDirection, ref linePoints, direction, 20);
            }
            else
            {
                OrthoConnection4Segment(RunPoint, endPoint, ref selfRect, ref otherRect, threshold, connectionThreshold, currentPoint.Y > endPoint.Y ? OrthogonalDirection.Top : OrthogonalDirection.Bottom, otherDirection, ref linePoints, direction, 20);
            }
        }


        #endregion

        #region Private Methods


        /// <summary>
        /// Exchanges the two referenced variables through a temporary.
        /// </summary>
        private void Swap<T>(ref T first, ref T second)
        {
            T temp = first;
            first = second;
            second = temp;
        }

        /// <summary>
        /// To find the Direction where the point on the line is placed.
        /// </summary>
        public OrthogonalDirection GetDirection(PointF diagonal, RectangleF rect)
        {
            PointF topLeft = new PointF();
            PointF topRight = new PointF();
            PointF bottomRight = new PointF();
            PointF bottomLeft = new PointF();
            PointF center = new PointF();

            // The corners come from RectCorners, and every angle is measured from its center.
            RectCorners outerCorners = new RectCorners(rect);
            topLeft = outerCorners.TopLeft;
            topRight = outerCorners.TopRight;
            bottomRight = outerCorners.BottomRight;
            bottomLeft = outerCorners.BottomLeft;
            center = outerCorners.Center;

            //Find the angles 
            double diagonalAngle = FindAngle(center, diagonal);
            // For a rect at (0,0) sized 100 by 50, the corner angles come out at about 26.57
            // (bottom right), 153.43 (bottom left), 206.57 (top left) and 333.43 (top right).
            double bottomRightAngle = FindAngle(center, bottomRight);
            double bottomLeftAngle = FindAngle(center, bottomLeft);
            double topLeftAngle = FindAngle(center, topLeft);
            double topRightAngle = FindAngle(center, topRight);

            OrthogonalDirection direction;
            // Top is strictly between the top-left and top-right angles, Bottom runs from bottom
            // right up to bottom left, and Left is between bottom left and top left inclusive.
            // Right takes the rest, wrapping past 360 to 0. In the example rect, the point (50,0)
            // gives 270, so Top.
            if (diagonalAngle > topLeftAngle && diagonalAngle < topRightAngle)
                direction = OrthogonalDirection.Top;
            else if (diagonalAngle >= bottomRightAngle && diagonalAngle < bottomLeftAngle)
                direction = OrthogonalDirection.Bottom;
            else if (diagonalAngle >= bottomLeftAngle && diagonalAngle <= topLeftAngle)
                direction = OrthogonalDirection.Left;
            else if (diagonalAngle >= topRightAngle || diagonalAngle < bottomRightAngle)
                direction = OrthogonalDirection.Right;
            else
            {
                // Any angle outside the four ranges defaults to Right. With a zero-size rect, all
                // corner angles are 0, so only an angle of exactly 0 gives Left and everything
                // else gives Right.
                direction = OrthogonalDirection.Right;
            }
            return direction;
        }

        /// <summary>
        /// To find the angle of the mentioned point.
        /// </summary>
        public double FindAngle(PointF center, PointF diagonal)
        {
            // Coincident points return 0, which also keeps diagonalLength from being zero.
            if (center.Equals(diagonal))
            {
                return 0;
            }
            // vector shares diagonal's X and center's Y, so it is the right-angle corner of a
            // triangle. lengthTo90Degree is the horizontal side and lengthTo90Accuracy the
            // vertical side.
            PointF vector = new PointF(diagonal.X, center.Y);
            double lengthTo90Degree = FindLength(center, vector);
            double lengthTo90Accuracy = FindLength(vector, diagonal);
            double diagonalLength = FindLength(diagonal, center);
            // The arcsine of vertical over hypotenuse gives the unsigned angle from horizontal,
            // from 0 to 90 degrees.
            double valueInRadians = Math.Asin(lengthTo90Accuracy / diagonalLength);
            // Guards a NaN result, such as 0/0 when both rounded lengths are 0 for points that
            // differ by less than the rounding step.
            if (double.IsNaN(valueInRadians)) valueInRadians = 0;
            valueInRadians = valueInRadians * 180 / Math.PI; //Convert Radian to degree 
            // Places the angle in its quadrant, with larger Y meaning below: right and below gives
            // a, right and above 360 - a, left and below 180 - a, left and above 180 + a. A point
            // straight right gives 360, below 90, left 180 and above 270.
            if (center.X < diagonal.X)
            {
                if (!(center.Y < diagonal.Y))
                    valueInRadians = 360 - valueInRadians;
            }
            else
            {
                if (center.Y < diagonal.Y)
                    valueInRadians = 180 - valueInRadians;
                else
                {
                    valueInRadians += 180;
                }
            }
            return valueInRadians;
        }

        /// <summary>
        /// To Measure the length between the corresponding points in the given Coordinates.
        /// </summary>
        private double FindLength(PointF firstPoint, PointF secondPoint)
        {
            // Euclidean distance, rounded to 4 decimal places.
            return (Math.Round(Math.Sqrt((Math.Pow((firstPoint.X - secondPoint.X), 2))
                                         + (Math.Pow((firstPoint.Y - secondPoint.Y), 2))), 4));
        }


        #endregion

        #region Internal Methods

        /// <summary>
        /// Adds nothing to the base class Close.
        /// </summary>
        internal override void Close()
        {
            base.Close();
        }
        #endregion
    }

    /// <summary>
    /// Fixed reference points of a rectangle: four corners, four edge midpoints and the center,
    /// plus the bounds they came from. All are computed once in the constructor and only read
    /// afterward.
    /// </summary>
    internal class RectCorners
    {
        #region Fields

        private PointF _topLeft;
        private PointF _top;
        private PointF _topRight;
        private PointF _left;
        private PointF _right;
        private PointF _bottomLeft;
        private PointF _bottom;
        private PointF _bottomRight;
        private PointF _center;
        private RectangleF _outerBounds;

        #endregion

        #region Consructor

        internal RectCorners(RectangleF rectBounds)
        {
            // Every point is derived from X, Y, Width and Height. Top is at rect.Y, and the Bottom
            // points are at Y + Height.
            _outerBounds = rectBounds;

            _topLeft = new PointF(rectBounds.X, rectBounds.Y);
            _top = new PointF(rectBounds.X + rectBounds.Width / 2, rectBounds.Y);
            _topRight = new PointF(rectBounds.X + rectBounds.Width, rectBounds.Y);
            _left = new PointF(rectBounds.X, rectBounds.Y + rectBounds.Height / 2);
            _right = new PointF(rectBounds.X + rectBounds.Width, rectBounds.Y + rectBounds.Height / 2);
            _bottomLeft = new PointF(rectBounds.X, rectBounds.Y + rectBounds.Height);
            _bottom = new PointF(rectBounds.X + rectBounds.Width / 2, rectBounds.Y + rectBounds.Height);
            _bottomRight = new PointF(rectBounds.X + rectBounds.Width, rectBounds.Y + rectBounds.Height);
            _center = new PointF(rectBounds.X + rectBounds.Width / 2, rectBounds.Y + rectBounds.Height / 2);
        }

        #endregion

        #region Properties

        internal PointF TopLeft
        {
            get { return _topLeft; }
        }

        internal PointF Top
        {
            get { return _top; }
        }

        internal PointF TopRight
        {
            get { return _topRight; }
        }

        internal PointF Left
        {
            get { return _left; }
        }

        internal PointF Right
        {
            get { return _right; }
        }

        internal PointF BottomLeft
        {
            get { return _bottomLeft; }
        }

        internal PointF Bottom
        {
            get { return _bottom; }
        }

        internal PointF BottomRight
        {
            get { return _bottomRight; }
        }

        internal PointF Center
        {
            get { return _center; }
        }

        internal RectangleF OuterBounds
        {
            get { return _outerBounds; }
        }

        #endregion
    }

    /// <summary>
    /// Padding per side, used around the start shape (threshold) and the target shape
    /// (connectionThreshold) when edges are compared.
    /// </summary>
    internal class Thickness
    {
        #region Fields

        private double _top;
        private double _left;
        private double _right;
        private double _bottom;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets all four sides to the same value.
        /// </summary>
        internal Thickness(double val)
        {
            _top = val;
            _left = val;
            _right = val;
            _bottom = val;
        }

        /// <summary>
        /// Arguments come in the order left, top, right, bottom, so Thickness(0, 5, 0, 5) pads only
        /// top and bottom.
        /// </summary>
        internal Thickness(double left, double top, double right, double bottom)
        {
            _top = top;
            _left = left;
            _right = right;
            _bottom = bottom;
        }

        #endregion

        #region Properties

        internal double Left
        {
            get { return _left; }
        }
        internal double Top
        {
            get { return _top; }
        }
        internal double Right
        {
            get { return _right; }
        }
        internal double Bottom
        {
            get { return _bottom; }
        }

        #endregion
    }

}

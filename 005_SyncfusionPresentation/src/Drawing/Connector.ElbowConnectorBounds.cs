/*
 * Fits a routed connector to one of the preset elbow or curved connector shapes by working out its
 * frame, rotation, flips and adjust values from the route's points. When both ends are attached,
 * the point count picks the preset and the first and last points give the width and height. The
 * int-cut points are then tested against a fixed list of layouts for that preset. A matched layout
 * sets a corner, going through Transform and Swap for quarter-turned boxes, and writes adjust
 * values into the shape guide. Everything then reaches SetAnchor in EMU, while an unmatched layout
 * hands the caller's bounds to UpdateConnectorBounds.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Drawing;

namespace Syncfusion.Presentation.Drawing
{
    internal partial class Connector
    {
        /// <summary>
        /// Picks the connector preset from the route's point count and, only when both ends are
        /// attached, matches the frame, rotation, flips and adjust values to the route. Any layout
        /// not listed falls through to UpdateConnectorBounds with the caller's left, up, width and
        /// height.
        /// </summary>
        internal void UpdateElbowConnectorBounds(Connector shape, float left, float up, float width, float height, List<PointF> resultPointList)
        {
            // left1 and top1 collect the new corner, and width1 and height1 the new size, all in
            // points until the final conversion. Each matched layout writes them, and
            // quarter-turned layouts pass them through Transform and Swap first. By the last block
            // they therefore describe the frame as it is stored, not the route as drawn.
            float left1 = 0, top1 = 0;
            float width1 = 0, height1 = 0;
            // Both flags start false and each layout sets only the ones it needs, so a layout that
            // names neither flag stores an unflipped frame.
            var flipHorizontal = false;
            var flipVertical = false;
            // Layouts that only move or flip the box never touch this and leave it at -1. One
            // example is the three-point route going right then down.
            var rotation = -1; 

            #region shapeTeyps
            // With either end free, none of the code inside runs. The preset, the shape guide and
            // the frame all stay as they were, and UpdateConnectorBounds is not called either.
            // left1 and top1 also stay zero, which skips the last block.
            if (shape.BeginConnected && shape.EndConnected)
            {
                // Only the count picks the preset; where the points lie is tested afterwards, once
                // the preset is fixed. A route that fails the chosen preset's tests falls back to
                // the default bounds but keeps the preset set here.
                var pointCount = resultPointList.Count;
                #region Checkingshapetype
                // The default branch sits between case 3 and case 5 but still only catches counts
                // other than 3, 5 and 6. Case labels are matched by value, not by their place in
                // the switch.
                switch (pointCount)
                {
                    case 3:
                        // Any Type other than ConnectorType.Elbow gets the curved preset in every
                        // case of this switch. Each curved preset then goes through exactly the
                        // same layout tests and bounds as its bent partner.
                        if (shape.Type == ConnectorType.Elbow)
                        {
                            // The preset's number is one less than the point count, which is the
                            // number of segments. Three points give BentConnector2, five give
                            // BentConnector4 and six give BentConnector5.
                            shape.AutoShapeType = AutoShapeType.BentConnector2;
                        }
                        else
                        {
                            shape.AutoShapeType = AutoShapeType.CurvedConnector2;
                        }
                        break;
                    // A count of 4 lands here, and so does any other count. The ElbowConnector
                    // branch below reads indexes 0 to 3, so it assumes at least four points.
                    default:
                        if (shape.Type == ConnectorType.Elbow)
                        {
                            shape.AutoShapeType = AutoShapeType.ElbowConnector;
                        }
                        else
                        {
                            shape.AutoShapeType = AutoShapeType.CurvedConnector;
                        }
                        break;
                    case 5:
                        if (shape.Type == ConnectorType.Elbow)
                        {
                            shape.AutoShapeType = AutoShapeType.BentConnector4;
                        }
                        else
                        {
                            shape.AutoShapeType = AutoShapeType.CurvedConnector4;
                        }
                        break;
                    case 6:
                        if (shape.Type == ConnectorType.Elbow)
                        {
                            shape.AutoShapeType = AutoShapeType.BentConnector5;
                        }
                        else
                        {
                            shape.AutoShapeType = AutoShapeType.CurvedConnector5;
                        }
                        break;
                }
                #endregion
                #region CalculateWidthandHeight
                // The width and height span only the first and last points, so they are the
                // unrotated size of the box from end to end. For example, with points (10,20) and
                // (60,5) the width is 50 and the height is 15.
                if (resultPointList[0].X > resultPointList[resultPointList.Count - 1].X)
                {
                    // Only the two ends are measured, so middle points never widen the box, and a
                    // leg running past an end shows up only as an adjust value. Every adjust value
                    // below divides by a side whose two end coordinates the layout has already
                    // required to differ after int cutting. Since cutting never reverses an order,
                    // that side is never zero.
                    width1 = resultPointList[0].X - resultPointList[resultPointList.Count - 1].X;
                }
                else
                {
                    width1 = resultPointList[resultPointList.Count - 1].X - resultPointList[0].X;
                }
                // The layout tests cut coordinates to int, but these sizes use the raw floats, so
                // a side can pass a strict int test and still be under one unit. For example, X
                // values 10.9 and 11.0 cut to 10 and 11 yet give a width of about 0.1, which makes
                // any adjust value divided by it very large.
                if (resultPointList[0].Y > resultPointList[resultPointList.Count - 1].Y)
                {
                    height1 = resultPointList[0].Y - resultPointList[resultPointList.Count - 1].Y;
                }
                else
                {
                    height1 = resultPointList[resultPointList.Count - 1].Y - resultPointList[0].Y;
                }
                #endregion

                // Each preset branch reads fixed indexes, so it relies on the switch above having
                // matched the point count: three points here, five for BentConnector4 and six for
                // BentConnector5.
                if (shape.AutoShapeType == AutoShapeType.BentConnector2 || shape.AutoShapeType == AutoShapeType.CurvedConnector2)
                {
                    // Coordinates are cut to int before they are compared. Points less than one
                    // unit apart then count as aligned, so a nearly straight segment still matches
                    // a layout.
                    if ((int)resultPointList[0].X > (int)resultPointList[2].X)//--
                    {
                        // This layout goes down from point 0 and then left to point 2. The box is
                        // built rotated 90 degrees, so its width and height are swapped after the
                        // anchor is worked out.
                        if (((int)resultPointList[0].X == (int)resultPointList[1].X) && ((int)resultPointList[1].X > (int)resultPointList[2].X) && ((int)resultPointList[1].Y == (int)resultPointList[2].Y) && ((int)resultPointList[0].Y < (int)resultPointList[1].Y) && ((int)resultPointList[0].Y < (int)resultPointList[2].Y))
                        {
                            // For the route (100,20), (100,80), (60,80) the width is 40 and the
                            // height 60. left1 becomes 60 + 20 = 80, and the point handed to
                            // Transform is (80,50) with a radius of 30. That point is the centre
                            // of the box from (60,20) to (100,80).
                            left1 = (resultPointList[2].X + width1 / 2);
                            // Rotation in this format turns the box about its own centre. The
                            // unrotated top-left is therefore found from the centre of the route's
                            // box, with the swapped width and height laid out around that centre.
                            var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                            left1 = centralPoint.X;
                            // width1 is still the route width here and becomes the frame's height
                            // after the Swap. So top1 lies half the final height above the
                            // returned Y, which is 20 above it for the route traced above.
                            top1 = centralPoint.Y - width1 / 2;
                            // Rotation is in 60000ths of a degree, so 90 * 60000 is 5400000, a
                            // quarter turn.
                            rotation = 90 * 60000;
                            Swap(ref width1, ref height1);
                        }
                        else if (((int)resultPointList[0].X == (int)resultPointList[1].X) && ((int)resultPointList[1].X > (int)resultPointList[2].X) && ((int)resultPointList[1].Y == (int)resultPointList[2].Y) && ((int)resultPointList[0].Y > (int)resultPointList[1].Y) && ((int)resultPointList[0].Y > (int)resultPointList[2].Y))
                        {
                            // Point 0 is the larger-Y right end here. For (100,80), (100,20),
                            // (60,20) the width is 40 and the height 60, so left1 starts at 120,
                            // half the width past point 0. The point handed to Transform is
                            // (120,50), and the corner then lies the full width of 40 left of the
                            // returned X.
                            left1 = (resultPointList[0].X + width1 / 2);
                            var centralPoint = Transform(new PointF(left1, resultPointList[1].Y + height1 / 2), height1 / 2, 180.0);
                            left1 = centralPoint.X - width1;
                            top1 = centralPoint.Y - width1 / 2;
                            rotation = 270 * 60000;
                            flipHorizontal = true;
                            Swap(ref width1, ref height1);
                        }
                        else if (((int)resultPointList[0].X > (int)resultPointList[1].X) && ((int)resultPointList[1].X == (int)resultPointList[2].X) && ((int)resultPointList[0].Y == (int)resultPointList[1].Y) && ((int)resultPointList[0].Y < (int)resultPointList[2].Y) && ((int)resultPointList[1].Y < (int)resultPointList[2].Y))
                        {
                            // The route's left edge is the last point's X, which is point 0's X
                            // minus the width. With point 0 at X 100 and a width of 40, the left
                            // edge is 60.
                            left1 = resultPointList[0].X - width1;
                            top1 = resultPointList[0].Y;
                            // A half turn keeps the box's sides along the axes, so this layout
                            // needs neither Transform nor Swap and takes its corner straight from
                            // the route.
                            flipHorizontal = true;
                            rotation = 180 * 60000;
                        }
                        else if (((int)resultPointList[0].X > (int)resultPointList[1].X) && ((int)resultPointList[1].X == (int)resultPointList[2].X) && ((int)resultPointList[0].Y == (int)resultPointList[1].Y) && ((int)resultPointList[0].Y > (int)resultPointList[2].Y) && ((int)resultPointList[1].Y > (int)resultPointList[2].Y))
                        {
                            // Here the route runs left from point 0 and then up, so point 2 has
                            // both the smallest X and the smallest Y. For (100,80), (60,80),
                            // (60,20) the corner is (60,20) with a width of 40 and a height of 60,
                            // turned half a turn with no flip.
                            left1 = resultPointList[2].X;
                            top1 = resultPointList[2].Y;
                            rotation = 180 * 60000;
                        }
                        else
                        {
                            // A three-point route whose first segment is neither plainly
                            // horizontal nor plainly vertical matches none of the four layouts and
                            // keeps the default bounds.
                            UpdateConnectorBounds(shape, left, up, width, height);
                        }

                    }
                    else if ((int)resultPointList[0].X < (int)resultPointList[2].X)//++
                    {

                        // For (10,20), (60,20), (60,80) every test holds: 10 < 60, 60 = 60, 20 =
                        // 20, 20 < 80 and 20 < 80. The corner is point 0 at (10,20), the size is
                        // 50 by 60, and no rotation or flip is set.
                        if (((int)resultPointList[0].X < (int)resultPointList[1].X) && ((int)resultPointList[1].X == (int)resultPointList[2].X) && ((int)resultPointList[0].Y == (int)resultPointList[1].Y) && ((int)resultPointList[0].Y < (int)resultPointList[2].Y) && ((int)resultPointList[1].Y < (int)resultPointList[2].Y))
                        {
                            //normal
                            left1 = resultPointList[0].X;
                            // In every layout of this method that sets no quarter turn, the corner
                            // ends up as the smallest X and the smallest Y of the two ends, taken
                            // from whichever end holds each. Those layouts differ only in
                            // rotation, flips and adjust values. Their tests use int-cut values,
                            // but the corner and sizes keep the full float precision.
                            top1 = resultPointList[0].Y;
                        }
                        else if (((int)resultPointList[0].X < (int)resultPointList[1].X) && ((int)resultPointList[1].X == (int)resultPointList[2].X) && ((int)resultPointList[0].Y == (int)resultPointList[1].Y) && ((int)resultPointList[0].Y > (int)resultPointList[2].Y) && ((int)resultPointList[1].Y > (int)resultPointList[2].Y))
                        {
                            // For (10,80), (60,80), (60,20) the route goes right then up. left1
                            // becomes 60 - 50 = 10 and top1 is 20, the same corner and size as the
                            // plain case, with only flipHorizontal set to tell them apart.
                            flipHorizontal = true;
                            left1 = resultPointList[2].X - width1;
                            top1 = resultPointList[2].Y;

                        }
                        else if (((int)resultPointList[0].X == (int)resultPointList[1].X) && ((int)resultPointList[1].X < (int)resultPointList[2].X) && ((int)resultPointList[1].Y == (int)resultPointList[2].Y) && ((int)resultPointList[0].Y < (int)resultPointList[1].Y) && ((int)resultPointList[0].Y < (int)resultPointList[2].Y))
                        {
                            // Point 0 is the top-left end here, so adding half the width and half
                            // the height to it gives the box centre. For (10,20), (10,80), (60,80)
                            // that is (35,50), handed to Transform with a radius of 30.
                            left1 = (resultPointList[0].X + width1 / 2);
                            var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                            left1 = centralPoint.X;
                            top1 = centralPoint.Y - width1 / 2;
                            rotation = 270 * 60000;
                            flipVertical = true;
                            Swap(ref width1, ref height1);
                        }
                        //+-
                        else if (((int)resultPointList[0].X == (int)resultPointList[1].X) && ((int)resultPointList[1].X < (int)resultPointList[2].X) && ((int)resultPointList[1].Y == (int)resultPointList[2].Y) && ((int)resultPointList[0].Y > (int)resultPointList[1].Y) && ((int)resultPointList[0].Y > (int)resultPointList[2].Y))
                        {
                            // The route goes up from point 0 and then right, so point 1 holds the
                            // box's smallest X and smallest Y. Adding half the width and half the
                            // height to it again gives the centre; for (10,80), (10,20), (60,20)
                            // that is (35,50).
                            left1 = resultPointList[1].X + width1 / 2;
                            var centralPoint = Transform(new PointF(left1, resultPointList[1].Y + height1 / 2), height1 / 2, 180.0);
                            left1 = centralPoint.X;
                            top1 = centralPoint.Y - width1 / 2;
                            // The rotation and flags below read neither width1 nor height1, so
                            // placing them after the Swap does not change them. Only left1 and
                            // top1 above must be worked out before it.
                            Swap(ref width1, ref height1);
                            flipVertical = true;
                            flipHorizontal = true;
                            rotation = 90 * 60000;
                        }
                        else
                        {
                            // Reached, for example, by a route whose first leg is diagonal at
                            // whole-unit precision, or whose ends share an int-cut Y so that the
                            // route has no height.
                            UpdateConnectorBounds(shape, left, up, width, height);
                        }
                    }
                    else
                    {
                        // When the ends share the same int X there is no width to orient by, so
                        // the default bounds are used.
                        UpdateConnectorBounds(shape, left, up, width, height);
                    }
                }
                else if (shape.AutoShapeType == AutoShapeType.ElbowConnector || shape.AutoShapeType == AutoShapeType.CurvedConnector)
                {
                    // This is a route of horizontal, then vertical, then horizontal segments. The
                    // "up DOwn" branch below handles the vertical, horizontal, vertical mirror of
                    // it.
                    if ((int)resultPointList[1].X == (int)resultPointList[2].X && (int)resultPointList[0].Y == (int)resultPointList[1].Y && (int)resultPointList[2].Y == (int)resultPointList[3].Y)
                    {
                        // Both horizontal legs run left, so point 0 is the right end, point 3 the
                        // left end, and the middle leg lies between them. Point 1's Y against
                        // point 2's Y then says whether that leg goes down or up.
                        if ((int)resultPointList[0].X > (int)resultPointList[1].X && (int)resultPointList[2].X > (int)resultPointList[3].X)
                        {
                            if ((int)resultPointList[1].Y < (int)resultPointList[2].Y)
                            {
                                // For (130,20), (90,20), (90,70), (10,70) the width is 120 and the
                                // height 50, so left1 is 130 - 120 = 10 and the corner is (10,20).
                                // None of the same-direction layouts in this group writes an
                                // adjust value.
                                left1 = resultPointList[0].X - width1;
                                top1 = resultPointList[0].Y;
                                rotation = 180 * 60000;
                                flipHorizontal = true;
                            }
                            else if ((int)resultPointList[1].Y > (int)resultPointList[2].Y)
                            {
                                // The middle leg goes up here, so point 3 is both the left end and
                                // the end with the smaller Y, and it is the corner as it stands.
                                left1 = resultPointList[3].X;
                                top1 = resultPointList[3].Y;
                                rotation = 180 * 60000;
                            }
                            else
                            {
                                // When both bends share an int-cut Y, the middle leg has no
                                // height, so the route matches no layout here.
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                        else if ((int)resultPointList[0].X < (int)resultPointList[1].X && (int)resultPointList[2].X < (int)resultPointList[3].X)
                        {
                            // Both horizontal legs run right, the mirror of the group above, so
                            // point 0 is now the left end and point 3 the right one.
                            if ((int)resultPointList[1].Y > (int)resultPointList[2].Y)
                            {
                                left1 = resultPointList[3].X - width1;
                                top1 = resultPointList[3].Y;
                                flipHorizontal = true;
                            }
                            else if ((int)resultPointList[1].Y < (int)resultPointList[2].Y)
                            {
                                // For (10,20), (40,20), (40,70), (130,70) the corner is (10,20),
                                // the size 120 by 50, and nothing is rotated or flipped.
                                left1 = resultPointList[0].X;
                                top1 = resultPointList[0].Y;
                            }
                            else
                            {
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                        else if ((int)resultPointList[0].X < (int)resultPointList[1].X && (int)resultPointList[2].X > (int)resultPointList[3].X)
                        {
                            // The first leg runs right and the last one left, so the middle leg
                            // lies to the right of both ends. The adj1 written in this group is
                            // point 0's distance to that leg over the width. It is therefore at
                            // least 100000 when point 0 is the left end and at most 0 when point 0
                            // is the right end.
                            if ((int)resultPointList[1].Y < (int)resultPointList[2].Y)
                            {
                                if ((int)resultPointList[0].X > (int)resultPointList[3].X)
                                {
                                    // For (100,20), (140,20), (140,70), (10,70) the width is 90
                                    // and the height 50, so the corner is (10, 70 - 50) = (10,20).
                                    // adj1 is 100000 * (100 - 140) / 90, about -44444.4, which the
                                    // cast cuts toward zero to -44444.
                                    left1 = resultPointList[3].X;
                                    top1 = resultPointList[3].Y - height1;
                                    // The adjust value is the middle segment's distance along the
                                    // width, scaled so 100000 is the full width. For example, a 30
                                    // offset in a width of 120 gives 25000. It may go past 100000
                                    // or below 0 when the middle segment lies outside the ends.
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[1].X) / width1)));
                                    flipVertical = true;
                                }
                                else if ((int)resultPointList[0].X < (int)resultPointList[3].X)
                                {
                                    left1 = resultPointList[0].X;
                                    top1 = resultPointList[0].Y;
                                    // For (10,20), (140,20), (140,70), (130,70) the width is 120,
                                    // so adj1 is 100000 * 130 / 120, about 108333.3, stored as
                                    // 108333.
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[0].X) / width1)));
                                }
                                else
                                {
                                    UpdateConnectorBounds(shape, left, up, width, height);
                                }
                            }
                            else if ((int)resultPointList[1].Y > (int)resultPointList[2].Y)
                            {
                                // The middle leg goes up here. The corner is still the smallest X
                                // and Y of the ends: point 3 itself when point 3 is the left end,
                                // or point 0's X with point 3's Y when point 0 is the left end.
                                if ((int)resultPointList[0].X > (int)resultPointList[3].X)
                                {
                                    left1 = resultPointList[3].X;
                                    top1 = resultPointList[3].Y;
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[1].X) / width1)));
                                    flipHorizontal = true;
                                    flipVertical = true;
                                }
                                else if ((int)resultPointList[0].X < (int)resultPointList[3].X)
                                {
                                    left1 = resultPointList[0].X;
                                    top1 = resultPointList[0].Y - height1;
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[0].X) / width1)));
                                    flipHorizontal = true;
                                }
                                else
                                {
                                    UpdateConnectorBounds(shape, left, up, width, height);
                                }
                            }
                            else
                            {
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                        else if ((int)resultPointList[0].X > (int)resultPointList[1].X && (int)resultPointList[2].X < (int)resultPointList[3].X)
                        {
                            // The first leg runs left and the last one right, so the middle leg
                            // lies to the left of both ends. Every layout here adds a half turn,
                            // and adj1 is again measured from point 0 to the middle leg over the
                            // width.
                            if ((int)resultPointList[1].Y < (int)resultPointList[2].Y)
                            {
                                if ((int)resultPointList[0].X > (int)resultPointList[3].X)
                                {
                                    left1 = resultPointList[3].X;
                                    top1 = resultPointList[3].Y - height1;
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[1].X) / width1)));
                                    rotation = 180 * 60000;
                                    flipHorizontal = true;
                                }
                                else if ((int)resultPointList[0].X < (int)resultPointList[3].X)
                                {
                                    left1 = resultPointList[0].X;
                                    top1 = resultPointList[0].Y;
                                    // With point 0 as the left end, point 1 lies left of it, so
                                    // this adj1 is at most 0. When point 0 is the right end, as in
                                    // the layout above, the value is at least 100000.
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[0].X) / width1)));
                                    rotation = 180 * 60000;
                                    flipVertical = true;
                                    flipHorizontal = true;
                                }
                                else
                                {
                                    UpdateConnectorBounds(shape, left, up, width, height);
                                }
                            }
                            else if ((int)resultPointList[1].Y > (int)resultPointList[2].Y)
                            {
                                if ((int)resultPointList[0].X > (int)resultPointList[3].X)
                                {
                                    left1 = resultPointList[3].X;
                                    top1 = resultPointList[3].Y;
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[1].X) / width1)));
                                    rotation = 180 * 60000;
                                }
                                else if ((int)resultPointList[0].X < (int)resultPointList[3].X)
                                {
                                    left1 = resultPointList[0].X;
                                    top1 = resultPointList[0].Y - height1;
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[0].X) / width1)));
                                    rotation = 180 * 60000;
                                    flipVertical = true;
                                }
                                else
                                {
                                    UpdateConnectorBounds(shape, left, up, width, height);
                                }
                            }
                            else
                            {
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                    }
                    //up DOwn
                    else if ((int)resultPointList[0].X == (int)resultPointList[1].X && (int)resultPointList[2].X == (int)resultPointList[3].X && (int)resultPointList[1].Y == (int)resultPointList[2].Y)
                    {
                        // Both vertical legs run up, so point 0 has the largest Y and point 3 the
                        // smallest. Point 1's X against point 2's X says whether the middle leg
                        // runs right or left. Like the same-direction group above, these layouts
                        // write no adjust value.
                        if ((int)resultPointList[0].Y > (int)resultPointList[1].Y && (int)resultPointList[2].Y > (int)resultPointList[3].Y)
                        {
                            if ((int)resultPointList[1].X < (int)resultPointList[2].X)
                            {
                                // For (10,90), (10,50), (60,50), (60,10) the width is 50 and the
                                // height 80. left1 starts at 35, and the point handed to Transform
                                // is (35,50), the box centre, with a radius of 25.
                                left1 = (resultPointList[0].X + width1 / 2);
                                // Here the point is turned 270 degrees about width1 / 2, not
                                // height1 / 2 as in the three-point case. Changing the angle or
                                // the radius moves the anchor for every matching route.
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y - height1 / 2), width1 / 2, 270.0);
                                // height1 is still the route height here and becomes the frame's
                                // width after the Swap. So the corner lies half the final width
                                // left of the returned X, level with its Y.
                                left1 = centralPoint.X - height1 / 2;
                                top1 = centralPoint.Y;
                                Swap(ref width1, ref height1);
                                rotation = 90 * 60000;
                                flipHorizontal = true;
                                flipVertical = true;
                            }
                            else if ((int)resultPointList[1].X > (int)resultPointList[2].X)
                            {
                                // When the middle leg runs left, point 0 is the right end, so half
                                // the width is taken off its X. The point handed to Transform is
                                // still the box centre, as it is in all four layouts of this
                                // group.
                                left1 = (resultPointList[0].X - width1 / 2);
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y - height1 / 2), width1 / 2, 270.0);
                                left1 = centralPoint.X - height1 / 2;
                                top1 = centralPoint.Y;
                                Swap(ref width1, ref height1);
                                rotation = 270 * 60000;
                                flipHorizontal = true;
                            }
                            else
                            {
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                        else if ((int)resultPointList[0].Y < (int)resultPointList[1].Y && (int)resultPointList[2].Y < (int)resultPointList[3].Y)
                        {
                            // Both vertical legs run down, so point 0 now has the smallest Y, and
                            // half the height is added to it to reach the centre.
                            if ((int)resultPointList[1].X > (int)resultPointList[2].X)
                            {
                                left1 = (resultPointList[0].X - width1 / 2);
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), width1 / 2, 270.0);
                                left1 = centralPoint.X - height1 / 2;
                                top1 = centralPoint.Y;
                                Swap(ref width1, ref height1);
                                rotation = 90 * 60000;
                            }
                            else if ((int)resultPointList[1].X < (int)resultPointList[2].X)
                            {
                                left1 = (resultPointList[0].X + width1 / 2);
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), width1 / 2, 270.0);
                                left1 = centralPoint.X - height1 / 2;
                                top1 = centralPoint.Y;
                                Swap(ref width1, ref height1);
                                rotation = 270 * 60000;
                                flipVertical = true;
                            }
                            else
                            {
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                        else if ((int)resultPointList[0].Y < (int)resultPointList[1].Y && (int)resultPointList[2].Y > (int)resultPointList[3].Y)
                        {
                            // The first vertical leg runs down and the last one up, so the middle
                            // leg lies below both ends. In every layout here the point handed to
                            // Transform is the box centre and the radius is half the route height.
                            // left1 and top1 are then worked out just as in the quarter-turned
                            // three-point layouts.
                            if ((int)resultPointList[1].X < (int)resultPointList[2].X)
                            {
                                if ((int)resultPointList[0].Y > (int)resultPointList[3].Y)
                                {
                                    // For (10,50), (10,90), (60,90), (60,20) the width is 50 and
                                    // the height 30, so the centre handed to Transform is (35,35)
                                    // with a radius of 15. After the Swap width1 is 30, and adj1
                                    // is 100000 * (50 - 90) / 30, about -133333.3, stored as
                                    // -133333.
                                    left1 = resultPointList[3].X - width1 / 2;
                                    var centralPoint = Transform(new PointF(left1, resultPointList[3].Y + height1 / 2), height1 / 2, 180.0);
                                    left1 = centralPoint.X;
                                    top1 = centralPoint.Y - width1 / 2;
                                    Swap(ref width1, ref height1);
                                    // adj1 divides by width1 after the Swap, so it is the vertical
                                    // offset as a share of the route's height. Moving this line
                                    // above the Swap would scale it by the wrong side.
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[1].Y) / width1)));
                                    rotation = 90 * 60000;
                                    flipVertical = true;
                                    flipHorizontal = true;
                                }
                                else if ((int)resultPointList[0].Y < (int)resultPointList[3].Y)
                                {
                                    // Point 0 has the smaller Y here. The middle leg lies beyond
                                    // point 3 as well, so this adj1, from point 0 down to that leg
                                    // over the route height, is at least 100000.
                                    left1 = resultPointList[0].X + width1 / 2;
                                    var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                                    left1 = centralPoint.X;
                                    top1 = centralPoint.Y - width1 / 2;
                                    Swap(ref width1, ref height1);
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[0].Y) / width1)));
                                    rotation = 270 * 60000;
                                    flipVertical = true;
                                }
                                else
                                {
                                    UpdateConnectorBounds(shape, left, up, width, height);
                                }
                            }
                            else if ((int)resultPointList[1].X > (int)resultPointList[2].X)
                            {
                                if ((int)resultPointList[0].Y > (int)resultPointList[3].Y)
                                {
                                    // When the middle leg runs left, point 3 is the left end.
                                    // Point 3 also has the smaller Y here, so half the width and
                                    // half the height added to it give the centre.
                                    left1 = resultPointList[3].X + width1 / 2;
                                    var centralPoint = Transform(new PointF(left1, resultPointList[3].Y + height1 / 2), height1 / 2, 180.0);
                                    left1 = centralPoint.X;
                                    top1 = centralPoint.Y - width1 / 2;
                                    Swap(ref width1, ref height1);
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[1].Y) / width1)));
                                    rotation = 90 * 60000;
                                    flipVertical = true;
                                }
                                else if ((int)resultPointList[0].Y < (int)resultPointList[3].Y)
                                {
                                    // Point 0 is the right end and has the smaller Y, so half the
                                    // width comes off its X and half the height is added to its Y.
                                    left1 = resultPointList[0].X - width1 / 2;
                                    var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                                    left1 = centralPoint.X;
                                    top1 = centralPoint.Y - width1 / 2;
                                    Swap(ref width1, ref height1);
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[0].Y) / width1)));
                                    rotation = 90 * 60000;
                                }
                                else
                                {
                                    UpdateConnectorBounds(shape, left, up, width, height);
                                }
                            }
                            else
                            {
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                        else if ((int)resultPointList[0].Y > (int)resultPointList[1].Y && (int)resultPointList[2].Y < (int)resultPointList[3].Y)
                        {
                            // The first vertical leg runs up and the last one down, so the middle
                            // leg lies above both ends, and adj1 is the distance from point 0 to
                            // that leg over the route height. As in the group above, each layout
                            // hands the box centre to Transform and swaps before writing adj1.
                            if ((int)resultPointList[1].X < (int)resultPointList[2].X)
                            {
                                if ((int)resultPointList[0].Y > (int)resultPointList[3].Y)
                                {
                                    left1 = resultPointList[0].X + width1 / 2;
                                    var centralPoint = Transform(new PointF(left1, resultPointList[0].Y - height1 / 2), height1 / 2, 180.0);
                                    left1 = centralPoint.X;
                                    top1 = centralPoint.Y - width1 / 2;
                                    Swap(ref width1, ref height1);
                                    // Point 0 has the larger Y here, and point 1 lies above point
                                    // 3 as well, so this adj1 is at least 100000.
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[1].Y) / width1)));
                                    rotation = 90 * 60000;
                                    flipHorizontal = true;
                                    flipVertical = true;
                                }
                                else if ((int)resultPointList[0].Y < (int)resultPointList[3].Y)
                                {
                                    left1 = resultPointList[0].X + width1 / 2;
                                    var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                                    left1 = centralPoint.X;
                                    top1 = centralPoint.Y - width1 / 2;
                                    Swap(ref width1, ref height1);
                                    // Point 0 has the smaller Y, but point 1 lies above it, so
                                    // this adj1 is at most 0.
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[0].Y) / width1)));
                                    rotation = 270 * 60000;
                                    flipVertical = true;
                                }
                                else
                                {
                                    UpdateConnectorBounds(shape, left, up, width, height);
                                }
                            }
                            else if ((int)resultPointList[1].X > (int)resultPointList[2].X)
                            {
                                if ((int)resultPointList[0].Y > (int)resultPointList[3].Y)
                                {
                                    left1 = resultPointList[0].X - width1 / 2;
                                    var centralPoint = Transform(new PointF(left1, resultPointList[0].Y - height1 / 2), height1 / 2, 180.0);
                                    left1 = centralPoint.X;
                                    top1 = centralPoint.Y - width1 / 2;
                                    Swap(ref width1, ref height1);
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[1].Y) / width1)));
                                    rotation = 270 * 60000;
                                    flipHorizontal = true;
                                }
                                else if ((int)resultPointList[0].Y < (int)resultPointList[3].Y)
                                {
                                    left1 = resultPointList[0].X - width1 / 2;
                                    var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                                    left1 = centralPoint.X;
                                    top1 = centralPoint.Y - width1 / 2;
                                    Swap(ref width1, ref height1);
                                    shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[0].Y) / width1)));
                                    rotation = 270 * 60000;
                                    flipHorizontal = true;
                                    flipVertical = true;
                                }
                                else
                                {
                                    UpdateConnectorBounds(shape, left, up, width, height);
                                }
                            }
                            else
                            {
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                        else
                        {
                            // Reached when the vertical legs follow none of the four direction
                            // patterns above. Given those tests, that means at least one vertical
                            // leg has no length at whole-unit precision.
                            UpdateConnectorBounds(shape, left, up, width, height);
                        }
                    }
                    else
                    {
                        // A four-point route that is neither across, vertical, across nor
                        // vertical, across, vertical at whole-unit precision keeps the default
                        // bounds, as does one with a diagonal leg.
                        UpdateConnectorBounds(shape, left, up, width, height);
                    }
                }

                else if (shape.AutoShapeType == AutoShapeType.BentConnector4 || shape.AutoShapeType == AutoShapeType.CurvedConnector4)
                {
                    // This is a five-point route that starts vertical: down or up, across, down or
                    // up, then across to the last point. Point 2's Y against point 3's Y picks
                    // which way the middle leg turns.
                    if ((int)resultPointList[0].X == (int)resultPointList[1].X && (int)resultPointList[2].X == (int)resultPointList[3].X && (int)resultPointList[1].Y == (int)resultPointList[2].Y && (int)resultPointList[3].Y == (int)resultPointList[4].Y)
                    {
                        if ((int)resultPointList[2].Y < (int)resultPointList[3].Y)
                        {
                            // Each layout is picked by where point 4 lies relative to point 0.
                            // Point 0 and point 4 must differ in both int-cut X and Y, so neither
                            // side of the box is zero when the adjust values divide by them.
                            if ((int)resultPointList[0].X < (int)resultPointList[4].X && (int)resultPointList[0].Y < (int)resultPointList[4].Y)
                            {
                                // For (10,10), (10,30), (40,30), (40,90), (100,90) the width is 90
                                // and the height 80, so the point handed to Transform is (55,50),
                                // the box centre, with a radius of 40. After the Swap, adj2 is
                                // 100000 * 30 / 90, about 33333.3, stored as 33333.
                                left1 = resultPointList[0].X + width1 / 2;
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                                left1 = centralPoint.X;
                                top1 = centralPoint.Y - width1 / 2;
                                Swap(ref width1, ref height1);
                                // adj1 is the first vertical leg over the route height, and adj2
                                // is the horizontal leg over the route width, both worked out
                                // after the Swap. As an example, a 20 leg in a height of 80 gives
                                // 25000.
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[0].Y) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].X - resultPointList[1].X) / height1)));
                                rotation = 270 * 60000;
                                flipVertical = true;
                            }
                            else if ((int)resultPointList[0].X < (int)resultPointList[4].X && (int)resultPointList[0].Y > (int)resultPointList[4].Y)
                            {
                                // Point 0 has the larger Y here, so the Y handed to Transform lies
                                // half the height beyond the box's larger-Y edge rather than at
                                // its centre. This layout turns by 270 degrees about half the
                                // width.
                                left1 = resultPointList[0].X + width1 / 2;
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), width1 / 2, 270.0);
                                left1 = centralPoint.X - height1 / 2;
                                // This top subtracts the full swapped height, unlike the
                                // neighbouring branches. It matches the anchor where point 0 is
                                // below the end point.
                                top1 = centralPoint.Y - height1;
                                Swap(ref width1, ref height1);
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[1].Y) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].X - resultPointList[1].X) / height1)));
                                rotation = 90 * 60000;
                                flipVertical = true;
                                flipHorizontal = true;
                            }
                            else if ((int)resultPointList[0].X > (int)resultPointList[4].X && (int)resultPointList[0].Y > (int)resultPointList[4].Y)
                            {
                                // Point 0 is the right end with the larger Y. left1 starts at the
                                // centre's X, and the Y handed to Transform again lies half the
                                // height past the larger-Y edge. top1 then subtracts the pre-swap
                                // height plus half the pre-swap width.
                                left1 = resultPointList[0].X - width1 / 2;
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                                left1 = centralPoint.X;
                                top1 = centralPoint.Y - (height1 + width1 / 2);
                                Swap(ref width1, ref height1);
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[1].Y) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[2].X) / height1)));
                                rotation = 270 * 60000;
                                flipHorizontal = true;
                            }
                            else if ((int)resultPointList[0].X > (int)resultPointList[4].X && (int)resultPointList[0].Y < (int)resultPointList[4].Y)
                            {
                                // Point 0 is the right end with the smaller Y, so taking half the
                                // width off its X and adding half the height to its Y gives the
                                // box centre.
                                left1 = resultPointList[0].X - width1 / 2;
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                                left1 = centralPoint.X;
                                top1 = centralPoint.Y - width1 / 2;
                                Swap(ref width1, ref height1);
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[0].Y) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[2].X) / height1)));
                                rotation = 270 * 60000;
                                flipVertical = true;
                                flipHorizontal = true;
                            }
                            else
                            {
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                        else if ((int)resultPointList[2].Y > (int)resultPointList[3].Y)
                        {
                            // The middle vertical leg, from point 2 to point 3, runs up in this
                            // half. The four layouts again split on where point 4 lies relative to
                            // point 0.
                            if ((int)resultPointList[0].X < (int)resultPointList[4].X && (int)resultPointList[0].Y > (int)resultPointList[4].Y)
                            {
                                // Point 0 is the left end with the larger Y, so the Y handed to
                                // Transform lies half the height past the larger-Y edge. top1
                                // subtracts the pre-swap height plus half the pre-swap width from
                                // the returned Y.
                                left1 = resultPointList[0].X + width1 / 2;
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                                left1 = centralPoint.X;
                                top1 = centralPoint.Y - (height1 + width1 / 2);
                                Swap(ref width1, ref height1);
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[1].Y) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].X - resultPointList[1].X) / height1)));
                                rotation = 90 * 60000;
                                flipVertical = true;
                                flipHorizontal = true;
                            }
                            else if ((int)resultPointList[0].X < (int)resultPointList[4].X && (int)resultPointList[0].Y < (int)resultPointList[4].Y)
                            {
                                // Point 0 is the top-left end, so the point handed to Transform is
                                // the centre. This layout turns by 270 degrees about half the
                                // width, and half the pre-swap height comes off the returned X.
                                left1 = resultPointList[0].X + width1 / 2;
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), width1 / 2, 270.0);
                                left1 = centralPoint.X - height1 / 2;
                                top1 = centralPoint.Y;
                                Swap(ref width1, ref height1);
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[0].Y) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].X - resultPointList[1].X) / height1)));
                                rotation = 270 * 60000;
                                flipVertical = true;
                            }
                            else if ((int)resultPointList[0].X > (int)resultPointList[4].X && (int)resultPointList[0].Y > (int)resultPointList[4].Y)
                            {
                                // When point 0 is the right end, left1 starts half the width past
                                // point 0, as in the second three-point layout, and the full
                                // pre-swap width comes off again after Transform.
                                left1 = resultPointList[0].X + width1 / 2;
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                                left1 = centralPoint.X - width1;
                                top1 = centralPoint.Y - (height1 + width1 / 2);
                                Swap(ref width1, ref height1);
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[1].Y) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[2].X) / height1)));
                                rotation = 90 * 60000;
                                flipVertical = true;
                            }
                            else if ((int)resultPointList[0].X > (int)resultPointList[4].X && (int)resultPointList[0].Y < (int)resultPointList[4].Y)
                            {
                                // Point 0 is the right end with the smaller Y. left1 again starts
                                // half the width past it, and afterwards both the full pre-swap
                                // width and half the pre-swap height come off the returned X.
                                left1 = resultPointList[0].X + width1 / 2;
                                var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), width1 / 2, 270.0);
                                left1 = centralPoint.X - (width1 + height1 / 2);
                                top1 = centralPoint.Y;
                                Swap(ref width1, ref height1);
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[0].Y) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[2].X) / height1)));
                                rotation = 90 * 60000;
                            }
                            else
                            {
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                        else
                        {
                            UpdateConnectorBounds(shape, left, up, width, height);
                        }
                    }
                    else if ((int)resultPointList[1].X == (int)resultPointList[2].X && (int)resultPointList[3].X == (int)resultPointList[4].X && (int)resultPointList[0].Y == (int)resultPointList[1].Y && (int)resultPointList[2].Y == (int)resultPointList[3].Y)
                    {
                        // The middle horizontal leg, from point 2 to point 3, runs left here. None
                        // of the eight layouts in this group turns the box a quarter, so none
                        // needs Transform or Swap.
                        if ((int)resultPointList[2].X > (int)resultPointList[3].X)
                        {
                            if ((int)resultPointList[0].X < (int)resultPointList[4].X && (int)resultPointList[0].Y < (int)resultPointList[4].Y)
                            {
                                // For (10,10), (50,10), (50,40), (30,40), (30,90) the width is 20
                                // and the height 80, and the corner is (10,10). adj1 is 100000 *
                                // 40 / 20 = 200000, because the first leg runs past the far end,
                                // and adj2 is 100000 * 30 / 80 = 37500.
                                left1 = resultPointList[0].X;
                                top1 = resultPointList[0].Y;
                                // Both adjust values scale by the unswapped size here: adj1 by
                                // width and adj2 by height.
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[0].X) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].Y - resultPointList[1].Y) / height1)));
                            }
                            else if ((int)resultPointList[0].X > (int)resultPointList[4].X && (int)resultPointList[0].Y > (int)resultPointList[4].Y)
                            {
                                left1 = resultPointList[4].X;
                                top1 = resultPointList[4].Y;
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[1].X) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[2].Y) / height1)));
                                flipVertical = true;
                                flipHorizontal = true;
                            }
                            else if ((int)resultPointList[0].X > (int)resultPointList[4].X && (int)resultPointList[0].Y < (int)resultPointList[4].Y)
                            {
                                left1 = resultPointList[0].X - width1;
                                top1 = resultPointList[0].Y;
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[1].X) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].Y - resultPointList[1].Y) / height1)));
                                flipVertical = true;
                            }
                            else if ((int)resultPointList[0].X < (int)resultPointList[4].X && (int)resultPointList[0].Y > (int)resultPointList[4].Y)
                            {
                                left1 = resultPointList[4].X - width1;
                                top1 = resultPointList[4].Y;
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[0].X) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[2].Y) / height1)));
                                flipHorizontal = true;
                            }
                            else
                            {
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                        else if ((int)resultPointList[2].X < (int)resultPointList[3].X)
                        {
                            // The middle horizontal leg runs right in this half, and every layout
                            // adds a half turn. The corner is still the smallest X and Y of the
                            // two ends.
                            if ((int)resultPointList[0].X < (int)resultPointList[4].X && (int)resultPointList[0].Y < (int)resultPointList[4].Y)
                            {
                                left1 = resultPointList[0].X;
                                top1 = resultPointList[0].Y;
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[0].X) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].Y - resultPointList[1].Y) / height1)));
                                rotation = 180 * 60000;
                                flipVertical = true;
                                flipHorizontal = true;
                            }
                            else if ((int)resultPointList[0].X < (int)resultPointList[4].X && (int)resultPointList[0].Y > (int)resultPointList[4].Y)
                            {
                                left1 = resultPointList[4].X - width1;
                                top1 = resultPointList[4].Y;
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[0].X) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[2].Y) / height1)));
                                rotation = 180 * 60000;
                                flipVertical = true;
                            }
                            else if ((int)resultPointList[0].X > (int)resultPointList[4].X && (int)resultPointList[0].Y < (int)resultPointList[4].Y)
                            {
                                left1 = resultPointList[4].X;
                                top1 = resultPointList[4].Y - height1;
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[1].X) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].Y - resultPointList[1].Y) / height1)));
                                rotation = 180 * 60000;
                                flipHorizontal = true;
                            }
                            else if ((int)resultPointList[0].X > (int)resultPointList[4].X && (int)resultPointList[0].Y > (int)resultPointList[4].Y)
                            {
                                left1 = resultPointList[4].X;
                                top1 = resultPointList[4].Y;
                                shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[1].X) / width1)));
                                shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[2].Y) / height1)));
                                rotation = 180 * 60000;
                            }
                            else
                            {
                                UpdateConnectorBounds(shape, left, up, width, height);
                            }
                        }
                        else
                        {
                            // When points 2 and 3 share an int-cut X, the middle horizontal leg
                            // has no length, so no layout applies.
                            UpdateConnectorBounds(shape, left, up, width, height);
                        }
                    }
                    else
                    {
                        // A five-point route with any other pattern of legs, such as one diagonal
                        // leg, keeps the default bounds.
                        UpdateConnectorBounds(shape, left, up, width, height);
                    }
                }
                else if (shape.AutoShapeType == AutoShapeType.BentConnector5 || shape.AutoShapeType == AutoShapeType.CurvedConnector5)
                {
                    // A six-point route that starts horizontal carries three adjust values. adj1
                    // and adj3 are horizontal offsets over the width, and adj2 is the vertical
                    // offset over the height.
                    if ((int)resultPointList[1].X == (int)resultPointList[2].X && (int)resultPointList[3].X == (int)resultPointList[4].X && (int)resultPointList[0].Y == (int)resultPointList[1].Y && (int)resultPointList[2].Y == (int)resultPointList[3].Y && (int)resultPointList[4].Y == (int)resultPointList[5].Y)
                    {
                        // Each layout is picked by where point 5 lies relative to point 0. The
                        // strict tests on both axes keep the width and height from being zero in
                        // the divisions below.
                        if ((int)resultPointList[0].X < (int)resultPointList[5].X && (int)resultPointList[0].Y > (int)resultPointList[5].Y)
                        {
                            // Point 0 is the left end and point 5 has the smaller Y, so the corner
                            // takes point 0's X and point 5's Y.
                            left1 = resultPointList[0].X;
                            top1 = resultPointList[5].Y;
                            shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[0].X) / width1)));
                            shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[2].Y) / height1)));
                            // adj3 measures from point 0 to point 3, not along a single leg. So it
                            // is a position within the box as a share of the width.
                            shape.ShapeGuide.Add("adj3", "val " + Helper.ToString((Int32)(100000 * (resultPointList[3].X - resultPointList[0].X) / width1)));
                            rotation = 180 * 60000;
                            flipVertical = true;
                        }
                        else if ((int)resultPointList[0].X > (int)resultPointList[5].X && (int)resultPointList[0].Y > (int)resultPointList[5].Y)
                        {
                            left1 = resultPointList[5].X;
                            top1 = resultPointList[5].Y;
                            shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[1].X) / width1)));
                            shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[2].Y) / height1)));
                            shape.ShapeGuide.Add("adj3", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[3].X) / width1)));
                            flipVertical = true;
                            flipHorizontal = true;
                        }
                        else if ((int)resultPointList[0].X < (int)resultPointList[5].X && (int)resultPointList[0].Y < (int)resultPointList[5].Y)
                        {
                            // For (10,10), (30,10), (30,50), (70,50), (70,90), (110,90) the width
                            // is 100 and the height 80, and the corner is (10,10). adj1, adj2 and
                            // adj3 come to 20000, 50000 and 60000.
                            left1 = resultPointList[0].X;
                            top1 = resultPointList[0].Y;
                            shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[0].X) / width1)));
                            shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].Y - resultPointList[1].Y) / height1)));
                            shape.ShapeGuide.Add("adj3", "val " + Helper.ToString((Int32)(100000 * (resultPointList[3].X - resultPointList[0].X) / width1)));
                            rotation = 180 * 60000;
                            flipVertical = true;
                            flipHorizontal = true;
                        }
                        else if ((int)resultPointList[0].X > (int)resultPointList[5].X && (int)resultPointList[0].Y < (int)resultPointList[5].Y)
                        {
                            // Point 5 is the left end and point 0 has the smaller Y, so the corner
                            // takes point 5's X and point 0's Y.
                            left1 = resultPointList[5].X;
                            top1 = resultPointList[0].Y;
                            shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[1].X) / width1)));
                            shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].Y - resultPointList[1].Y) / height1)));
                            shape.ShapeGuide.Add("adj3", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].X - resultPointList[3].X) / width1)));
                            flipVertical = true;
                        }
                        else
                        {
                            UpdateConnectorBounds(shape, left, up, width, height);
                        }
                    }
                    else if ((int)resultPointList[0].X == (int)resultPointList[1].X && (int)resultPointList[2].X == (int)resultPointList[3].X && (int)resultPointList[4].X == (int)resultPointList[5].X && (int)resultPointList[1].Y == (int)resultPointList[2].Y && (int)resultPointList[3].Y == (int)resultPointList[4].Y)
                    {
                        // This mirror starts vertical: up or down from point 0, across, up or
                        // down, across, then up or down to point 5. Every layout here turns the
                        // box a quarter and hands the box centre to Transform.
                        if ((int)resultPointList[0].X < (int)resultPointList[5].X && (int)resultPointList[0].Y > (int)resultPointList[5].Y)
                        {
                            // Point 0 is the left end with the larger Y, so half the width is
                            // added to its X and half the height taken off its Y. After the Swap,
                            // adj1 and adj3 divide by the route height and adj2 by the route
                            // width.
                            left1 = (resultPointList[0].X + width1 / 2);
                            var centralPoint = Transform(new PointF(left1, resultPointList[0].Y - height1 / 2), height1 / 2, 180.0);
                            left1 = centralPoint.X;
                            top1 = centralPoint.Y - width1 / 2;
                            Swap(ref width1, ref height1);
                            shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[1].Y) / width1)));
                            shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].X - resultPointList[1].X) / height1)));
                            // adj3 measures from point 0 to point 3, not along a single leg. So it
                            // is a position within the box rather than a length.
                            shape.ShapeGuide.Add("adj3", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[3].Y) / width1)));
                            rotation = 90 * 60000;
                            flipVertical = true;
                            flipHorizontal = true;
                        }
                        else if ((int)resultPointList[0].X > (int)resultPointList[5].X && (int)resultPointList[0].Y > (int)resultPointList[5].Y)
                        {
                            left1 = (resultPointList[0].X - width1 / 2);
                            var centralPoint = Transform(new PointF(left1, resultPointList[0].Y - height1 / 2), height1 / 2, 180.0);
                            left1 = centralPoint.X;
                            top1 = centralPoint.Y - width1 / 2;
                            Swap(ref width1, ref height1);
                            shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[1].Y) / width1)));
                            shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[2].X) / height1)));
                            shape.ShapeGuide.Add("adj3", "val " + Helper.ToString((Int32)(100000 * (resultPointList[0].Y - resultPointList[3].Y) / width1)));
                            rotation = 90 * 60000;
                            flipVertical = true;
                        }
                        else if ((int)resultPointList[0].X < (int)resultPointList[5].X && (int)resultPointList[0].Y < (int)resultPointList[5].Y)
                        {
                            // Point 0 is the top-left end here, so adding half of each side to it
                            // reaches the centre.
                            left1 = (resultPointList[0].X + width1 / 2);
                            var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                            left1 = centralPoint.X;
                            top1 = centralPoint.Y - width1 / 2;
                            Swap(ref width1, ref height1);
                            shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[0].Y) / width1)));
                            shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[2].X - resultPointList[1].X) / height1)));
                            shape.ShapeGuide.Add("adj3", "val " + Helper.ToString((Int32)(100000 * (resultPointList[3].Y - resultPointList[0].Y) / width1)));
                            rotation = 270 * 60000;
                            flipVertical = true;
                        }
                        else if ((int)resultPointList[0].X > (int)resultPointList[5].X && (int)resultPointList[0].Y < (int)resultPointList[5].Y)
                        {
                            // Point 0 is the right end with the smaller Y. This is the only layout
                            // of the group that sets neither flip.
                            left1 = (resultPointList[0].X - width1 / 2);
                            var centralPoint = Transform(new PointF(left1, resultPointList[0].Y + height1 / 2), height1 / 2, 180.0);
                            left1 = centralPoint.X;
                            top1 = centralPoint.Y - width1 / 2;
                            Swap(ref width1, ref height1);
                            shape.ShapeGuide.Add("adj1", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].Y - resultPointList[0].Y) / width1)));
                            shape.ShapeGuide.Add("adj2", "val " + Helper.ToString((Int32)(100000 * (resultPointList[1].X - resultPointList[2].X) / height1)));
                            shape.ShapeGuide.Add("adj3", "val " + Helper.ToString((Int32)(100000 * (resultPointList[3].Y - resultPointList[0].Y) / width1)));
                            rotation = 90 * 60000;
                        }
                        else
                        {
                            UpdateConnectorBounds(shape, left, up, width, height);
                        }
                    }
                    else
                    {
                        // A six-point route that fits neither alternating pattern keeps the
                        // default bounds.
                        UpdateConnectorBounds(shape, left, up, width, height);
                    }

                }
            }
            #endregion

            // Every recognised layout sets left1 or top1, and a fallback leaves both at zero, so
            // this test keeps the frame that UpdateConnectorBounds already wrote. A recognised
            // route whose corner sits exactly at (0,0) also skips this block and keeps the earlier
            // frame.
            if (left1 != 0 || top1 != 0)
            {
                // The values are worked out in points and then turned into EMU, the unit the frame
                // anchor stores.
                var left2 = Helper.PointToEmuLong(left1);
                // Only the four lengths are converted. The adjust values already in the shape
                // guide are ratios to the box's sides, so they do not depend on the unit.
                var top2 = Helper.PointToEmuLong(top1);
                var width2 = Helper.PointToEmuLong(width1);
                var height2 = Helper.PointToEmuLong(height1);
                // Layouts with no turn leave rotation at 90 * 60000 multiples or at -1; SetAnchor
                // receives -1 in place of a zero rotation.
                if (rotation == 0)
                {
                    rotation = -1;
                }
                // The width and height reach SetAnchor after any Swap, so a quarter-turned frame
                // stores the route's height as its width. For the first three-point route traced
                // above, a route 40 wide and 60 high is stored as 60 by 40.
                shape.ShapeFrame.SetAnchor(flipHorizontal, flipVertical, rotation, left2, top2, width2, height2);
            }

        }
    }
}

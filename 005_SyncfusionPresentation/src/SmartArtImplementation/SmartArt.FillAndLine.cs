/*
 * Gives SmartArt shapes their fill and outline colours through four static overloads. They differ
 * in what the caller supplies: only the flags, an explicit scheme colour name, a colour name plus
 * a shape name, or a colour name plus a transparency flag. Each overload picks scheme colours for
 * fill and line, adds colour transforms chosen by matching the shape's AutoShapeType against the
 * parent SmartArt's layout type, and writes the result into the shape's Fill and LineFormat. Fill
 * is handled before line, each with its own ColorObject, and a false flag sets the matching fill
 * type to None instead. In every else-if chain only the first matching branch applies, so branch
 * order decides which transforms a shape gets.
 */
using Syncfusion.Presentation.Drawing;
namespace Syncfusion.Presentation.SmartArtImplementation
{
    internal partial class SmartArt : Syncfusion.Presentation.Drawing.Shape, ISmartArt
    {
        /// <summary>
        /// Chooses colours from the shape and its layout type alone: fill defaults to accent1 and
        /// line to lt1, with the rules below swapping or overriding them. Needs
        /// shape.ParentSmartArt and its DataModel to be set, since nearly every condition reads
        /// DataModel.SmartArtType.
        /// </summary>
        private static void SetShapeFillAndLineProperties(SmartArtShape shape, bool hasLine, bool hasFill)
        {
            // One ColorObject is built up for the fill: transforms are appended to its collection
            // first, and the scheme colour is set last, just before it is handed to the fill.
            ColorObject ColorObject = new ColorObject(useasForeground: true);
            string lineColor = "lt1";
            string fillColor = "accent1";
            // Lines, and the listed shape/layout pairs, get an accent1 outline instead of lt1
            // while the fill stays accent1. For example, a DownArrow in StaggeredProcess gets an
            // accent1 outline here and later receives alpha plus tint on both fill and line.
            if (shape.AutoShapeType == Presentation.AutoShapeType.Line || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.SquareAccentList || (shape.AutoShapeType == Presentation.AutoShapeType.DownArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.StaggeredProcess) || ((shape.AutoShapeType == Presentation.AutoShapeType.Donut || shape.AutoShapeType == Presentation.AutoShapeType.Oval) && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.AlternatingPictureCircles))
            {
                lineColor = "accent1";
            }
            else if (shape.AutoShapeType == Presentation.AutoShapeType.Rectangle && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalBoxList || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.IncreasingArrowsProcess))
            {
                lineColor = "accent1";
                fillColor = "lt1";
            }
            if (hasFill)
            {
                shape.Fill.FillType = FillType.Solid;
                // Ovals in the Venn and circle layouts get alpha 50000 as their only transform.
                // This is the one branch in this overload that adds alpha without a tint.
                if (shape.AutoShapeType == Presentation.AutoShapeType.Oval && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalCircleList || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PhasedProcess || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.RadialVenn || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BasicVenn || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.LinearVenn))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 50000);
                }
                else if (shape.AutoShapeType == Presentation.AutoShapeType.RightArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ProcessArrows || (shape.AutoShapeType == Presentation.AutoShapeType.DownArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.StaggeredProcess) || (shape.AutoShapeType == Presentation.AutoShapeType.Oval && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.AlternatingPictureCircles))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
                }
                else if ((shape.AutoShapeType == Presentation.AutoShapeType.Rectangle || shape.AutoShapeType == Presentation.AutoShapeType.Frame) && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.SnapshotPictureList)
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 50000);
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 40000);
                }
                else if ((shape.AutoShapeType == Presentation.AutoShapeType.RightArrow && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BasicProcess || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalProcess || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BasicBendingProcess || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.DivergingRadial)) || (shape.AutoShapeType == Presentation.AutoShapeType.Chevron && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.RandomToResultProcess) || (shape.AutoShapeType == Presentation.AutoShapeType.Oval && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.DescendingProcess) || (shape.AutoShapeType == Presentation.AutoShapeType.IsoscelesTriangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.CircularBendingProcess) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.Equation && (shape.AutoShapeType == Presentation.AutoShapeType.MathPlus || shape.AutoShapeType == Presentation.AutoShapeType.MathEqual)) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalEquation && (shape.AutoShapeType == Presentation.AutoShapeType.RightArrow || shape.AutoShapeType == Presentation.AutoShapeType.MathPlus)) || (shape.AutoShapeType == Presentation.AutoShapeType.CircularArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.Gear) || (shape.AutoShapeType == Presentation.AutoShapeType.RightArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BasicCycle) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.MultiDirectionalCycle && shape.AutoShapeType == Presentation.AutoShapeType.LeftRightArrow) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.SegmentedCycle && shape.AutoShapeType == Presentation.AutoShapeType.CircularArrow) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.RadialCycle && shape.AutoShapeType == Presentation.AutoShapeType.BlockArc) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.CounterBalanceArrows && shape.AutoShapeType == Presentation.AutoShapeType.MathMinus) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ConvergingRadial && shape.AutoShapeType == Presentation.AutoShapeType.LeftArrow) || (shape.AutoShapeType == Presentation.AutoShapeType.RoundedRectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.TitledMatrix))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 60000);
                }
                else if ((shape.AutoShapeType == Presentation.AutoShapeType.BentUpArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.StepDownProcess) || (shape.AutoShapeType == Presentation.AutoShapeType.RightArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.OpposingIdeas) || (shape.AutoShapeType == Presentation.AutoShapeType.Rectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PlusAndMinus) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ReverseList && shape.AutoShapeType == Presentation.AutoShapeType.RoundSameSideCornerRectangle) || ((shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.AccentedPicture || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.CircularPictureCallOut) && (shape.AutoShapeType == Presentation.AutoShapeType.RoundedRectangle || shape.AutoShapeType == Presentation.AutoShapeType.Oval)) || (shape.AutoShapeType == Presentation.AutoShapeType.Rectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PictureGrid) || (shape.AutoShapeType == Presentation.AutoShapeType.Rectangle && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.AlternatingPictureCircles || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.FramedTextPicture)))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 50000);
                }
                else if ((shape.AutoShapeType == Presentation.AutoShapeType.RightArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ContinuousBlockProcess) || (shape.AutoShapeType == Presentation.AutoShapeType.NotchedRightArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BasicTimeLine) || (shape.AutoShapeType == Presentation.AutoShapeType.SwooshArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.UpwardArrow) || (shape.AutoShapeType == Presentation.AutoShapeType.CircularArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ContinuousCycle) || (shape.AutoShapeType == Presentation.AutoShapeType.Diamond && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BasicMatrix) || (shape.AutoShapeType == Presentation.AutoShapeType.QuadArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.GridMatrix) || (shape.AutoShapeType == Presentation.AutoShapeType.Rectangle && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureCaption || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureSemiTransparentText)))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
                }
                // The scheme colour is applied after the transforms. fillColor is accent1 unless
                // the Rectangle rule at the top changed it to lt1.
                ColorObject.SetColor(ColorType.SchemeColor, fillColor);
                ((SolidFill)shape.Fill.SolidFill).SetColorObject(ColorObject);
            }
            else
            {
                // With no fill requested, the fill type becomes None and nothing else about the
                // fill is changed.
                shape.Fill.FillType = FillType.None;
            }
            if (hasLine)
            {
                // Assigned from hasLine, which is always true inside this branch.
                shape.HasLineProperties = hasLine;
                shape.LineFormat.Fill.FillType = FillType.Solid;
                // Starts a new ColorObject, so the transforms added for the fill are not stacked
                // onto the outline colour.
                ColorObject = new ColorObject(useasForeground: true);
                // BlockArc matches in every layout; the other shapes match only in the named
                // layouts. Their outline is forced to accent1 and darkened with shade 60000,
                // overriding the lineColor chosen at the top.
                if (shape.AutoShapeType == Presentation.AutoShapeType.BlockArc || (shape.AutoShapeType == Presentation.AutoShapeType.UpDownArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.HierarchyList) || (shape.AutoShapeType == Presentation.AutoShapeType.Arc && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.HalfCircleOrganizationChart) || (shape.AutoShapeType == Presentation.AutoShapeType.Line && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.CircularPictureCallOut || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PictureLineUp)))
                {
                    lineColor = "accent1";
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Shade, 60000);
                }
                else if ((shape.AutoShapeType == Presentation.AutoShapeType.RightArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ProcessArrows) || (shape.AutoShapeType == Presentation.AutoShapeType.DownArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.StaggeredProcess) || (shape.AutoShapeType == Presentation.AutoShapeType.Oval && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.AlternatingPictureCircles))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
                }
                else if (shape.AutoShapeType == Presentation.AutoShapeType.MathPlus && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PlusAndMinus)
                {
                    // MathPlus in PlusAndMinus gets an accent1 outline with no transform.
                    lineColor = "accent1";
                }
                // The outline colour, like the fill colour, is set only after its transforms have
                // been added.
                ColorObject.SetColor(ColorType.SchemeColor, lineColor);
                ((SolidFill)shape.LineFormat.Fill.SolidFill).SetColorObject(ColorObject);
                ((Syncfusion.Presentation.Drawing.LineFormat)shape.LineFormat).SetWidth(12700);
                // Every outline drawn by this overload is solid, has mitred joins and has width
                // 12700.
                shape.LineFormat.DashStyle = LineDashStyle.Solid;
                shape.LineFormat.LineJoinType = LineJoinType.Miter;
            }
            else
            {
                // Without an outline, the line fill is set to None. HasLineProperties keeps
                // whatever value it already had.
                shape.LineFormat.Fill.FillType = FillType.None;
            }
        }
        /// <summary>
        /// The caller chooses the fill's scheme colour, and the layout rules only add transforms
        /// and decide the outline colour. Colour names are compared with string ==, which is
        /// ordinal and case-sensitive, so only the exact text "lt1" or "accent1" triggers the
        /// colour-specific rules.
        /// </summary>
        private static void SetShapeFillAndLineProperties(SmartArtShape shape, bool hasLine, bool hasFill, string colorName)
        {
            ColorObject ColorObject = new ColorObject(useasForeground: true);
            string lineColor = "lt1";
            string fillColor = colorName;
            // Either an lt1 fill or a Chevron in the two vertical chevron/accent layouts switches
            // the outline to accent1.
            if (colorName == "lt1" || (shape.AutoShapeType == Presentation.AutoShapeType.Chevron && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalChevronList || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalAccentList)))
            {
                lineColor = "accent1";
            }
            if (hasFill)
            {
                // Semi-transparent fills, alpha 90000 then tint 40000, for four pairs. Only the
                // Oval and RightArrow pairs also get matching outline transforms below.
                if ((shape.AutoShapeType == Presentation.AutoShapeType.Oval && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureAccentList) || (shape.AutoShapeType == Presentation.AutoShapeType.Rectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.StackedList) || (shape.AutoShapeType == Presentation.AutoShapeType.RoundSameSideCornerRectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalBlockList) || (shape.AutoShapeType == Presentation.AutoShapeType.RightArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalArrowList))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
                }
                else if (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureSemiTransparentText && shape.AutoShapeType == Presentation.AutoShapeType.Rectangle)
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 50000);
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 40000);
                }
                else if ((shape.AutoShapeType == Presentation.AutoShapeType.Oval && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.IncreasingCircleProcess) || (shape.AutoShapeType == Presentation.AutoShapeType.Chord && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PieProcess) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.GroupedList && !hasLine) || (fillColor == "lt1" && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PictureStrips))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
                }
                else if ((shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ContinuousPictureList && shape.AutoShapeType == Presentation.AutoShapeType.Oval) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PictureStrips && colorName == "accent1") || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalPictureAccentList && shape.AutoShapeType == Presentation.AutoShapeType.Oval) || (colorName == "accent1" && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.CaptionedPictures && shape.AutoShapeType == Presentation.AutoShapeType.Rectangle))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 50000);
                }
                else if ((shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ContinuousPictureList && shape.AutoShapeType == Presentation.AutoShapeType.LeftRightArrow) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.AccentProcess && shape.AutoShapeType == Presentation.AutoShapeType.RightArrow) || ((shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.AlternatingFlow || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.CycleMatrix) && shape.AutoShapeType == Presentation.AutoShapeType.CircularArrow))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 60000);
                }
                else if (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalChevronList && shape.AutoShapeType == Presentation.AutoShapeType.RoundSameSideCornerRectangle)
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 90000);
                }
                else if ((shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PyramidList && shape.AutoShapeType == Presentation.AutoShapeType.RoundedRectangle) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.TargetList && shape.AutoShapeType == Presentation.AutoShapeType.Rectangle) || (fillColor == "lt1" && ((shape.AutoShapeType == Presentation.AutoShapeType.RoundedRectangle && (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.TitledPictureBlocks || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.AccentProcess || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.AlternatingFlow || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.CycleMatrix || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.Hierarchy || shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.NestedTarget)) || (shape.AutoShapeType == Presentation.AutoShapeType.Rectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.NameAndTitleOrganizationChart) || (shape.AutoShapeType == Presentation.AutoShapeType.Hexagon && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.HexagonCluster && shape.ShapeFrame.GetDefaultWidth() == 179.84))))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
                }
                else if (fillColor == "lt1" && shape.AutoShapeType == Presentation.AutoShapeType.Rectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.CaptionedPictures)
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 40000);
                }
                // Here the fill type is set after the transforms are chosen, unlike the first
                // overload, but still before the colour object is attached.
                shape.Fill.FillType = FillType.Solid;
                ColorObject.SetColor(ColorType.SchemeColor, fillColor);
                ((SolidFill)shape.Fill.SolidFill).SetColorObject(ColorObject);
            }
            else
            {
                shape.Fill.FillType = FillType.None;
            }
            // With no outline, the line fill is cleared and the method returns early. Width, dash
            // style and joins are skipped, so they keep their previous values.
            if (!hasLine)
            {
                shape.LineFormat.Fill.FillType = FillType.None;
                return;
            }
            // Default outline width. Only the PictureStrips case below changes it.
            int Width = 12700;
            shape.HasLineProperties = hasLine;
            shape.LineFormat.Fill.FillType = FillType.Solid;
            // A fresh ColorObject for the outline, so it carries none of the fill's transforms.
            ColorObject = new ColorObject(useasForeground: true);
            // These two pairs get the same alpha and tint on the outline as on the fill. Their
            // outline is forced to accent1 even when the fill is not lt1.
            if ((shape.AutoShapeType == Presentation.AutoShapeType.Oval && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureAccentList) || (shape.AutoShapeType == Presentation.AutoShapeType.RightArrow && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalArrowList))
            {
                ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
                ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
                lineColor = "accent1";
            }
            else if (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.HierarchyList && shape.AutoShapeType == Presentation.AutoShapeType.RoundedRectangle && colorName == "lt1")
            {
                ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
            }
            ColorObject.SetColor(ColorType.SchemeColor, lineColor);
            ((SolidFill)shape.LineFormat.Fill.SolidFill).SetColorObject(ColorObject);
            // PictureStrips shapes filled lt1 get an outline of 6350, half the default 12700.
            if (fillColor == "lt1" && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PictureStrips)
            {
                Width = 6350;
            }
            ((Syncfusion.Presentation.Drawing.LineFormat)shape.LineFormat).SetWidth(Width);
            // Dash style and join type are set the same way whichever colour branch ran.
            shape.LineFormat.DashStyle = LineDashStyle.Solid;
            shape.LineFormat.LineJoinType = LineJoinType.Miter;
        }
        /// <summary>
        /// Follows the same flow as the colorName overload but with fewer layout rules. shapeName
        /// is read only to pick out the PictureShape of VerticalPictureList. Only an lt1 fill
        /// switches the outline to accent1, because the Chevron rule of the other overload is
        /// absent here.
        /// </summary>
        private static void SetShapeFillAndLineProperties(SmartArtShape shape, bool hasLine, bool hasFill, string colorName, string shapeName)
        {
            ColorObject ColorObject = new ColorObject(useasForeground: true);
            string lineColor = "lt1";
            string fillColor = colorName;
            if (colorName == "lt1")
            {
                lineColor = "accent1";
            }
            if (hasFill)
            {
                // Only two pairs get the alpha-and-tint fill here. The VerticalBlockList and
                // VerticalArrowList pairs that share it in the other overload get no transform
                // from this overload.
                if ((shape.AutoShapeType == Presentation.AutoShapeType.Oval && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureAccentList) || (shape.AutoShapeType == Presentation.AutoShapeType.Rectangle && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.StackedList))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
                }
                else if ((shape.AutoShapeType == Presentation.AutoShapeType.Oval && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.IncreasingCircleProcess) || (shape.AutoShapeType == Presentation.AutoShapeType.Chord && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PieProcess) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.GroupedList && !hasLine) || (fillColor == "lt1" && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PictureStrips))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
                }
                else if ((shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ContinuousPictureList && shape.AutoShapeType == Presentation.AutoShapeType.Oval) || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PictureStrips && colorName == "accent1") || (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.VerticalPictureList && shapeName == "PictureShape"))
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 50000);
                }
                else if (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.ContinuousPictureList && shape.AutoShapeType == Presentation.AutoShapeType.LeftRightArrow)
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 60000);
                }
                shape.Fill.FillType = FillType.Solid;
                ColorObject.SetColor(ColorType.SchemeColor, fillColor);
                ((SolidFill)shape.Fill.SolidFill).SetColorObject(ColorObject);
            }
            else
            {
                shape.Fill.FillType = FillType.None;
            }
            if (hasLine)
            {
                // Outline width starts at 12700 and is halved to 6350 for PictureStrips shapes
                // filled lt1, as in the previous overload.
                int Width = 12700;
                shape.HasLineProperties = hasLine;
                shape.LineFormat.Fill.FillType = FillType.Solid;
                ColorObject = new ColorObject(useasForeground: true);
                // Only BendingPictureAccentList ovals get outline transforms, and their outline is
                // forced to accent1.
                if (shape.AutoShapeType == Presentation.AutoShapeType.Oval && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureAccentList)
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
                    lineColor = "accent1";
                }
                ColorObject.SetColor(ColorType.SchemeColor, lineColor);
                ((SolidFill)shape.LineFormat.Fill.SolidFill).SetColorObject(ColorObject);
                if (fillColor == "lt1" && shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.PictureStrips)
                {
                    Width = 6350;
                }
                ((Syncfusion.Presentation.Drawing.LineFormat)shape.LineFormat).SetWidth(Width);
                shape.LineFormat.DashStyle = LineDashStyle.Solid;
                shape.LineFormat.LineJoinType = LineJoinType.Miter;
            }
            else
            {
                // Clears the outline when hasLine is false. This uses else rather than an early
                // return, with the same effect: width, dash style and joins are left untouched.
                shape.LineFormat.Fill.FillType = FillType.None;
            }
        }
        /// <summary>
        /// The layout rules are replaced by the isTransparent flag and the shape's rotation. Scheme
        /// colour names still come from the caller.
        /// </summary>
        private static void SetShapeFillAndLineProperties(SmartArtShape shape, bool hasLine, bool hasFill, string colorName, bool isTransparent)
        {
            ColorObject ColorObject = new ColorObject(useasForeground: true);
            string lineColor = "lt1";
            string fillColor = colorName;
            // Uses the non-short-circuit |, so both operands are evaluated, which changes nothing
            // for these two bool tests. A transparent shape gets an accent1 outline whatever
            // colorName is.
            if ((colorName == "lt1") | isTransparent)
            {
                lineColor = "accent1";
            }
            if (hasFill)
            {
                // Transparent fills get alpha 90000 then tint 40000 and skip the rotation test
                // entirely.
                if (isTransparent)
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
                }
                else if (shape.ShapeFrame.Rotation == 0)
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 50000);
                }
                shape.Fill.FillType = FillType.Solid;
                ColorObject.SetColor(ColorType.SchemeColor, fillColor);
                ((SolidFill)shape.Fill.SolidFill).SetColorObject(ColorObject);
            }
            else
            {
                shape.Fill.FillType = FillType.None;
            }
            if (hasLine)
            {
                shape.HasLineProperties = hasLine;
                shape.LineFormat.Fill.FillType = FillType.Solid;
                ColorObject = new ColorObject(useasForeground: true);
                // Reapplies accent1, repeating the choice made at the top, and gives the outline
                // the same transforms as the fill.
                if (isTransparent)
                {
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Alpha, 90000);
                    ColorObject.ColorTransFormCollection.AddColorTransForm(ColorMode.Tint, 40000);
                    lineColor = "accent1";
                }
                ColorObject.SetColor(ColorType.SchemeColor, lineColor);
                ((SolidFill)shape.LineFormat.Fill.SolidFill).SetColorObject(ColorObject);
                ((Syncfusion.Presentation.Drawing.LineFormat)shape.LineFormat).SetWidth(12700);
                // Outline width is fixed at 12700 for every shape; this overload has no
                // PictureStrips halving.
                shape.LineFormat.DashStyle = LineDashStyle.Solid;
                shape.LineFormat.LineJoinType = LineJoinType.Miter;
            }
            else
            {
                // Without an outline, the line fill becomes None and the other line settings are
                // left as they were.
                shape.LineFormat.Fill.FillType = FillType.None;
            }
        }
    }
}

/*
 * Builds the default drawing shapes of a SmartArt diagram from its layout type.
 * InitializeDrawingShapes refreshes the data model's shape collection, then hands the diagram to
 * the one per-layout initializer that matches its SmartArtType. Each shown initializer returns at
 * once unless the shared static _created flag is set. Otherwise it calls a layout-specific helper
 * once per shape, with a fixed shape kind and fixed position and size values. Every shown helper
 * creates a new SmartArtShape, sets its geometry and lock flags through SetShapeProperties, links
 * it to a node (or to none when the node is null) through InitializeParagraphAndGenerateGuid, and
 * stores it in DataModel.SmartArtShapeCollection under the key that call returns. Decorative
 * shapes pass a null node, while text-bearing shapes index _nodeCollection or its ChildNodes
 * directly, so the diagram must already hold every node a layout reads.
 */
namespace Syncfusion.Presentation.SmartArtImplementation
{
    #region Using Directives
    using Syncfusion.Presentation.Drawing;
    using Syncfusion.Drawing; using Syncfusion.Presentation.TextShape; 
    using Syncfusion.Presentation.SlideImplementation;
    using Syncfusion.Presentation.Collections;
    using Syncfusion.Presentation.Collections.Generic;
    #endregion

	internal partial class SmartArt : Shape, ISmartArt
	{
        /// <summary>
        /// Initializes the default values of SmartArtShape properties.
        /// </summary>
        internal void InitializeDrawingShapes()
        {
            // The refresh runs before the switch, so it happens for every SmartArtType. That
            // includes a type with no case below, which then gets no default shapes added here.
            _dataModel.RefreshSmartArtShapeCollection();
            // Exactly one initializer runs, chosen by the data model's SmartArtType, and each
            // receives this diagram so it can read the nodes and the data model itself. There is
            // no default branch, so an unlisted type leaves the collection as the refresh left it.
            switch (_dataModel.SmartArtType)
            {
                case SmartArtType.BasicBlockList:
                    InitializeDefaultPropertiesForBasicBlockList(this);
                    break;
                case SmartArtType.AlternatingHexagons:
                    InitializeDefaultPropertiesForAlternatingHexagons(this);
                    break;
                case SmartArtType.PictureCaptionList:
                    InitializeDefaultPropertiesForPictureCaptionList(this);
                    break;
                case SmartArtType.LinedList:
                    InitializeDefaultPropertiesForLinedList(this);
                    break;
                case SmartArtType.VerticalBulletList:
                    InitializeDefaultPropertiesForVerticalBulletList(this);
                    break;
                case SmartArtType.VerticalBoxList:
                    InitializeDefaultPropertiesForVerticalBoxList(this);
                    break;
                case SmartArtType.HorizontalBulletList:
                    InitializeDefaultPropertiesForHorizontalBulletList(this);
                    break;
                case SmartArtType.SquareAccentList:
                    InitializeDefaultPropertiesForSquareAccentList(this);
                    break;
                case SmartArtType.PictureAccentList:
                    InitializeDefaultPropertiesForPictureAccentList(this);
                    break;
                case SmartArtType.BendingPictureAccentList:
                    InitializeDefaultPropertiesForBendingPictureAccentList(this);
                    break;
                case SmartArtType.StackedList:
                    InitializeDefaultPropertiesForStackedList(this);
                    break;
                case SmartArtType.IncreasingCircleProcess:
                    InitializeDefaultPropertiesForIncreasingCircleProcess(this);
                    break;
                case SmartArtType.PieProcess:
                    InitializeDefaultPropertiesForPieProcess(this);
                    break;
                case SmartArtType.DetailedProcess:
                    InitializeDefaultPropertiesForDetailedProcess(this);
                    break;
                case SmartArtType.GroupedList:
                    InitializeDefaultPropertiesForGroupedList(this);
                    break;
                case SmartArtType.HorizontalPictureList:
                    InitializeDefaultPropertiesForHorizontalPictureList(this);
                    break;
                case SmartArtType.ContinuousPictureList:
                    InitializeDefaultPropertiesForContinuousPictureList(this);
                    break;
                case SmartArtType.PictureStrips:
                    InitializeDefaultPropertiesForPictureStrips(this);
                    break;
                case SmartArtType.VerticalPictureList:
                    InitializeDefaultPropertiesForVerticalPictureList(this);
                    break;
                case SmartArtType.AlternatingPictureBlocks:
                    InitializeDefaultPropertiesForAlternatingPictureBlocks(this);
                    break;
                case SmartArtType.VerticalPictureAccentList:
                    InitializeDefaultPropertiesForVerticalPictureAccentList(this);
                    break;
                case SmartArtType.TitledPictureAccentList:
                    InitializeDefaultPropertiesForTitledPictureAccentList(this);
                    break;
                case SmartArtType.VerticalBlockList:
                    InitializeDefaultPropertiesForVerticalBlockList(this);
                    break;
                case SmartArtType.VerticalChevronList:
                    InitializeDefaultPropertiesForVerticalChevronList(this);
                    break;
                case SmartArtType.VerticalAccentList:
                    InitializeDefaultPropertiesForVerticalAccentList(this);
                    break;
                case SmartArtType.VerticalArrowList:
                    InitializeDefaultPropertiesForVerticalArrowList(this);
                    break;
                case SmartArtType.TrapezoidList:
                    InitializeDefaultPropertiesForTrapezoidList(this);
                    break;
                case SmartArtType.DescendingBlockList:
                    InitializeDefaultPropertiesForDescendingBlockList(this);
                    break;
                case SmartArtType.TableList:
                    InitializeDefaultPropertiesForTableList(this);
                    break;
                case SmartArtType.SegmentedProcess:
                    InitializeDefaultPropertiesForSegmentedProcess(this);
                    break;
                case SmartArtType.VerticalCurvedList:
                    InitializeDefaultPropertiesForVerticalCurvedList(this);
                    break;
                case SmartArtType.PyramidList:
                    InitializeDefaultPropertiesForPyramidList(this);
                    break;
                case SmartArtType.TargetList:
                    InitializeDefaultPropertiesForTargetList(this);
                    break;
                case SmartArtType.VerticalCircleList:
                    InitializeDefaultPropertiesForVerticalCircleList(this);
                    break;
                case SmartArtType.TableHierarchy:
                    InitializeDefaultPropertiesForTableHierarchy(this);
                    break;
                case SmartArtType.BasicProcess:
                    InitializeDefaultPropertiesForBasicProcess(this);
                    break;
                case SmartArtType.StepUpProcess:
                    InitializeDefaultPropertiesForStepUpProcess(this);
                    break;
                case SmartArtType.StepDownProcess:
                    InitializeDefaultPropertiesForStepDownProcess(this);
                    break;
                case SmartArtType.AccentProcess:
                    InitializeDefaultPropertiesForAccentProcess(this);
                    break;
                case SmartArtType.AlternatingFlow:
                    InitializeDefaultPropertiesForAlternatingFlow(this);
                    break;
                case SmartArtType.ContinuousBlockProcess:
                    InitializeDefaultPropertiesForContinuousBlockProcess(this);
                    break;
                case SmartArtType.IncreasingArrowsProcess:
                    InitializeDefaultPropertiesForIncreasingArrowProcess(this);
                    break;
                case SmartArtType.ContinuousArrowProcess:
                    InitializeDefaultPropertiesForContinuousArrowProcess(this);
                    break;
                case SmartArtType.ProcessArrows:
                    InitializeDefaultPropertiesForProcessArrows(this);
                    break;
                case SmartArtType.CircleAccentTimeLine:
                    InitializeDefaultPropertiesForCircleAccentTimeLine(this);
                    break;
                case SmartArtType.BasicTimeLine:
                    InitializeDefaultPropertiesForBasicTimeLine(this);
                    break;
                case SmartArtType.BasicChevronProcess:
                    InitializeDefaultPropertiesForBasicChevronProcess(this);
                    break;
                case SmartArtType.ClosedChevronProcess:
                    InitializeDefaultPropertiesForClosedChevronProcess(this);
                    break;
                case SmartArtType.ChevronList:
                    InitializeDefaultPropertiesForChevronList(this);
                    break;
                case SmartArtType.SubStepProcess:
                    InitializeDefaultPropertiesForSubStepProcess(this);
                    break;
                case SmartArtType.PhasedProcess:
                    InitializeDefaultPropertiesForPhasedProcess(this);
                    break;
                case SmartArtType.RandomToResultProcess:
                    InitializeDefaultPropertiesForRandomToResultProcess(this);
                    break;
                case SmartArtType.StaggeredProcess:
                    InitializeDefaultPropertiesForStaggeredProcess(this);
                    break;
                case SmartArtType.ProcessList:
                    InitializeDefaultPropertiesForProcessList(this);
                    break;
                case SmartArtType.CircleArrowProcess:
                    InitializeDefaultPropertiesForCircleArrowProcess(this);
                    break;
                case SmartArtType.BasicBendingProcess:
                    InitializeDefaultPropertiesForBasicBendingProcess(this);
                    break;
                case SmartArtType.VerticalBendingProcess:
                    InitializeDefaultPropertiesForVerticalBendingProcess(this);
                    break;
                case SmartArtType.AscendingPictureAccentprocess:
                    InitializeDefaultPropertiesForAscendingPictureAccentProcess(this);
                    break;
                case SmartArtType.UpwardArrow:
                    InitializeDefaultPropertiesForUpwardArrow(this);
                    break;
                case SmartArtType.DescendingProcess:
                    InitializeDefaultPropertiesForDescendingProcess(this);
                    break;
                case SmartArtType.CircularBendingProcess:
                    InitializeDefaultPropertiesForCircularBendingProcess(this);
                    break;
                case SmartArtType.Equation:
                    InitializeDefaultPropertiesForEquation(this);
                    break;
                case SmartArtType.VerticalEquation:
                    InitializeDefaultPropertiesForVerticalEquation(this);
                    break;
                case SmartArtType.Funnel:
                    InitializeDefaultPropertiesForFunnel(this);
                    break;
                case SmartArtType.Gear:
                    InitializeDefaultPropertiesForGear(this);
                    break;
                case SmartArtType.ArrowRibbon:
                    InitializeDefaultPropertiesForArrowRibbon(this);
                    break;
                case SmartArtType.OpposingArrows:
                    InitializeDefaultPropertiesForOpposingArrows(this);
                    break;
                case SmartArtType.ConvergingArrows:
                    InitializeDefaultPropertiesForConvergingArrows(this);
                    break;
                case SmartArtType.DivergingArrows:
                    InitializeDefaultPropertiesForDivergingArrows(this);
                    break;
                case SmartArtType.RepeatingBendingProcess:
                    InitializeDefaultPropertiesForRepeatingBendingProcess(this);
                    break;
                case SmartArtType.VerticalProcess:
                    InitializeDefaultPropertiesForVerticalProcess(this);
                    break;
                case SmartArtType.BasicCycle:
                    InitializeDefaultPropertiesForBasicCycle(this);
                    break;
                case SmartArtType.TextCycle:
                    InitializeDefaultPropertiesForTextCycle(this);
                    break;
                case SmartArtType.BlockCycle:
                    InitializeDefaultPropertiesForBlockCycle(this);
                    break;
                case SmartArtType.NondirectionalCycle:
                    InitializeDefaultPropertiesForNondirectionalCycle(this);
                    break;
                case SmartArtType.ContinuousCycle:
                    InitializeDefaultPropertiesForContinuousCycle(this);
                    break;
                case SmartArtType.MultiDirectionalCycle:
                    InitializeDefaultPropertiesForMultiDirectionalCycle(this);
                    break;
                case SmartArtType.SegmentedCycle:
                    InitializeDefaultPropertiesForSegmentedCycle(this);
                    break;
                case SmartArtType.BasicPie:
                    InitializeDefaultPropertiesForBasicPie(this);
                    break;
                case SmartArtType.RadialCycle:
                    InitializeDefaultPropertiesForRadialCycle(this);
                    break;
                case SmartArtType.BasicRadial:
                    InitializeDefaultPropertiesForBasicRadial(this);
                    break;
                case SmartArtType.DivergingRadial:
                    InitializeDefaultPropertiesForDivergingRadial(this);
                    break;
                case SmartArtType.RadialVenn:
                    InitializeDefaultPropertiesForRadialVenn(this);
                    break;
                case SmartArtType.RadialCluster:
                    InitializeDefaultPropertiesForRadialCluster(this);
                    break;
                case SmartArtType.OrganizationChart:
                    InitializeDefaultPropertiesForOrganizationChart(this);
                    break;
                case SmartArtType.NameAndTitleOrganizationChart:
                    InitializeDefaultPropertiesForNameAndTitleOrganizationChart(this);
                    break;
                case SmartArtType.HalfCircleOrganizationChart:
                    InitializeDefaultPropertiesForHalfCircleOrganizationChart(this);
                    break;
                case SmartArtType.CirclePictureHierarchy:
                    InitializeDefaultPropertiesForCirclePictureHierarchy(this);
                    break;
                case SmartArtType.Hierarchy:
                    InitializeDefaultPropertiesForHierarchy(this);
                    break;
                case SmartArtType.LabeledHierarchy:
                    InitializeDefaultPropertiesForLabeledHierarchy(this);
                    break;
                case SmartArtType.HorizontalOrganizationChart:
                    InitializeDefaultPropertiesForHorizontalOrganizationChart(this);
                    break;
                case SmartArtType.HorizontalMulti_levelHierarchy:
                    InitializeDefaultPropertiesForHorizontalMultiLevelHierarchy(this);
                    break;
                case SmartArtType.HorizontalHierarchy:
                    InitializeDefaultPropertiesForHorizontalHierarchy(this);
                    break;
                case SmartArtType.HorizontalLabeledHierarchy:
                    InitializeDefaultPropertiesForHorizontalLabeledHierarchy(this);
                    break;
                case SmartArtType.Balance:
                    InitializeDefaultPropertiesForBalance(this);
                    break;
                case SmartArtType.CircleRelationship:
                    InitializeDefaultPropertiesForCircleRelationship(this);
                    break;
                case SmartArtType.HexagonCluster:
                    InitializeDefaultPropertiesForHexagonCluster(this);
                    break;
                case SmartArtType.OpposingIdeas:
                    InitializeDefaultPropertiesForOpposingIdeas(this);
                    break;
                case SmartArtType.PlusAndMinus:
                    InitializeDefaultPropertiesForPlusAndMinus(this);
                    break;
                case SmartArtType.ReverseList:
                    InitializeDefaultPropertiesForReverseList(this);
                    break;
                case SmartArtType.CounterBalanceArrows:
                    InitializeDefaultPropertiesForCounterBalanceArrows(this);
                    break;
                case SmartArtType.SegmentedPyramid:
                    InitializeDefaultPropertiesForSegmentedPyramid(this);
                    break;
                case SmartArtType.NestedTarget:
                    InitializeDefaultPropertiesForNestedTarget(this);
                    break;
                case SmartArtType.ConvergingRadial:
                    InitializeDefaultPropertiesForConvergingRadial(this);
                    break;
                case SmartArtType.RadialList:
                    InitializeDefaultPropertiesForRadialList(this);
                    break;
                case SmartArtType.BasicTarget:
                    InitializeDefaultPropertiesForBasicTarget(this);
                    break;
                case SmartArtType.BasicVenn:
                    InitializeDefaultPropertiesForBasicVenn(this);
                    break;
                case SmartArtType.LinearVenn:
                    InitializeDefaultPropertiesForLinearVenn(this);
                    break;
                case SmartArtType.StackedVenn:
                    InitializeDefaultPropertiesForStackedVenn(this);
                    break;
                case SmartArtType.HierarchyList:
                    InitializeDefaultPropertiesForHierarchyList(this);
                    break;
                case SmartArtType.BasicMatrix:
                    InitializeDefaultPropertiesForBasicMartrix(this);
                    break;
                case SmartArtType.TitledMatrix:
                    InitializeDefaultPropertiesForTitledMatrix(this);
                    break;
                case SmartArtType.GridMatrix:
                    InitializeDefaultPropertiesForGridMatrix(this);
                    break;
                case SmartArtType.CycleMatrix:
                    InitializeDefaultPropertiesForCycleMatrix(this);
                    break;
                case SmartArtType.AccentedPicture:
                    InitializeDefaultPropertiesForAccentedPicture(this);
                    break;
                case SmartArtType.CircularPictureCallOut:
                    InitializeDefaultPropertiesForCircularPictureCallOut(this);
                    break;
                case SmartArtType.SnapshotPictureList:
                    InitializeDefaultPropertiesForSnapshotPictureList(this);
                    break;
                case SmartArtType.SpiralPicture:
                    InitializeDefaultPropertiesForSpiralPicture(this);
                    break;
                case SmartArtType.CaptionedPictures:
                    InitializeDefaultPropertiesForCaptionedPictues(this);
                    break;
                case SmartArtType.BendingPictureCaption:
                    InitializeDefaultPropertiesForBendingPictureCaption(this);
                    break;
                case SmartArtType.BendingPictureSemiTransparentText:
                    InitializeDefaultPropertiesForBendingPictureSemiTransparentText(this);
                    break;
                case SmartArtType.BendingPictureBlocks:
                    InitializeDefaultPropertiesForBendingPictureBlocks(this);
                    break;
                case SmartArtType.BendingPictureCaptionList:
                    InitializeDefaultPropertiesForBendingPictureCaptionList(this);
                    break;
                case SmartArtType.TitledPictureBlocks:
                    InitializeDefaultPropertiesForTitledPictureBlocks(this);
                    break;
                case SmartArtType.PictureGrid:
                    InitializeDefaultPropertiesForPictureGrid(this);
                    break;
                case SmartArtType.PictureAccentBlocks:
                    InitializeDefaultPropertiesForPictureAccentBlocks(this);
                    break;
                case SmartArtType.AlternatingPictureCircles:
                    InitializeDefaultPropertiesForAlternatingPictureCircles(this);
                    break;
                case SmartArtType.TitlePictureLineup:
                    InitializeDefaultPropertiesForTitlePictureLineup(this);
                    break;
                case SmartArtType.PictureLineUp:
                    InitializeDefaultPropertiesForPictureLineUp(this);
                    break;
                case SmartArtType.FramedTextPicture:
                    InitializeDefaultPropertiesForFramedTextPicture(this);
                    break;
                case SmartArtType.BubblePictureList:
                    InitializeDefaultPropertiesForBubblePictureList(this);
                    break;
                case SmartArtType.PictureAccentProcess:
                    InitializeDefaultPropertiesForPictureAccentProcess(this);
                    break;
                case SmartArtType.BasicPyramid:
                    InitializeDefaultPropertiesForBasicPyramid(this);
                    break;
                case SmartArtType.InvertedPyramid:
                    InitializeDefaultPropertiesForInvertedPyramid(this);
                    break;
            }
        }
        /// <summary>
        /// Lays out three stacked trapezoid rows, widest at the top: widths 8128000, 5418666 and
        /// 2709333 at x 0, 1354666 and 2709333. Each row is 1806222 high, at y 0, 1806222 and
        /// 3612444. Every row is centred on x 4064000; for example, 1354666 + 5418666 / 2 =
        /// 4064000.
        /// </summary>
        private static void InitializeDefaultPropertiesForInvertedPyramid(SmartArt m)
        {
            // Because this method is static, _created must be a static member, so this check is
            // shared by all SmartArt instances. When it is false the layout adds no shapes at all.
            if (!_created)
                return;
            // Nodes 0, 1 and 2 are indexed directly, so the diagram must hold at least three
            // nodes. Node i gets row i, counting from the top.
            SetDefaultPropertiesForInvertedPyramid(m._nodeCollection[0], AutoShapeType.Trapezoid, 0, 0, 8128000, 1806222, m);
            SetDefaultPropertiesForInvertedPyramid(m._nodeCollection[1], AutoShapeType.Trapezoid, 1354666, 1806222, 5418666, 1806222, m);
            SetDefaultPropertiesForInvertedPyramid(m._nodeCollection[2], AutoShapeType.Trapezoid, 2709333, 3612444, 2709333, 1806222, m);
        }
        /// <summary>
        /// The parameters named x1, y1, x2, y2 fill the same SetShapeProperties slots as x, y, cx,
        /// cy in the other helpers, and the values passed show the last two act as width and
        /// height. The bottom row starts at x 2709333 with x2 2709333, which would leave it no
        /// width if x2 were a right edge.
        /// </summary>
        private static void SetDefaultPropertiesForInvertedPyramid(ISmartArtNode node, AutoShapeType shape, int x1, int y1, int x2, int y2, SmartArt smartArt)
        {
            var autoSmartArtShape = new SmartArtShape(smartArt);
            // The adj guide is added before SetShapeProperties, with the same value in both
            // pyramid layouts. Apart from position, size and rotation, it is the only per-shape
            // geometry setting these helpers apply.
            autoSmartArtShape.GetGuideList().Add("adj", "val 75000");
            // The fourth argument sits in the slot that the FramedTextPicture helper fills from
            // its rotation parameter. Here it is 10800000, against 0 in the basic pyramid; besides
            // the order of widths, this is the only geometric difference between the two layouts.
            // The trailing true flags occupy the lockText and lockTextRotation slots used by the
            // other helpers.
            SetShapeProperties(autoSmartArtShape, false, false, 10800000, x1, y1, x2, y2, shape, false, true, true);
            // The call receives the already configured shape together with its node. Its return
            // value is the only key under which the shape is stored.
            var guid = InitializeParagraphAndGenerateGuid(node, autoSmartArtShape);
            // Shapes live in the data model's collection rather than in a field of this class, so
            // other code reaches them through DataModel.
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, autoSmartArtShape);
        }

        /// <summary>
        /// Mirror of the inverted pyramid, with the same row heights and y offsets, but the widths
        /// grow downward: 2709333, 5418666 and 8128000 at x 2709333, 1354666 and 0. Every row is
        /// centred on about x 4064000 (2709333 + 2709333 / 2). Node 0 gets the narrow top row.
        /// </summary>
        private static void InitializeDefaultPropertiesForBasicPyramid(SmartArt m)
        {
            if (!_created)
                return;
            SetDefaultPropertiesForBasicPyramid(m._nodeCollection[0], AutoShapeType.Trapezoid, 2709333, 0, 2709333, 1806222, m);
            SetDefaultPropertiesForBasicPyramid(m._nodeCollection[1], AutoShapeType.Trapezoid, 1354666, 1806222, 5418666, 1806222, m);
            SetDefaultPropertiesForBasicPyramid(m._nodeCollection[2], AutoShapeType.Trapezoid, 0, 3612444, 8128000, 1806222, m);
        }
        /// <summary>
        /// Matches the inverted-pyramid helper except that it passes rotation 0. A change to the
        /// adj guide or the lock flags has to be made in both helpers to keep the two layouts
        /// consistent.
        /// </summary>
        private static void SetDefaultPropertiesForBasicPyramid(ISmartArtNode node, AutoShapeType shape, int x1, int y1, int x2, int y2, SmartArt smartArt)
        {
            var autoSmartArtShape = new SmartArtShape(smartArt);
            autoSmartArtShape.GetGuideList().Add("adj", "val 75000");
            SetShapeProperties(autoSmartArtShape, false, false, 0, x1, y1, x2, y2, shape, false, true, true);
            var guid = InitializeParagraphAndGenerateGuid(node, autoSmartArtShape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, autoSmartArtShape);
        }
        /// <summary>
        /// Builds three caption rectangles for nodes 0 to 2, followed by ten node-less ovals and
        /// donuts that form the bubble cluster. The last argument sets the default style per shape.
        /// Each oval passed false sits inside a larger oval passed true at about the same centre.
        /// For example, the one at x 4072127 with width 898144 lies inside the one at 4011980 with
        /// width 1018438, inset by 60147 on each side (1018438 − 898144 = 2 × 60147).
        /// </summary>
        private static void InitializeDefaultPropertiesForBubblePictureList(SmartArt m)
        {
            if (!_created)
                return;
            // Only these three shapes carry nodes. Their x values, 0, 5240121 and 5133644, place
            // the captions on both sides of the bubble cluster.
            SetDefaultPropertiesForBubblePictureList(m._nodeCollection[0], AutoShapeType.Rectangle, 0, 1452217, 2887878, 937768, true, m);
            SetDefaultPropertiesForBubblePictureList(m._nodeCollection[1], AutoShapeType.Rectangle, 5240121, 2880666, 2887878, 898229, true, m);
            SetDefaultPropertiesForBubblePictureList(m._nodeCollection[2], AutoShapeType.Rectangle, 5133644, 1452217, 2887878, 1167901, true, m);
            // From here on the node is null, so these shapes are linked to no node. Each one is
            // still stored under the key that InitializeParagraphAndGenerateGuid returns.
            SetDefaultPropertiesForBubblePictureList(null, AutoShapeType.Oval, 1924710, 2452841, 1945843, 1946164, true, m);
            SetDefaultPropertiesForBubblePictureList(null, AutoShapeType.Donut, 3165855, 1019661, 577900, 577530, true, m);
            SetDefaultPropertiesForBubblePictureList(null, AutoShapeType.Oval, 1999487, 2527524, 1797100, 1796797, false, m);
            SetDefaultPropertiesForBubblePictureList(null, AutoShapeType.Oval, 4011980, 2820513, 1018438, 1018196, true, m);
            SetDefaultPropertiesForBubblePictureList(null, AutoShapeType.Oval, 4072127, 2880666, 898144, 898229, false, m);
            SetDefaultPropertiesForBubblePictureList(null, AutoShapeType.Oval, 3613708, 1383278, 1305356, 1305778, true, m);
            SetDefaultPropertiesForBubblePictureList(null, AutoShapeType.Donut, 4705299, 1062578, 427532, 427825, true, m);
            SetDefaultPropertiesForBubblePictureList(null, AutoShapeType.Donut, 5133644, 3843103, 321056, 320699, true, m);
            SetDefaultPropertiesForBubblePictureList(null, AutoShapeType.Oval, 3682796, 1452217, 1167993, 1167901, false, m);
            SetDefaultPropertiesForBubblePictureList(null, AutoShapeType.Oval, 3682796, 1452217, 1167993, 1167901, false, m);
        }
        /// <summary>
        /// Unlike the other helpers shown, this one forwards isDefaultStyle to a longer
        /// SetShapeProperties overload, so the style choice is made shape by shape.
        /// </summary>
        private static void SetDefaultPropertiesForBubblePictureList(ISmartArtNode node, AutoShapeType shape, int x, int y, int cx, int cy, bool isDefaultStyle, SmartArt smartArt)
        {
            var autoSmartArtShape = new SmartArtShape(smartArt);
            var lockTextRotation = true;
            var lockText = true;
            // The text locks depend on shape kind alone, but the layout passes a node only with
            // rectangles. The three caption rectangles therefore get both flags false, while every
            // oval and donut keeps them true.
            if (shape == AutoShapeType.Rectangle)
            {
                lockTextRotation = false;
                lockText = false;
            }
            SetShapeProperties(autoSmartArtShape, false, false, 0, x, y, cx, cy, shape, false, lockText, lockTextRotation, isDefaultStyle);
            var guid = InitializeParagraphAndGenerateGuid(node, autoSmartArtShape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, autoSmartArtShape);
        }
        /// <summary>
        /// Places one node-less rectangle at the left, a larger rectangle for node 0 to its right,
        /// and four HalfFrame shapes around the corners of the node rectangle. The node rectangle
        /// spans x 3265017 to 7705343 and y 2252036 to 4994747. The first frame covers x
        /// 2873247–3939640 and y 1860603–2927272, so it overlaps the top-left corner; the other
        /// three take the remaining corners.
        /// </summary>
        private static void InitializeDefaultPropertiesForFramedTextPicture(SmartArt m)
        {
            if (!_created)
                return;
            SetDefaultPropertiesForFramedTextPicture(null, AutoShapeType.Rectangle, 0, 31950, 3134156, 2089429, 0, m);
            // Only node 0 is used, so this layout needs just one node; the rectangle before it
            // passes null.
            SetDefaultPropertiesForFramedTextPicture(m._nodeCollection[0], AutoShapeType.Rectangle, 3265017, 2252036, 4440326, 2742711, 0, m);
            // The four frames share one size, and their rotations differ by multiples of 5400000
            // (0, 5400000, 16200000, 10800000). One HalfFrame geometry is thus reused at each
            // corner, turned differently each time.
            SetDefaultPropertiesForFramedTextPicture(null, AutoShapeType.HalfFrame, 2873247, 1860603, 1066393, 1066669, 0, m);
            SetDefaultPropertiesForFramedTextPicture(null, AutoShapeType.HalfFrame, 7061468, 1860740, 1066393, 1066669, 5400000, m);
            SetDefaultPropertiesForFramedTextPicture(null, AutoShapeType.HalfFrame, 2873110, 4320185, 1066393, 1066669, 16200000, m);
            SetDefaultPropertiesForFramedTextPicture(null, AutoShapeType.HalfFrame, 7061606, 4320047, 1066393, 1066669, 10800000, m);
        }
        /// <summary>
        /// Combines a node-based lock rule with guides that only some shape kinds receive. The
        /// rotation value is forwarded to SetShapeProperties unchanged.
        /// </summary>
        private static void SetDefaultPropertiesForFramedTextPicture(ISmartArtNode node, AutoShapeType shape, int x, int y, int cx, int cy, int rotation, SmartArt smartArt)
        {
            var autoSmartArtShape = new SmartArtShape(smartArt);
            var lockTextRotation = true;
            var lockText = true;
            // Both conditions are needed because the node-less left rectangle is also a Rectangle.
            // Testing the shape kind alone would set its lock flags to false too.
            if (shape == AutoShapeType.Rectangle && node != null)
            {
                lockTextRotation = false;
                lockText = false;
            }
            // Only HalfFrame shapes receive these guides, both with the same value and before
            // SetShapeProperties runs. Rectangles get no guides.
            if (shape == AutoShapeType.HalfFrame)
            {
                autoSmartArtShape.GetGuideList().Add("adj1", "val 25770");
                autoSmartArtShape.GetGuideList().Add("adj2", "val 25770");
            }
            SetShapeProperties(autoSmartArtShape, false, false, rotation, x, y, cx, cy, shape, false, lockText, lockTextRotation);
            var guid = InitializeParagraphAndGenerateGuid(node, autoSmartArtShape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, autoSmartArtShape);
        }
        /// <summary>
        /// Builds three columns. Each has a node-less square in the top row at y 2645, a thin line
        /// at the column's x, and a rectangle for a node in the bottom row. Squares are 2706687 on
        /// a side, so the top row ends at 2645 + 2706687 = 2709332 and the node rectangles start at
        /// 2709333. Each line is 5413375 high, ending at 5416020, exactly where the bottom-row
        /// rectangles end, so it runs beside both rows.
        /// </summary>
        private static void InitializeDefaultPropertiesForPictureLineUp(SmartArt m)
        {
            if (!_created)
                return;
            SetDefaultPropertiesForPictureLineUp(null, AutoShapeType.Rectangle, 3156, 2645, 2706687, 2706687, m);
            // Each line is added right after its column's square and shares that square's x and y.
            // Its width of 270 keeps it a narrow vertical strip.
            SetDefaultPropertiesForPictureLineUp(null, AutoShapeType.Line, 3156, 2645, 270, 5413375, m);
            SetDefaultPropertiesForPictureLineUp(null, AutoShapeType.Rectangle, 2710656, 2645, 2706687, 2706687, m);
            SetDefaultPropertiesForPictureLineUp(null, AutoShapeType.Line, 2710656, 2645, 270, 5413375, m);
            SetDefaultPropertiesForPictureLineUp(null, AutoShapeType.Rectangle, 5418155, 2645, 2706687, 2706687, m);
            SetDefaultPropertiesForPictureLineUp(null, AutoShapeType.Line, 5418155, 2645, 270, 5413375, m);

            // The node rectangles come after all decorative shapes. Nodes 0, 1 and 2 map to the
            // left, middle and right columns, so the layout needs at least three nodes.
            SetDefaultPropertiesForPictureLineUp(m._nodeCollection[0], AutoShapeType.Rectangle, 3156, 2709333, 2706687, 2706687, m);
            SetDefaultPropertiesForPictureLineUp(m._nodeCollection[1], AutoShapeType.Rectangle, 2710656, 2709333, 2706687, 2706687, m);
            SetDefaultPropertiesForPictureLineUp(m._nodeCollection[2], AutoShapeType.Rectangle, 5421312, 2711979, 2706687, 2706687, m);
        }
        /// <summary>
        /// Both text lock flags are set to false only for rectangles that have a node. The top-row
        /// squares and every line keep them true.
        /// </summary>
        private static void SetDefaultPropertiesForPictureLineUp(ISmartArtNode node, AutoShapeType shape, int x, int y, int cx, int cy, SmartArt smartArt)
        {
            var autoSmartArtShape = new SmartArtShape(smartArt);
            var lockTextRotation = true;
            var lockText = true;
            if (node != null && shape == AutoShapeType.Rectangle)
            {
                lockTextRotation = false;
                lockText = false;
            }
            SetShapeProperties(autoSmartArtShape, false, false, 0, x, y, cx, cy, shape, false, lockText, lockTextRotation);
            var guid = InitializeParagraphAndGenerateGuid(node, autoSmartArtShape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, autoSmartArtShape);
        }
        /// <summary>
        /// Builds three columns of four shapes: a line, a node-less picture rectangle, a title
        /// rectangle for a top-level node and, added last, a rectangle for that node's first child.
        /// The vertical stack lines up exactly. Titles run from y 248708 to 248708 + 492125 =
        /// 740833, where the lines start, and pictures span 888470 to 2881576. Child rectangles
        /// fill 2881577 to 5169958, which is also where each line (740833 + 4429125) ends.
        /// </summary>
        private static void InitializeDefaultPropertiesForTitlePictureLineup(SmartArt m)
        {
            if (!_created)
                return;
            // Lines are given zero width, making each a vertical rule. They sit at x 3968, 2833687
            // and 5663406, the same x values as the title rectangles for nodes 0, 1 and 2.
            SetDefaultPropertiesForTitlePictureLineup(null, AutoShapeType.Line, 3968, 740833, 0, 4429125, false, m);
            SetDefaultPropertiesForTitlePictureLineup(null, AutoShapeType.Rectangle, 126999, 888470, 2329473, 1993106, false, m);
            SetDefaultPropertiesForTitlePictureLineup(null, AutoShapeType.Line, 2833687, 740833, 0, 4429125, false, m);
            // Top-level nodes carry the column titles. isChildNode is false here, so the title
            // keeps both lock flags true and goes through InitializeDefaultFontColor.
            SetDefaultPropertiesForTitlePictureLineup(m._nodeCollection[0], AutoShapeType.Rectangle, 3968, 248708, 2460625, 492125, false, m);
            SetDefaultPropertiesForTitlePictureLineup(null, AutoShapeType.Rectangle, 2956718, 888470, 2329473, 1993106, false, m);
            SetDefaultPropertiesForTitlePictureLineup(null, AutoShapeType.Line, 5663406, 740833, 0, 4429125, false, m);
            SetDefaultPropertiesForTitlePictureLineup(m._nodeCollection[1], AutoShapeType.Rectangle, 2833687, 248708, 2460625, 492125, false, m);
            SetDefaultPropertiesForTitlePictureLineup(null, AutoShapeType.Rectangle, 5786437, 888470, 2329473, 1993106, false, m);
            SetDefaultPropertiesForTitlePictureLineup(m._nodeCollection[2], AutoShapeType.Rectangle, 5663406, 248708, 2460625, 492125, false, m);
            // Nodes 0 to 2 must each already have at least one child, since ChildNodes[0] is read
            // directly. These are the only calls that pass isChildNode as true.
            SetDefaultPropertiesForTitlePictureLineup(m._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 126999, 2881577, 2329473, 2288381, true, m);
            SetDefaultPropertiesForTitlePictureLineup(m._nodeCollection[1].ChildNodes[0], AutoShapeType.Rectangle, 2956718, 2881577, 2329473, 2288381, true, m);
            SetDefaultPropertiesForTitlePictureLineup(m._nodeCollection[2].ChildNodes[0], AutoShapeType.Rectangle, 5786437, 2881577, 2329473, 2288381, true, m);
        }
        /// <summary>
        /// isChildNode drives two separate decisions: which rectangles get their lock flags set to
        /// false, and which shapes skip the default font setup.
        /// </summary>
        private static void SetDefaultPropertiesForTitlePictureLineup(ISmartArtNode node, AutoShapeType shape, int x, int y, int cx, int cy, bool isChildNode, SmartArt smartArt)
        {
            var autoSmartArtShape = new SmartArtShape(smartArt);
            var lockTextRotation = true;
            var lockText = true;
            // Only child rectangles get both flags false. Title rectangles, picture rectangles and
            // lines all keep them true.
            if (isChildNode && shape == AutoShapeType.Rectangle)
            {
                lockTextRotation = false;
                lockText = false;
            }
            SetShapeProperties(autoSmartArtShape, false, false, 0, x, y, cx, cy, shape, false, lockText, lockTextRotation);
            var guid = InitializeParagraphAndGenerateGuid(node, autoSmartArtShape);
            // This runs for every shape passed with isChildNode false, including the node-less
            // lines and picture rectangles, not only the titles. It comes after
            // InitializeParagraphAndGenerateGuid, so it works on the text body as that call left
            // it, and before the shape is stored.
            if (!isChildNode)
                InitializeDefaultFontColor(autoSmartArtShape.TextBody, HorizontalAlignment.Center, true, 2500);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, autoSmartArtShape);
        }
        /// <summary>
        /// Builds three stacked groups, each made of a donut ring, a side rectangle and a node
        /// oval, with a small connector in the gap below the first two. Groups step down by 2028015
        /// (y 3985, 2032000, 4060015). The oval at x 3535711 with width 1056577 and the donut at
        /// 3386655 with width 1354688 are both centred on about x 4064000. The side rectangle
        /// alternates between x 2065934 and 4396078.
        /// </summary>
        private static void InitializeDefaultPropertiesForAlternatingPictureCircles(SmartArt m)
        {
            if (!_created)
                return;
            SetDefaultPropertiesForAlternatingPictureCircles(null, AutoShapeType.Donut, 3386655, 3985, 1354688, 1354666, m);
            SetDefaultPropertiesForAlternatingPictureCircles(null, AutoShapeType.Rectangle, 2065934, 51397, 1665987, 1259819, m);
            // Each group's node oval is added after its ring and rectangle. Nodes 0, 1 and 2 take
            // the top, middle and bottom groups, so at least three nodes are needed.
            SetDefaultPropertiesForAlternatingPictureCircles(m._nodeCollection[0], AutoShapeType.Oval, 3535711, 153038, 1056577, 1056560, m);
            // Connectors sit between rings. The y value 1560656 lies below the first donut's
            // bottom edge at 3985 + 1354666 = 1358651 and above the second donut's top at 2032000.
            // No connector follows the third group.
            SetDefaultPropertiesForAlternatingPictureCircles(null, AutoShapeType.FlowChartConnector, 3929330, 1560656, 269339, 269339, m);
            SetDefaultPropertiesForAlternatingPictureCircles(null, AutoShapeType.Donut, 3386655, 2032000, 1354688, 1354666, m);
            SetDefaultPropertiesForAlternatingPictureCircles(null, AutoShapeType.Rectangle, 4396078, 2079412, 1665987, 1259819, m);
            SetDefaultPropertiesForAlternatingPictureCircles(m._nodeCollection[1], AutoShapeType.Oval, 3535711, 2181053, 1056577, 1056560, m);
            SetDefaultPropertiesForAlternatingPictureCircles(null, AutoShapeType.FlowChartConnector, 3929330, 3588671, 269339, 269339, m);
            SetDefaultPropertiesForAlternatingPictureCircles(null, AutoShapeType.Donut, 3386655, 4060015, 1354688, 1354666, m);
            SetDefaultPropertiesForAlternatingPictureCircles(null, AutoShapeType.Rectangle, 2065934, 4107427, 1665987, 1259819, m);
            SetDefaultPropertiesForAlternatingPictureCircles(m._nodeCollection[2], AutoShapeType.Oval, 3535711, 4209068, 1056577, 1056560, m);
        }
    }
}

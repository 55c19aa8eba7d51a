using Syncfusion.Drawing;
using Syncfusion.Presentation.Drawing;

using System;

namespace Syncfusion.Presentation.SmartArtImplementation
{
    internal partial class SmartArt
    {
        #region Methods

        #region Default Layout Settings methods

        private static void InitializeDefaultPropertiesForAscendingPictureAccentProcess(SmartArt smartArt)
        {
            if (!_created)
            {
                return;
            }

            // Returns before adding anything when _created is false, so the data model gets no
            // default shapes in that case.
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 2858087, 3064947, 194126, 194126, true, smartArt);
            // The ten small ovals are all 194126 EMU square and get no node, so they carry no user
            // text. Their keys come from InitializeParagraphAndGenerateGuid with a null node.
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 2688032, 3337468, 194126, 194126, true, smartArt);
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 2485364, 3573413, 194126, 194126, true, smartArt);
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 2727634, 322219, 194126, 194126, true, smartArt);
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 2986987, 167670, 194126, 194126, true, smartArt);
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 3245563, 13121, 194126, 194126, true, smartArt);
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 3504139, 167670, 194126, 194126, true, smartArt);
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 3763492, 322219, 194126, 194126, true, smartArt);
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 3245563, 339219, 194126, 194126, true, smartArt);
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 3245563, 665318, 194126, 194126, true, smartArt);
            // The two rounded rectangles hold the text of nodes 0 and 1, so this layout expects at
            // least two top-level nodes. The second sits 1769652 EMU right of the first and
            // 2196655 EMU higher (4282489 - 2085834), which gives the ascending step.
            SetDefaultPropertiesForAscendingPictureAccentProcess(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 1666152, 4282489, 4186915, 1123055, false, smartArt);
            // Each large oval is 1941262 by 1941134 EMU. It is placed to the left of and above the
            // text rectangle that follows it. It gets no node, so it has no text.
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 505276, 3182101, 1941262, 1941134, false, smartArt);
            SetDefaultPropertiesForAscendingPictureAccentProcess(
                smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 3435807, 2085834, 4186915, 1123055, false, smartArt);
            SetDefaultPropertiesForAscendingPictureAccentProcess(null, AutoShapeType.Oval, 2274932, 985446, 1941262, 1941134, false, smartArt);
        }

        /// <summary>
        /// Sets the default properties for each shape node added to the list.
        /// </summary>
        /// <param name="node">The node in the SmartArt.</param>
        /// <param name="autoShapeType">Type of the autoshape.</param>
        /// <param name="left">The left postion of the shape.</param>
        /// <param name="top">The top position of the shape.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <param name="applyTextArrange">Text Arrange option for the shape.</param>
        /// <param name="smartArt">The instance of the smartArt.</param>
        private static void SetDefaultPropertiesForAscendingPictureAccentProcess(ISmartArtNode node, AutoShapeType autoShapeType, int left,
            int top, int width, int height, bool applyTextArrange, SmartArt smartArt)
        {
            // Only the rounded rectangle, which holds node text, turns on autofit in the text
            // formatting. The ovals keep it off.
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool applyAutofit = false;
            if (autoShapeType == AutoShapeType.RoundedRectangle)
            {
                applyAutofit = true;
            }

            // Rotation is 0 for every shape in this layout. The caller's text-arrange flag is
            // passed through unchanged.
            SetShapeProperties(shape, false, false, 0, left, top, width, height, autoShapeType,
                false, true, true, applyTextArrange);

            //Initialize the last paraGraph
            Guid paragraphReference = InitializeParagraphAndGenerateGuid(node, shape);

            // Every shape gets centred default text formatting, including the ovals that have no
            // node. The last argument is this layout's own value, and each layout passes a
            // different one.
            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, applyAutofit, 4600);

            // The shape is stored under the Guid returned for its paragraph, which ties the shape
            // to its node's text in the data model.
            smartArt.DataModel.SmartArtShapeCollection.Add(paragraphReference, shape);
        }

        private static void InitializeDefaultPropertiesForVerticalBendingProcess(SmartArt smartArt)
        {
            if (!_created)
            {
                return;
            }

            // The connector rectangles are 199667 EMU thick. Rotations are in 60000ths of a
            // degree: 5400000 is 90°, 16200000 is 270°. Vertical connectors join boxes within a
            // column. The unrotated 2940820-wide ones cross between columns at the bends.
            SetDefaultPropertiesForVerticalBendingProcess(null, AutoShapeType.Rectangle, -374328, 1438591, 1654072, 199667, 5400000, smartArt);
            // Nodes 0 to 8 are indexed directly, so this layout expects at least nine top-level
            // nodes. Columns start at left 4087, 2954734 and 5905380, a step of about 2950647 EMU.
            // Rows start at top 379875, 2043774 and 3707672, a step of 1663899 EMU.
            SetDefaultPropertiesForVerticalBendingProcess(smartArt.Nodes[0], AutoShapeType.RoundedRectangle, 4087, 379875, 2218531, 1331118, 0, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(null, AutoShapeType.Rectangle, -374328, 3102489, 1654072, 199667, 5400000, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(smartArt.Nodes[1], AutoShapeType.RoundedRectangle, 4087, 2043774, 2218531, 1331118, 0, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(null, AutoShapeType.Rectangle, 457620, 3934438, 2940820, 199667, 0, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(smartArt.Nodes[2], AutoShapeType.RoundedRectangle, 4087, 3707672, 2218531, 1331118, 0, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(null, AutoShapeType.Rectangle, 2576317, 3102489, 1654072, 199667, 16200000, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(smartArt.Nodes[3], AutoShapeType.RoundedRectangle, 2954734, 3707672, 2218531, 1331118, 0, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(null, AutoShapeType.Rectangle, 2576317, 1438591, 1654072, 199667, 16200000, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(smartArt.Nodes[4], AutoShapeType.RoundedRectangle, 2954734, 2043774, 2218531, 1331118, 0, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(null, AutoShapeType.Rectangle, 3408266, 606641, 2940820, 199667, 0, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(smartArt.Nodes[5], AutoShapeType.RoundedRectangle, 2954734, 379875, 2218531, 1331118, 0, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(null, AutoShapeType.Rectangle, 5526964, 1438591, 1654072, 199667, 5400000, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(smartArt.Nodes[6], AutoShapeType.RoundedRectangle, 5905380, 379875, 2218531, 1331118, 0, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(null, AutoShapeType.Rectangle, 5526964, 3102489, 1654072, 199667, 5400000, smartArt);
            SetDefaultPropertiesForVerticalBendingProcess(smartArt.Nodes[7], AutoShapeType.RoundedRectangle, 5905380, 2043774, 2218531, 1331118, 0, smartArt);
            // The last box has no connector after it, so nine boxes share eight connectors.
            SetDefaultPropertiesForVerticalBendingProcess(smartArt.Nodes[8], AutoShapeType.RoundedRectangle, 5905380, 3707672, 2218531, 1331118, 0, smartArt);
        }

        /// <summary>
        /// Sets the default properties for each shape node added to the list.
        /// </summary>
        /// <param name="node">The node in the SmartArt.</param>
        /// <param name="autoShapeType">Type of the autoshape.</param>
        /// <param name="left">The left postion of the shape.</param>
        /// <param name="top">The top position of the shape.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <param name="smartArt">The instance of the smartArt.</param>
        private static void SetDefaultPropertiesForVerticalBendingProcess(ISmartArtNode node, AutoShapeType autoShapeType, int left,
            int top, int width, int height, int rotation, SmartArt smartArt)
        {
            // Only rounded rectangles, which carry node text, turn on autofit. Connectors keep it
            // off.
            bool applyAutofit = false;
            SmartArtShape shape = new SmartArtShape(smartArt);

            if (autoShapeType == AutoShapeType.RoundedRectangle)
            {
                applyAutofit = true;
                // In DrawingML a rounded rectangle's "adj" guide is a fraction of 100000 of the
                // shorter side. 10000 rounds the corners at 10%.
                shape.GetGuideList().Add("adj", "val 10000");
            }

            // Here autofit is also passed as the last flag, so connector rectangles get it false
            // and text boxes get it true.
            SetShapeProperties(shape, false, false, rotation, left, top, width, height, autoShapeType,
                false, true, true, applyAutofit);

            //Initialize the last paraGraph
            Guid paragraphReference = InitializeParagraphAndGenerateGuid(node, shape);

            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, applyAutofit, 5800);

            smartArt.DataModel.SmartArtShapeCollection.Add(paragraphReference, shape);
        }

        private static void InitializeDefaultPropertiesForRepeatingBendingProcess(SmartArt smartArt)
        {
            if (!_created)
            {
                return;
            }

            // All five shapes are plain rectangles bound to nodes 0 to 4, so at least five
            // top-level nodes are needed. They form two columns at left 1391205 and 4339669, with
            // rows stepping by about 1989614 EMU. The fifth box starts a third row in the first
            // column.
            SetDefaultPropertiesForRepeatingBendingProcess(smartArt.Nodes[0], AutoShapeType.Rectangle, 1391205, 582, 2397125, 1438275, smartArt);
            SetDefaultPropertiesForRepeatingBendingProcess(smartArt.Nodes[1], AutoShapeType.Rectangle, 4339669, 582, 2397125, 1438275, smartArt);
            SetDefaultPropertiesForRepeatingBendingProcess(smartArt.Nodes[2], AutoShapeType.Rectangle, 1391205, 1990196, 2397125, 1438275, smartArt);
            SetDefaultPropertiesForRepeatingBendingProcess(smartArt.Nodes[3], AutoShapeType.Rectangle, 4339669, 1990196, 2397125, 1438275, smartArt);
            SetDefaultPropertiesForRepeatingBendingProcess(smartArt.Nodes[4], AutoShapeType.Rectangle, 1391205, 3979809, 2397125, 1438275, smartArt);
        }

        /// <summary>
        /// Sets the default properties for each shape node added to the list.
        /// </summary>
        /// <param name="node">The node in the SmartArt.</param>
        /// <param name="autoShapeType">Type of the autoshape.</param>
        /// <param name="left">The left postion of the shape.</param>
        /// <param name="top">The top position of the shape.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <param name="smartArt">The instance of the smartArt.</param>
        private static void SetDefaultPropertiesForRepeatingBendingProcess(ISmartArtNode node, AutoShapeType autoShapeType, int left,
            int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);

            SetShapeProperties(shape, false, false, 0, left, top, width, height, autoShapeType,
                false, true, true);

            //Initialize the last paraGraph
            Guid paragraphReference = InitializeParagraphAndGenerateGuid(node, shape);

            // Autofit is always on here, because every shape in this layout carries node text.
            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 5100);

            smartArt.DataModel.SmartArtShapeCollection.Add(paragraphReference, shape);
        }

        private static void InitializeDefaultPropertiesForBasicBendingProcess(SmartArt smartArt)
        {
            if (!_created)
            {
                return;
            }

            // Boxes are 2135187 EMU wide at left 7143, 2996406 and 5985668, a step of 2989263 EMU.
            // The row then bends down to a second row at top 3136371, and that row runs right to
            // left.
            SetDefaultPropertiesForBasicBendingProcess(
                smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 7143, 1001183, 2135187, 1281112, 0, smartArt);
            // Arrows with no node sit in the gap between two boxes. This one spans 2330227 to
            // 2782886, inside the gap between 2142330 and 2996406.
            SetDefaultPropertiesForBasicBendingProcess(null, AutoShapeType.RightArrow, 2330227, 1376976, 452659, 529526, 0, smartArt);
            SetDefaultPropertiesForBasicBendingProcess(
                smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 2996406, 1001183, 2135187, 1281112, 0, smartArt);
            SetDefaultPropertiesForBasicBendingProcess(null, AutoShapeType.RightArrow, 5319490, 1376976, 452659, 529526, 0, smartArt);
            SetDefaultPropertiesForBasicBendingProcess(
                smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 5985668, 1001183, 2135187, 1281112, 0, smartArt);
            // 5400000 turns the arrow 90° so it points down from box 2 to box 3.
            SetDefaultPropertiesForBasicBendingProcess(null, AutoShapeType.RightArrow, 6826932, 2431759, 452659, 529526, 5400000, smartArt);
            SetDefaultPropertiesForBasicBendingProcess(
                smartArt._nodeCollection[3], AutoShapeType.RoundedRectangle, 5985668, 3136371, 2135187, 1281112, 0, smartArt);
            // 10800000 turns the arrow 180° so it points left from box 3 to box 4, along the
            // reversed second row.
            SetDefaultPropertiesForBasicBendingProcess(null, AutoShapeType.RightArrow, 5345112, 3512163, 452659, 529526, 10800000, smartArt);
            SetDefaultPropertiesForBasicBendingProcess(
                smartArt._nodeCollection[4], AutoShapeType.RoundedRectangle, 2996406, 3136370, 2135187, 1281112, 0, smartArt);
        }

        /// <summary>
        /// Sets the default properties for each shape node added to the list.
        /// </summary>
        /// <param name="node">The node in the SmartArt.</param>
        /// <param name="autoShapeType">Type of the autoshape.</param>
        /// <param name="left">The left postion of the shape.</param>
        /// <param name="top">The top position of the shape.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <param name="smartArt">The instance of smartArt.</param>
        private static void SetDefaultPropertiesForBasicBendingProcess(ISmartArtNode node, AutoShapeType autoShapeType, int left,
            int top, int width, int height, int rotation, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool applyAutofit = false;
            if (autoShapeType == AutoShapeType.RoundedRectangle)
            {
                // Rounded rectangles get 10% corner rounding and autofit. Every other shape in
                // this layout is a right arrow and takes the arrow branch.
                shape.GetGuideList().Add("adj", "val 10000");
                applyAutofit = true;
            }
            else
            {
                // For a right arrow, adj1 sets the shaft thickness and adj2 sets the head length,
                // each as a fraction of 100000. 60000 and 50000 mean 60% and 50%.
                shape.GetGuideList().Add("adj1", "val 60000");
                shape.GetGuideList().Add("adj2", "val 50000");
            }

            SetShapeProperties(shape, false, false, rotation, left, top, width, height, autoShapeType,
                false, true, true);

            //Initialize the last paraGraph
            Guid paragraphReference = InitializeParagraphAndGenerateGuid(node, shape);

            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, applyAutofit, 5500);

            smartArt.DataModel.SmartArtShapeCollection.Add(paragraphReference, shape);
        }

        private static void InitializeDefaultPropertiesForCircleArrowProcess(SmartArt smartArt)
        {
            if (!_created)
            {
                return;
            }

            // The circular arrow and block arc have no node and only draw the curved track. The
            // three text rectangles follow, so nodes 0 to 2 must exist.
            SetDefaultPropertiesForCircleArrowProcess(
                null, AutoShapeType.CircularArrow, 3122127, 0, 2608149, 2608546, smartArt);
            SetDefaultPropertiesForCircleArrowProcess(null, AutoShapeType.BlockArc, 3307759, 3176964, 2240804, 2241702, smartArt);
            // The three rectangles are each 1449298 by 724475 EMU. They alternate between left
            // 3698614/3702042 and 2977148 to follow the curve. Their tops step by about 1508000
            // EMU.
            SetDefaultPropertiesForCircleArrowProcess(
                smartArt._nodeCollection[0], AutoShapeType.Rectangle, 3698614, 941764, 1449298, 724475, smartArt);
            SetDefaultPropertiesForCircleArrowProcess(
                smartArt._nodeCollection[1], AutoShapeType.Rectangle, 2977148, 2449237, 1449298, 724475, smartArt);
            SetDefaultPropertiesForCircleArrowProcess(
                smartArt._nodeCollection[2], AutoShapeType.Rectangle, 3702042, 3958878, 1449298, 724475, smartArt);
        }

        private static void SetDefaultPropertiesForCircleArrowProcess(ISmartArtNode node, AutoShapeType autoShapeType, int left,
            int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            // Autofit and text arrange default to on for the curve shapes. Only the rectangles
            // that carry node text turn both off.
            bool applyAutoFit = true;
            bool applyTextArrange = true;
            if (autoShapeType == AutoShapeType.Rectangle)
            {
                applyAutoFit = false;
                applyTextArrange = false;
            }
            if (autoShapeType == AutoShapeType.CircularArrow)
            {
                // These five guides shape the circular arrow. The angle guides use 60000ths of a
                // degree, so 10800000 is 180°.
                shape.GetGuideList().Add("adj1", "val 10980");
                shape.GetGuideList().Add("adj2", "val 1142322");
                shape.GetGuideList().Add("adj3", "val 4500000");
                shape.GetGuideList().Add("adj4", "val 10800000");
                shape.GetGuideList().Add("adj5", "val 12500");
            }
            else if (autoShapeType == AutoShapeType.BlockArc)
            {
                // The block arc angles are 13500000 (225°) and 10800000 (180°). adj3 sets the ring
                // thickness.
                shape.GetGuideList().Add("adj1", "val 13500000");
                shape.GetGuideList().Add("adj2", "val 10800000");
                shape.GetGuideList().Add("adj3", "val 12740");
            }

            // Rotation is fixed at 0 here. The curve shapes are drawn in place by their guides,
            // not rotated.
            SetShapeProperties(shape, false, false, 0, left, top, width, height, autoShapeType,
                false, applyTextArrange, applyAutoFit);

            //Initialize the last paragraph
            Guid paragraphReference = InitializeParagraphAndGenerateGuid(node, shape);

            // No default text formatting is applied in this layout, unlike the others in this
            // file.
            smartArt.DataModel.SmartArtShapeCollection.Add(paragraphReference, shape);
        }

        private static void InitializeDefaultPropertiesForProcessList(SmartArt smartArt)
        {
            if (!_created)
            {
                return;
            }

            // Only top-level nodes pass true here. That gives them text arrange and autofit, while
            // child nodes get both off. The layout indexes two children under each of nodes 0 and
            // 1.
            SetDefaultPropertiesForProcessList(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle,
                4286, 954550, 3794125, 948531, true, smartArt);
            // Each small arrow is 165992 EMU square and sits in the gap below a box. For example,
            // the first box ends at 954550 + 948531 = 1903081, and the arrow starts at 1986078.
            SetDefaultPropertiesForProcessList(null, AutoShapeType.RightArrow, 1818352, 1986078, 165992, 165992, false, smartArt);
            SetDefaultPropertiesForProcessList(smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.RoundedRectangle,
                4286, 2235067, 3794125, 948531, false, smartArt);
            SetDefaultPropertiesForProcessList(null, AutoShapeType.RightArrow, 1818352, 3266595, 165992, 165992, false, smartArt);
            SetDefaultPropertiesForProcessList(smartArt._nodeCollection[0].ChildNodes[1], AutoShapeType.RoundedRectangle,
                4286, 3515585, 3794125, 948531, false, smartArt);

            // The second column repeats the first at left 4329588, an offset of 4325302 EMU. Its
            // tops are the same.
            SetDefaultPropertiesForProcessList(smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 4329588,
                954550, 3794125, 948531, true, smartArt);
            SetDefaultPropertiesForProcessList(null, AutoShapeType.RightArrow, 6143654, 1986078, 165992, 165992, false, smartArt);
            SetDefaultPropertiesForProcessList(smartArt._nodeCollection[1].ChildNodes[0],
                AutoShapeType.RoundedRectangle, 4329588, 2235067, 3794125, 948531, false, smartArt);
            SetDefaultPropertiesForProcessList(null, AutoShapeType.RightArrow, 6143654, 3266595, 165992, 165992, false, smartArt);
            SetDefaultPropertiesForProcessList(smartArt._nodeCollection[1].ChildNodes[1], AutoShapeType.RoundedRectangle, 4329588,
                3515585, 3794125, 948531, false, smartArt);
        }

        /// <summary>
        /// Sets the default properties for each shape node added to the list.
        /// </summary>
        /// <param name="node">The node in the SmartArt.</param>
        /// <param name="autoShapeType">Type of the autoshape.</param>
        /// <param name="left">The left postion of the shape.</param>
        /// <param name="top">The top position of the shape.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <param name="applyTextArrange">Text arrange option for the shape.</param>
        /// <param name="smartArt">The instance of the smart Art.</param>
        private static void SetDefaultPropertiesForProcessList(ISmartArtNode node, AutoShapeType autoShapeType, int left,
            int top, int width, int height, bool applyTextArrange, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            // Arrows are rotated to 5400000 (90°) so they point down the column. Rounded
            // rectangles stay at 0.
            int rotation = 0;
            bool applyAutofit = false;

            if (autoShapeType == AutoShapeType.RoundedRectangle)
            {
                shape.GetGuideList().Add("adj", "val 10000");
            }
            else
            {
                rotation = 5400000;
                // For these arrows adj1 is 66700, a thicker shaft than the 60000 used by the
                // bending layouts.
                shape.GetGuideList().Add("adj1", "val 66700");
                shape.GetGuideList().Add("adj2", "val 50000");
            }

            // Autofit follows the text-arrange flag, so only the header boxes shrink their text to
            // fit.
            if (applyTextArrange)
            {
                applyAutofit = true;
            }

            SetShapeProperties(shape, false, false, rotation, left, top, width, height, autoShapeType,
                false, true, true, applyTextArrange);

            //Initialize the last paraGraph
            Guid paragraphReference = InitializeParagraphAndGenerateGuid(node, shape);

            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, applyAutofit, 5400);

            smartArt.DataModel.SmartArtShapeCollection.Add(paragraphReference, shape);
        }

        private static void InitializeDefaultPropertiesForStaggeredProcess(SmartArt smartArt)
        {
            if (!_created)
            {
                return;
            }

            // The three boxes are 6908800 by 1625600 EMU. Each is shifted right by about 609600
            // EMU and down by about 1896533 EMU, leaving a vertical gap of about 270933 EMU
            // between boxes.
            SetDefaultPropertiesForStaggeredProcess(
                smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 0, 0, 6908800, 1625600, smartArt);
            SetDefaultPropertiesForStaggeredProcess(
                smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 609599, 1896533, 6908800, 1625600, smartArt);
            SetDefaultPropertiesForStaggeredProcess(
                smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 1219199, 3793066, 6908800, 1625600, smartArt);
            // The down arrows have no node. Each is 1056640 EMU square, so it overlaps the
            // lower-right area of one box and reaches into the next.
            SetDefaultPropertiesForStaggeredProcess(null, AutoShapeType.DownArrow, 5852159, 1232746, 1056640, 1056640, smartArt);
            SetDefaultPropertiesForStaggeredProcess(null, AutoShapeType.DownArrow, 6461759, 3118442, 1056640, 1056640, smartArt);
        }

        /// <summary>
        /// Sets the default properties for each shape node added to the list.
        /// </summary>
        /// <param name="node">The node in the SmartArt.</param>
        /// <param name="autoShapeType">Type of the autoshape.</param>
        /// <param name="left">The left postion of the shape.</param>
        /// <param name="top">The top position of the shape.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <param name="smartArt">The instance of the smart Art.</param>
        private static void SetDefaultPropertiesForStaggeredProcess(ISmartArtNode node, AutoShapeType autoShapeType, int left,
            int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);

            if (autoShapeType == AutoShapeType.RoundedRectangle)
            {
                shape.GetGuideList().Add("adj", "val 10000");
            }
            else
            {
                // The down arrows use a 55% shaft and a 45% head length.
                shape.GetGuideList().Add("adj1", "val 55000");
                shape.GetGuideList().Add("adj2", "val 45000");
            }

            SetShapeProperties(shape, false, false, 0, left, top, width, height, autoShapeType,
                false, true, true);

            //Initialize the last paraGraph
            Guid paragraphReference = InitializeParagraphAndGenerateGuid(node, shape);

            // Only the boxes get default text formatting, left-aligned, because the down arrows
            // hold no text.
            if (autoShapeType == AutoShapeType.RoundedRectangle)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Left, true, 6500);
            }

            smartArt.DataModel.SmartArtShapeCollection.Add(paragraphReference, shape);
        }

        private static void InitializeDefaultPropertiesForVerticalProcess(SmartArt smartArt)
        {
            if (!_created)
            {
                return;
            }

            // The boxes are stacked at tops 0, 2032000 and 4064000, a step of 2032000 EMU. Each is
            // 1354666 EMU high, so each gap is 677334 EMU.
            SetDefaultPropertiesForVerticalProcess(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 2844799, 0, 2438400, 1354666, smartArt);
            // The arrow starts 33867 EMU below the box above it. Since the arrow is rotated 90°,
            // its 508000 width runs vertically.
            SetDefaultPropertiesForVerticalProcess(null, AutoShapeType.RightArrow, 3809999, 1388533, 508000, 609600, smartArt);
            SetDefaultPropertiesForVerticalProcess(
                smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 2844799, 2032000, 2438400, 1354666, smartArt);
            SetDefaultPropertiesForVerticalProcess(null, AutoShapeType.RightArrow, 3809999, 3420533, 508000, 609600, smartArt);
            SetDefaultPropertiesForVerticalProcess(
                smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 2844799, 4064000, 2438400, 1354666, smartArt);
        }

        /// <summary>
        /// Sets the default properties for each shape node added to the list.
        /// </summary>
        /// <param name="node">The node in the SmartArt.</param>
        /// <param name="autoShapeType">Type of the autoshape.</param>
        /// <param name="left">The left postion of the shape.</param>
        /// <param name="top">The top position of the shape.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <param name="smartArt">The instance of the smart Art.</param>
        private static void SetDefaultPropertiesForVerticalProcess(ISmartArtNode node, AutoShapeType autoShapeType, int left,
            int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            int rotation = 0;
            if (autoShapeType == AutoShapeType.RoundedRectangle)
            {
                shape.GetGuideList().Add("adj", "val 10000");
            }
            else
            {
                shape.GetGuideList().Add("adj1", "val 60000");
                shape.GetGuideList().Add("adj2", "val 50000");
                // 5400000 turns the right arrow 90° so it points down between the stacked boxes.
                rotation = 5400000;
            }

            SetShapeProperties(shape, false, false, rotation, left, top, width, height, autoShapeType,
                false, true, true);

            //Initialize the last paraGraph
            Guid paragraphReference = InitializeParagraphAndGenerateGuid(node, shape);

            // Arrows get no text formatting. Only the boxes, which hold node text, are centred
            // with autofit.
            if (autoShapeType == AutoShapeType.RoundedRectangle)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 5900);
            }

            smartArt.DataModel.SmartArtShapeCollection.Add(paragraphReference, shape);
        }

        private static void InitializeDefaultPropertiesForRandomToResultProcess(SmartArt smartArt)
        {
            if (!_created)
            {
                return;
            }

            // Node 0 and its first child, and node 1 and its first child, must exist. The text
            // rectangles sit under the oval and chevron decorations.
            SetDefaultPropertiesForRandomProcess(smartArt._nodeCollection[0], AutoShapeType.Rectangle,
                195729, 1313340, 2920666, 962492, smartArt);
            SetDefaultPropertiesForRandomProcess(smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle,
                195729, 3342904, 2920666, 1803241, smartArt);

            // This overload takes no node. It keys the shape with a fresh Guid and sets up no
            // paragraph, so these ovals and chevrons are decoration only.
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 192410, 1020609, 232325, 232325, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 355038, 695353, 232325, 232325, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 745345, 760404, 365083, 365083, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 1070601, 402623, 232325, 232325, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 1493434, 272520, 232325, 232325, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 2013843, 500200, 232325, 232325, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 2339099, 662828, 365083, 365083, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 2794458, 1020609, 232325, 232325, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 2989611, 1378391, 232325, 232325, smartArt);
            // The ovals come in three sizes, 232325, 365083 and 531030 EMU, plus one of 597408
            // EMU. They form two scattered clusters above and below the first text box.
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 1298280, 695353, 597408, 597408, smartArt);

            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 29782, 1931326, 232325, 232325, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 224935, 2224056, 365083, 365083, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 712819, 2484261, 531030, 531030, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 1395857, 2907094, 232325, 232325, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 1525959, 2484261, 365083, 365083, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 1851215, 2939620, 232325, 232325, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 2143946, 2419210, 531030, 531030, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Oval, 2859509, 2289108, 365083, 365083, smartArt);

            // The two chevrons are 1072197 EMU wide and placed 877253 EMU apart, so they overlap
            // to form the arrow toward the result oval.
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Chevron, 3224592, 759863, 1072197, 2046942, smartArt);
            SetDefaultPropertiesForRandomProcess(AutoShapeType.Chevron, 4101845, 759863, 1072197, 2046942, smartArt);

            // The 2485548 EMU circle is the result shape and holds node 1's text.
            SetDefaultPropertiesForRandomProcess(smartArt._nodeCollection[1], AutoShapeType.Oval, 5393355, 614649, 2485548, 2485548,
                    smartArt);

            // This rectangle is 2924175 EMU wide, 3509 EMU wider than the one on the left.
            SetDefaultPropertiesForRandomProcess(smartArt._nodeCollection[1].ChildNodes[0], AutoShapeType.Rectangle,
                5174042, 3342904, 2924175, 1803241, smartArt);
        }

        /// <summary>
        /// Sets the default properties for each shape node added to the list.
        /// </summary>
        /// <param name="autoShapeType">Type of the autoshape.</param>
        /// <param name="left">The left postion of the shape.</param>
        /// <param name="top">The top position of the shape.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <param name="smartArt">The instance of the smart Art.</param>
        private static void SetDefaultPropertiesForRandomProcess(AutoShapeType autoShapeType, int left, int top, int width, int height,
            SmartArt smartArt)
        {
            // No text body formatting is set here, because these shapes are never linked to a
            // node.
            SmartArtShape shape = new SmartArtShape(smartArt);

            if (autoShapeType == AutoShapeType.Chevron)
            {
                // The chevron's adj is 62310, so its point takes 62.31% of the shorter side.
                shape.GetGuideList().Add("adj", "val 62310");
            }

            SetShapeProperties(shape, false, false, 0, left, top, width, height, autoShapeType,
                false, true, true);
            // A new Guid is used as the key because there is no paragraph to link to. Each call
            // adds a separate entry.
            smartArt.DataModel.SmartArtShapeCollection.Add(Guid.NewGuid(), shape);
        }

        /// <summary>
        /// Sets the default properties for each shape node added to the list.
        /// </summary>
        /// <param name="node">The node in the SmartArt.</param>
        /// <param name="autoShapeType">Type of the autoshape.</param>
        /// <param name="left">The left postion of the shape.</param>
        /// <param name="top">The top position of the shape.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <param name="smartArt">The instance of the smart Art.</param>
        private static void SetDefaultPropertiesForRandomProcess(ISmartArtNode node, AutoShapeType autoShapeType, int left,
            int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);

            bool applyAutoFit = true;
            bool applyTextArrange = true;
            // Only the oval turns on the changed font. Rectangles get centring but keep the font
            // flag off, and they also turn off autofit and text arrange.
            bool changeFont = false;
            if (autoShapeType == AutoShapeType.Rectangle)
            {
                applyAutoFit = false;
                applyTextArrange = false;
            }
            else if (autoShapeType == AutoShapeType.Oval)
            {
                changeFont = true;
            }
            // This branch is reached only if a chevron is passed with a node. The calls above
            // never do that.
            if (autoShapeType == AutoShapeType.Chevron)
            {
                shape.GetGuideList().Add("adj", "val 62310");
            }

            SetShapeProperties(shape, false, false, 0, left, top, width, height, autoShapeType,
                false, applyTextArrange, applyAutoFit);

            //Initialize the last paraGraph
            Guid paragraphReference = InitializeParagraphAndGenerateGuid(node, shape);

            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, changeFont, 6100);

            smartArt.DataModel.SmartArtShapeCollection.Add(paragraphReference, shape);
        }

        /// <summary>
        /// Initializes the default properties for phased process.
        /// </summary>
        /// <param name="smartArt">The instance of the SmartArt.</param>
        private static void InitializeDefaultPropertiesForPhasedProcess(SmartArt smartArt)
        {
            if (!_created)
            {
                return;
            }

            #region BlockArc

            // The four block arcs are 2685891 by 2686304 EMU and share a top of 1273896. Pairs
            // with rotations 5400000 (90°) and 16200000 (270°) face each other to frame three
            // phase areas.
            SetDefaultPropertiesForPhasedProcess(null, AutoShapeType.BlockArc, 206, 1273896, 2685891, 2686304, 5400000, smartArt);
            SetDefaultPropertiesForPhasedProcess(null, AutoShapeType.BlockArc, 2764539, 1273896, 2685891, 2686304, 16200000, smartArt);
            SetDefaultPropertiesForPhasedProcess(null, AutoShapeType.BlockArc, 2678382, 1273896, 2685891, 2686304, 5400000, smartArt);
            SetDefaultPropertiesForPhasedProcess(null, AutoShapeType.BlockArc, 5441902, 1273896, 2685891, 2686304, 16200000, smartArt);
 
            #endregion

            // The middle phase has two child ovals of 1230611 EMU, placed 886928 EMU apart. Nodes
            // 0, 1 and 2 need the child counts indexed here: three, two and one.
            SetDefaultPropertiesForPhasedProcess(
                smartArt._nodeCollection[1].ChildNodes[0], AutoShapeType.Oval, 3016609, 2044799, 1230611, 1230611, 0, smartArt);

            SetDefaultPropertiesForPhasedProcess(
                smartArt._nodeCollection[1].ChildNodes[1], AutoShapeType.Oval, 3903537, 2044799, 1230611, 1230611, 0, smartArt);

            #region Parent And Child Oval Shapes

            // The first phase alternates 851048 EMU child ovals with smaller decorative ovals that
            // have no node.
            SetDefaultPropertiesForPhasedProcess(
                smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.Oval, 774737, 1681837, 851048, 851068, 0, smartArt);
            SetDefaultPropertiesForPhasedProcess(null, AutoShapeType.Oval, 460857, 2393368, 418041, 417874, 0, smartArt);
            SetDefaultPropertiesForPhasedProcess(null, AutoShapeType.Oval, 1695625, 1849245, 243242, 243083, 0, smartArt);

            SetDefaultPropertiesForPhasedProcess(
                smartArt._nodeCollection[0].ChildNodes[1], AutoShapeType.Oval, 1605233, 2190153, 851048, 851068, 0, smartArt);
            SetDefaultPropertiesForPhasedProcess(null, AutoShapeType.Oval, 1694229, 3093271, 243242, 243083, 0, smartArt);

            SetDefaultPropertiesForPhasedProcess(
                smartArt._nodeCollection[0].ChildNodes[2], AutoShapeType.Oval, 789903, 2676504, 851048, 851068, 0, smartArt);

            // The last phase's single child oval is 1568704 EMU wide. It goes through the
            // "LastShape" method to get the accent1 style and the changed font.
            SetDefaultPropertiesForPhasedProcessForLastShape(
                smartArt._nodeCollection[2].ChildNodes[0], AutoShapeType.Oval, 5795264, 1829249, 1568704, 1568420, 0, smartArt);

            #endregion

            #region Text Shapes

            // The three caption rectangles share a top of 3607213 and a size of 2039315 by 537350
            // EMU. They hold the top-level node text, and the order of these calls sets the order
            // the shapes are stored.
            SetDefaultPropertiesForPhasedProcessForLastShape(
                smartArt._nodeCollection[1], AutoShapeType.Rectangle, 3082137, 3607213, 2039315, 537350, 0, smartArt);
            SetDefaultPropertiesForPhasedProcessForLastShape(
                smartArt._nodeCollection[2], AutoShapeType.Rectangle, 5563616, 3607213, 2039315, 537350, 0, smartArt);
            SetDefaultPropertiesForPhasedProcessForLastShape(
                smartArt._nodeCollection[0], AutoShapeType.Rectangle, 504748, 3607213, 2039315, 537350, 0, smartArt);

            #endregion
        }

        /// <summary>
        /// Sets the default properties for each shape node added to the list.
        /// </summary>
        /// <param name="node">The node in the SmartArt.</param>
        /// <param name="autoShapeType">Type of the autoshape.</param>
        /// <param name="left">The left postion of the shape.</param>
        /// <param name="top">The top position of the shape.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <param name="smartArt">The instance of the smart art.</param>
        private static void SetDefaultPropertiesForPhasedProcessForLastShape(ISmartArtNode node, AutoShapeType autoShapeType, int left,
            int top, int width, int height, int rotation, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool applyAutofit = true;
            bool applyTextArrange = true;
            bool changeFont = false;

            // Rectangles are captions, so autofit and text arrange are off. Every other shape,
            // here only ovals, gets the changed font.
            if (autoShapeType == AutoShapeType.Rectangle)
            {
                applyAutofit = false;
                applyTextArrange = false;
            }
            else
            {
                changeFont = true;
            }

            //Adds the theme styles like paragraph alignment, fonts, color, line style etc.
            SetShapeProperties(shape, false, false, rotation, left, top, width, height, autoShapeType,
                false, applyTextArrange, applyAutofit, "accent1");

            //Initialize the last paragraph
            Guid paragraphReference = InitializeParagraphAndGenerateGuid(node, shape);

            // All shapes from this method get centred text. The last argument is this layout's own
            // value.
            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, changeFont, 3000);

            smartArt.DataModel.SmartArtShapeCollection.Add(paragraphReference, shape);
        }

        /// <summary>
        /// Sets the default properties for each shape node added to the list.
        /// </summary>
        /// <param name="node">The node in the SmartArt.</param>
        /// <param name="autoShapeType">Type of the autoshape.</param>
        /// <param name="left">The left postion of the shape.</param>
        /// <param name="top">The top position of the shape.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <param name="smartArt">The instance of the smart art.</param>
        private static void SetDefaultPropertiesForPhasedProcess(ISmartArtNode node, AutoShapeType autoShapeType, int left,
            int top, int width, int height, int rotation, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            // The phase arcs run from 13500000 (225°) to 18900000 (315°), a 90° arc, with a thin
            // ring of 4960.
            if (autoShapeType == AutoShapeType.BlockArc)
            {
                shape.GetGuideList().Add("adj1", "val 13500000");
                shape.GetGuideList().Add("adj2", "val 18900000");
                shape.GetGuideList().Add("adj3", "val 4960");
            }

            //Adds the theme styles like paragraph alignment, fonts, color, line style etc.
            SetShapeProperties(shape, false, false, rotation, left, top, width, height, autoShapeType,
                false, true, true);

            //Initialize the last paragraph
            Guid paragraphReference = InitializeParagraphAndGenerateGuid(node, shape);

            // No default text formatting is applied here, so these arcs and ovals keep whatever
            // SetShapeProperties set.
            smartArt.DataModel.SmartArtShapeCollection.Add(paragraphReference, shape);
        }

        #endregion
        #endregion
    }
}

/*
 * Builds the default shapes for several cycle, arrow, equation and process SmartArt layouts. Each
 * InitializeDefaultPropertiesFor method returns at once when the static _created flag is false.
 * Otherwise it calls its paired SetDefaultPropertiesFor helper once per shape, passing a node
 * (null for unlabelled shapes), a preset shape type, a fixed position and size, and sometimes a
 * rotation. Each helper creates a SmartArtShape bound to the SmartArt and may add preset adjust
 * guides. It then applies geometry through SetShapeProperties, gets a Guid key from
 * InitializeParagraphAndGenerateGuid (the gear helper uses Guid.NewGuid instead), may set default
 * text formatting, and adds the shape to DataModel.SmartArtShapeCollection under that key. Shapes
 * are added in call order, and the highest node index each initializer reads sets how many nodes
 * that layout needs.
 */
using System;
using Syncfusion.OfficeChart;
using Syncfusion.Compression;
using Syncfusion.Presentation;
using Syncfusion.Presentation.Drawing;
using Syncfusion.Presentation.RichText;

namespace Syncfusion.Presentation.SmartArtImplementation
{
    /// <summary>
    /// Represents SmartArt.
    /// </summary>
    internal partial class SmartArt : Shape, ISmartArt
    {
        #region Methods

        /// <summary>
        /// Builds one continuous-cycle shape. A CircularArrow gets five adjust guides before
        /// SetShapeProperties runs. A RoundedRectangle gets centred text with 5200 as the last
        /// argument to InitializeDefaultFontColor. Any other shape type gets neither step.
        /// </summary>
        private static void SetDefaultPropertiesForContinuousCycle(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            if (autoShapeType == AutoShapeType.CircularArrow)
            {
                // adj1 to adj5 are the adjust handles of the CircularArrow preset, written as
                // DrawingML "val n" guide formulas. Their values are fixed for this layout.
                shape.GetGuideList().Add("adj1", "val 5544");
                shape.GetGuideList().Add("adj2", "val 330680");
                shape.GetGuideList().Add("adj3", "val 13767645");
                shape.GetGuideList().Add("adj4", "val 17391005");
                shape.GetGuideList().Add("adj5", "val 5757");
            }
            SetShapeProperties(shape, false, false, 0, Left, Top, Width, Height, autoShapeType, false, true, true);
            // The Guid returned for this node and shape is the key the shape is stored under at
            // the end of the method.
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            if (autoShapeType == AutoShapeType.RoundedRectangle)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 5200);
            }
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Lays out five rounded rectangles, one for each of nodes 0 to 4, so the SmartArt needs at
        /// least five nodes. All share width 1779984 and height 1156989, and the lefts mirror about
        /// x = 4064000. Node 0 is centred at 3174007 + 889992 = 4063999, and nodes 1 and 4 have
        /// centres 6261060 and 1866939, whose mean is about 4064000. Node 0 is at the top (3160),
        /// nodes 1 and 4 are at 1599418, and nodes 2 and 3 are lowest at 4182218.
        /// </summary>
        private static void InitializeDefaultPropertiesForNondirectionalCycle(SmartArt smartArt)
        {
            // _created is static, so this flag is shared by every SmartArt instance. When it is
            // false, no shapes are built and the shape collection is left as it was.
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForNondirectionalCycle(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 3174007, 3160, 1779984, 1156989, smartArt);
            SetDefaultPropertiesForNondirectionalCycle(smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 5371068, 1599418, 1779984, 1156989, smartArt);
            SetDefaultPropertiesForNondirectionalCycle(smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 4531865, 4182218, 1779984, 1156989, smartArt);
            SetDefaultPropertiesForNondirectionalCycle(smartArt._nodeCollection[3], AutoShapeType.RoundedRectangle, 1816149, 4182218, 1779984, 1156989, smartArt);
            SetDefaultPropertiesForNondirectionalCycle(smartArt._nodeCollection[4], AutoShapeType.RoundedRectangle, 976947, 1599418, 1779984, 1156989, smartArt);
        }

        /// <summary>
        /// Builds one nondirectional-cycle shape with no rotation and no adjust guides. A
        /// RoundedRectangle also gets centred text with 4500 as the size argument.
        /// </summary>
        private static void SetDefaultPropertiesForNondirectionalCycle(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, 0, Left, Top, Width, Height, autoShapeType, false, true, true);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            if (autoShapeType == AutoShapeType.RoundedRectangle)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 4500);
            }
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Uses the same five positions and the same 1779984 by 1156989 size as the nondirectional
        /// cycle, again with one rounded rectangle for each of nodes 0 to 4.
        /// </summary>
        private static void InitializeDefaultPropertiesForBlockCycle(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForBlockCycle(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 3174007, 3160, 1779984, 1156989, smartArt);
            SetDefaultPropertiesForBlockCycle(smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 5371068, 1599418, 1779984, 1156989, smartArt);
            SetDefaultPropertiesForBlockCycle(smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 4531865, 4182218, 1779984, 1156989, smartArt);
            SetDefaultPropertiesForBlockCycle(smartArt._nodeCollection[3], AutoShapeType.RoundedRectangle, 1816149, 4182218, 1779984, 1156989, smartArt);
            SetDefaultPropertiesForBlockCycle(smartArt._nodeCollection[4], AutoShapeType.RoundedRectangle, 976947, 1599418, 1779984, 1156989, smartArt);
        }
        /// <summary>
        /// Follows the same steps as the nondirectional-cycle helper, including 4500 as the last
        /// argument for rounded rectangles.
        /// </summary>
        private static void SetDefaultPropertiesForBlockCycle(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, 0, Left, Top, Width, Height, autoShapeType, false, true, true);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            if (autoShapeType == AutoShapeType.RoundedRectangle)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 4500);
            }
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Places five CircularArrow shapes, one for each of nodes 0 to 4, all in the same
        /// 5028878-square box at left 1549560, top 385. Because the boxes coincide, the label
        /// string in the seventh argument alone decides which guide values each arrow receives.
        /// </summary>
        private static void InitializeDefaultPropertiesForTextCycle(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForTextCycle(smartArt._nodeCollection[0], AutoShapeType.CircularArrow, 1549560, 385, 5028878, 5028878, "CircularArrow1", smartArt);
            SetDefaultPropertiesForTextCycle(smartArt._nodeCollection[1], AutoShapeType.CircularArrow, 1549560, 385, 5028878, 5028878, "CircularArrow2", smartArt);
            SetDefaultPropertiesForTextCycle(smartArt._nodeCollection[2], AutoShapeType.CircularArrow, 1549560, 385, 5028878, 5028878, "CircularArrow3", smartArt);
            SetDefaultPropertiesForTextCycle(smartArt._nodeCollection[3], AutoShapeType.CircularArrow, 1549560, 385, 5028878, 5028878, "CircularArrow4", smartArt);
            SetDefaultPropertiesForTextCycle(smartArt._nodeCollection[4], AutoShapeType.CircularArrow, 1549560, 385, 5028878, 5028878, "CircularArrow5", smartArt);
        }
        /// <summary>
        /// Chooses adjust guides by the label string. All five cases set adj1 5202, adj2 336015 and
        /// adj5 6068, and they differ only in adj3 and adj4. A label other than "CircularArrow1" to
        /// "CircularArrow5" matches no case, so that shape gets no guides. Unlike the other cycle
        /// helpers, this one applies no text formatting.
        /// </summary>
        private static void SetDefaultPropertiesForTextCycle(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, string arrow, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            switch (arrow)
            {
                case "CircularArrow1":
                    shape.GetGuideList().Add("adj1", "val 5202");
                    shape.GetGuideList().Add("adj2", "val 336015");
                    shape.GetGuideList().Add("adj3", "val 21292825");
                    shape.GetGuideList().Add("adj4", "val 19766604");
                    shape.GetGuideList().Add("adj5", "val 6068");
                    break;
                case "CircularArrow2":
                    shape.GetGuideList().Add("adj1", "val 5202");
                    shape.GetGuideList().Add("adj2", "val 336015");
                    shape.GetGuideList().Add("adj3", "val 4014266");
                    shape.GetGuideList().Add("adj4", "val 2253829");
                    shape.GetGuideList().Add("adj5", "val 6068");
                    break;
                case "CircularArrow3":
                    shape.GetGuideList().Add("adj1", "val 5202");
                    shape.GetGuideList().Add("adj2", "val 336015");
                    shape.GetGuideList().Add("adj3", "val 8210155");
                    shape.GetGuideList().Add("adj4", "val 6449719");
                    shape.GetGuideList().Add("adj5", "val 6068");
                    break;
                case "CircularArrow4":
                    shape.GetGuideList().Add("adj1", "val 5202");
                    shape.GetGuideList().Add("adj2", "val 336015");
                    shape.GetGuideList().Add("adj3", "val 12297380");
                    shape.GetGuideList().Add("adj4", "val 10771160");
                    shape.GetGuideList().Add("adj5", "val 6068");
                    break;
                case "CircularArrow5":
                    shape.GetGuideList().Add("adj1", "val 5202");
                    shape.GetGuideList().Add("adj2", "val 336015");
                    shape.GetGuideList().Add("adj3", "val 16865256");
                    shape.GetGuideList().Add("adj4", "val 15198729");
                    shape.GetGuideList().Add("adj5", "val 6068");
                    break;
            }
            // Geometry is applied after the switch, so the chosen guides are already on the shape
            // when SetShapeProperties runs.
            SetShapeProperties(shape, false, false, 0, Left, Top, Width, Height, autoShapeType, false, true, true);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Alternates node ovals with arrow connectors in the order node 0, arrow, node 1, arrow,
        /// and so on through node 4. A connector passes null as its node. Rotations use DrawingML
        /// units of 60000ths of a degree, so 2160000 is 36°, 6480000 is 108°, 10800000 is 180°,
        /// 15120000 is 252° and 19440000 is 324°. Each arrow points along the ring toward the next
        /// oval. It needs at least five nodes.
        /// </summary>
        private static void InitializeDefaultPropertiesForBasicCycle(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            // Ovals are 1635124 square and arrows 436123 by 551854. Node 0's oval sits at the top
            // centre: its left of 3246437 gives a centre of 3246437 + 817562 = 4063999, matching
            // the centre line of the other cycle layouts.
            SetDefaultPropertiesForBasicCycle(smartArt._nodeCollection[0], AutoShapeType.Oval, 3246437, 534, 1635124, 1635124, 0, smartArt);
            SetDefaultPropertiesForBasicCycle(null, AutoShapeType.RightArrow, 4830234, 1257302, 436123, 551854, 2160000, smartArt);
            SetDefaultPropertiesForBasicCycle(smartArt._nodeCollection[1], AutoShapeType.Oval, 5235001, 1445310, 1635124, 1635124, 0, smartArt);
            SetDefaultPropertiesForBasicCycle(null, AutoShapeType.RightArrow, 5458534, 3144055, 436123, 551854, 6480000, smartArt);
            SetDefaultPropertiesForBasicCycle(smartArt._nodeCollection[2], AutoShapeType.Oval, 4475437, 3783007, 1635124, 1635124, 0, smartArt);
            SetDefaultPropertiesForBasicCycle(null, AutoShapeType.RightArrow, 3858281, 4324642, 436123, 551854, 10800000, smartArt);
            SetDefaultPropertiesForBasicCycle(smartArt._nodeCollection[3], AutoShapeType.Oval, 2017437, 3783007, 1635124, 1635124, 0, smartArt);
            SetDefaultPropertiesForBasicCycle(null, AutoShapeType.RightArrow, 2240970, 3167533, 436123, 551854, 15120000, smartArt);
            SetDefaultPropertiesForBasicCycle(smartArt._nodeCollection[4], AutoShapeType.Oval, 1257873, 1445310, 1635124, 1635124, 0, smartArt);
            SetDefaultPropertiesForBasicCycle(null, AutoShapeType.RightArrow, 2841670, 1271812, 436123, 551854, 19440000, smartArt);
        }
        /// <summary>
        /// Builds one basic-cycle shape. A RightArrow gets adj1 60000 and adj2 50000. Every shape
        /// then gets its rotation and geometry and a Guid key. When the text body holds a
        /// paragraph, the shape also gets white, centred, vertically middle text.
        /// </summary>
        private static void SetDefaultPropertiesForBasicCycle(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, int rotation, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            if (autoShapeType == AutoShapeType.RightArrow)
            {
                shape.GetGuideList().Add("adj1", "val 60000");
                shape.GetGuideList().Add("adj2", "val 50000");
            }
            SetShapeProperties(shape, false, false, rotation, Left, Top, Width, Height, autoShapeType, false, true, true);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);

            // This guard skips formatting for any shape whose text body has no paragraph after
            // InitializeParagraphAndGenerateGuid. Only paragraph 0 is formatted.
            if (shape.TextBody.Paragraphs.Count > 0)
            {
                shape.TextBody.VerticalAlignment = VerticalAlignmentType.Middle;
                Paragraph paragraph = shape.TextBody.Paragraphs[0] as Paragraph;
                SetParagraphProperties(paragraph, HorizontalAlignment.Center, 90000, 0, (35000), true, 2889250);
                // The font is built for this paragraph and then used both as the end-of-paragraph
                // properties and for the first text part, so both carry the white colour and any
                // size set below.
                Font font = new Font(paragraph);
                font.Color = ColorObject.White;
                // Text of seven or more characters gets 1200 passed to SetFontProperties. For
                // example, "Process" (7 characters) gets it, while "Plan" (4) keeps a font with no
                // size set here.
                if (paragraph.Text.Length >= 7)
                {
                    SetFontProperties(font, 1200);
                }
                paragraph.SetEndParaProps(font);
                TextPart textPart;
                // When the paragraph has no text parts, one is added so the font has a part to
                // apply to. Otherwise only the first existing part receives the font, and later
                // parts are left unchanged.
                if (paragraph.TextParts.Count == 0)
                {
                    textPart = paragraph.TextParts.Add() as TextPart;
                }
                else
                {
                    textPart = paragraph.TextParts[0] as TextPart;
                }
                textPart.SetFont(font);
            }
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Places two UpArrow shapes of the same 3869531-square size, for nodes 0 and 1, side by
        /// side at the same top. The left one is rotated 16200000 (270°) and the right one 5400000
        /// (90°). An up arrow turned 270° clockwise points left and one turned 90° points right, so
        /// the two point away from each other.
        /// </summary>
        private static void InitializeDefaultPropertiesForDivergingArrows(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForDivergingArrows(smartArt._nodeCollection[0], AutoShapeType.UpArrow, 337, 774567, 3869531, 3869531, 16200000, smartArt);
            SetDefaultPropertiesForDivergingArrows(smartArt._nodeCollection[1], AutoShapeType.UpArrow, 4258130, 774567, 3869531, 3869531, 5400000, smartArt);
        }
        /// <summary>
        /// Every shape here gets adj1 50000 and adj2 35000 whatever its type, followed by centred
        /// text with 6500 as the size argument.
        /// </summary>
        private static void SetDefaultPropertiesForDivergingArrows(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, int rotation, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            shape.GetGuideList().Add("adj1", "val 50000");
            shape.GetGuideList().Add("adj2", "val 35000");
            SetShapeProperties(shape, false, false, rotation, Left, Top, Width, Height, autoShapeType, false, true, true);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 6500);
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Uses DownArrow shapes 3929062 square, rotated 270° on the left and 90° on the right. A
        /// down arrow turned 270° clockwise points right and one turned 90° points left, so the two
        /// point toward each other. Only nodes 0 and 1 are read.
        /// </summary>
        private static void InitializeDefaultPropertiesForConvergingArrows(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForConvergingArrows(smartArt._nodeCollection[0], AutoShapeType.DownArrow, 1763, 744802, 3929062, 3929062, 16200000, smartArt);
            SetDefaultPropertiesForConvergingArrows(smartArt._nodeCollection[1], AutoShapeType.DownArrow, 4197174, 744802, 3929062, 3929062, 5400000, smartArt);
        }
        /// <summary>
        /// Applies the same guides (adj1 50000, adj2 35000) and the same 6500 size argument as the
        /// diverging helper.
        /// </summary>
        private static void SetDefaultPropertiesForConvergingArrows(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, int rotation, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            shape.GetGuideList().Add("adj1", "val 50000");
            shape.GetGuideList().Add("adj2", "val 35000");
            SetShapeProperties(shape, false, false, rotation, Left, Top, Width, Height, autoShapeType, false, true, true);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 6500);
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Adds two unlabelled arrows first, an UpArrow at the top and a DownArrow below, then a
        /// text rectangle beside each for nodes 0 and 1. Each rectangle shares its arrow's top and
        /// the 2600960 height, and starts 80467 to the right of the arrow's right edge. For the
        /// first pair, 4470 + 2682240 = 2686710 and 2767177 − 2686710 = 80467. The same gap holds
        /// for the second pair, with 809142 + 2682240 = 3491382 against 3571849.
        /// </summary>
        private static void InitializeDefaultPropertiesForOpposingArrows(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForOpposingArrows(null, AutoShapeType.UpArrow, 4470, 0, 2682240, 2600960, smartArt);
            SetDefaultPropertiesForOpposingArrows(null, AutoShapeType.DownArrow, 809142, 2817706, 2682240, 2600960, smartArt);
            SetDefaultPropertiesForOpposingArrows(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 2767177, 0, 4551680, 2600960, smartArt);
            SetDefaultPropertiesForOpposingArrows(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 3571849, 2817706, 4551680, 2600960, smartArt);
        }

        /// <summary>
        /// Rectangles pass false for both text flags of SetShapeProperties, while the arrows pass
        /// true. Every shape, labelled or not, still goes through
        /// InitializeParagraphAndGenerateGuid with its node. No text formatting is set here.
        /// </summary>
        private static void SetDefaultPropertiesForOpposingArrows(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool textbody = true;
            bool text = true;
            if (autoShapeType == AutoShapeType.Rectangle)
            {
                textbody = false;
                text = false;
            }
            SetShapeProperties(shape, false, false, 0, Left, Top, Width, Height, autoShapeType, false, text, textbody);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Adds no shapes, whatever _created holds.
        /// </summary>
        private static void InitializeDefaultPropertiesForArrowRibbon(SmartArt smartArt)
        {
        }

        /// <summary>
        /// Adds two CircularArrow shapes with no node: a 3814741 square at 3577577, 1980864, and a
        /// 2988394 square at 2781867, -231776. The negative top places the second shape partly
        /// above the zero top coordinate.
        /// </summary>
        private static void InitializeDefaultPropertiesForGear(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForGear(AutoShapeType.CircularArrow, 3577577, 1980864, 3814741, 3814741, smartArt);
            SetDefaultPropertiesForGear(AutoShapeType.CircularArrow, 2781867, -231776, 2988394, 2988394, smartArt);
        }

        /// <summary>
        /// Unlike the other helpers, this one takes no node and skips
        /// InitializeParagraphAndGenerateGuid. It stores the shape under Guid.NewGuid(), so each
        /// call adds an entry under a new random key and sets no node text. Both callers pass
        /// CircularArrow, so both shapes get the five guides.
        /// </summary>
        private static void SetDefaultPropertiesForGear(AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            if (autoShapeType == AutoShapeType.CircularArrow)
            {
                shape.GetGuideList().Add("adj1", "val 4688");
                shape.GetGuideList().Add("adj2", "val 299029");
                shape.GetGuideList().Add("adj3", "val 2539295");
                shape.GetGuideList().Add("adj4", "val 15812321");
                shape.GetGuideList().Add("adj5", "val 5469");
            }
            SetShapeProperties(shape, false, false, 0, Left, Top, Width, Height, autoShapeType, false, true, true);
            smartArt.DataModel.SmartArtShapeCollection.Add(Guid.NewGuid(), shape);
        }

        /// <summary>
        /// Builds, in order, a wide oval flipped horizontally (4368800 by 1517226), a small down
        /// arrow, three 1524000-square ovals for nodes 0 to 2, and a 4064000 by 1016000 rectangle
        /// for node 3. The layout therefore needs at least four nodes. Only the first call passes
        /// true for flipH.
        /// </summary>
        private static void InitializeDefaultPropertiesForFunnel(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForFunnel(null, AutoShapeType.Oval, 1872826, 220133, 4368800, 1517226, true, smartArt);
            SetDefaultPropertiesForFunnel(null, AutoShapeType.DownArrow, 3640666, 3935306, 846666, 541866, false, smartArt);
            SetDefaultPropertiesForFunnel(smartArt._nodeCollection[0], AutoShapeType.Oval, 3461173, 1854538, 1524000, 1524000, false, smartArt);
            SetDefaultPropertiesForFunnel(smartArt._nodeCollection[1], AutoShapeType.Oval, 2370666, 711200, 1524000, 1524000, false, smartArt);
            SetDefaultPropertiesForFunnel(smartArt._nodeCollection[2], AutoShapeType.Oval, 3928533, 342730, 1524000, 1524000, false, smartArt);
            SetDefaultPropertiesForFunnel(smartArt._nodeCollection[3], AutoShapeType.Rectangle, 2031999, 4368800, 4064000, 1016000, false, smartArt);
        }
        /// <summary>
        /// Passes flipH as an extra argument to SetShapeProperties. Rectangles get false for both
        /// text flags. Every Oval, including the wide unlabelled one, gets centred text with 3400
        /// as the size argument.
        /// </summary>
        private static void SetDefaultPropertiesForFunnel(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, bool flipH, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool textbody = true;
            bool text = true;
            if (autoShapeType == AutoShapeType.Rectangle)
            {
                textbody = false;
                text = false;
            }
            SetShapeProperties(shape, false, false, 0, Left, Top, Width, Height, autoShapeType, false, text, textbody, flipH);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            if (autoShapeType == AutoShapeType.Oval)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 3400);
            }
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Reads nodes through smartArt.Nodes rather than _nodeCollection. Nodes 0 and 1 are
        /// stacked 1974453-square ovals sharing left 509984, with a plus sign between them. A right
        /// arrow then leads to node 2's oval, whose 3948906 side is exactly twice 1974453.
        /// </summary>
        private static void InitializeDefaultPropertiesForVerticalEquation(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForVerticalEquation(smartArt.Nodes[0], AutoShapeType.Oval, 509984, 1963, 1974453, 1974453, smartArt);
            SetDefaultPropertiesForVerticalEquation(null, AutoShapeType.MathPlus, 924619, 2136742, 1145182, 1145182, smartArt);
            SetDefaultPropertiesForVerticalEquation(smartArt.Nodes[1], AutoShapeType.Oval, 509984, 3442250, 1974453, 1974453, smartArt);
            SetDefaultPropertiesForVerticalEquation(null, AutoShapeType.RightArrow, 2780605, 2342085, 627876, 734496, smartArt);
            SetDefaultPropertiesForVerticalEquation(smartArt.Nodes[2], AutoShapeType.Oval, 3669109, 734880, 3948906, 3948906, smartArt);
        }
        /// <summary>
        /// Ovals get centred text with 4400 as the size argument. The plus sign and the arrow get
        /// no text formatting.
        /// </summary>
        private static void SetDefaultPropertiesForVerticalEquation(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, 0, Left, Top, Width, Height, autoShapeType, false, true, true);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            if (autoShapeType == AutoShapeType.Oval)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 4400);
            }
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Lays the three ovals and two signs in one row with a fixed step of 3156766. The ovals
        /// start at 1366, 3158132 and 6314898, and the signs at 1960214 and 5116980. Each sign is
        /// vertically centred on the ovals: 1803466 + 1811734 / 2 = 2709333, and 2183930 + 1050805
        /// / 2 ≈ 2709333.
        /// </summary>
        private static void InitializeDefaultPropertiesForEquation(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForEquation(smartArt._nodeCollection[0], AutoShapeType.Oval, 1366, 1803466, 1811734, 1811734, smartArt);
            SetDefaultPropertiesForEquation(null, AutoShapeType.MathPlus, 1960214, 2183930, 1050805, 1050805, smartArt);
            SetDefaultPropertiesForEquation(smartArt._nodeCollection[1], AutoShapeType.Oval, 3158132, 1803466, 1811734, 1811734, smartArt);
            SetDefaultPropertiesForEquation(null, AutoShapeType.MathEqual, 5116980, 2183930, 1050805, 1050805, smartArt);
            SetDefaultPropertiesForEquation(smartArt._nodeCollection[2], AutoShapeType.Oval, 6314898, 1803466, 1811734, 1811734, smartArt);
        }
        /// <summary>
        /// Ovals get centred text with size value 4000. The signs get no text formatting.
        /// </summary>
        private static void SetDefaultPropertiesForEquation(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, 0, Left, Top, Width, Height, autoShapeType, false, true, true);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            if (autoShapeType == AutoShapeType.Oval)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 4000);
            }
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Alternates nine ovals for nodes 0 to 8 with eight triangles, so at least nine nodes are
        /// needed. The first and last ovals are 1464468 square and the rest 976800. The path runs
        /// down the column at left 1378896, across to the column at 3575599 and up it, then across
        /// to 5772302 and down. The triangle rotations follow this path: 10800000 (180°) between
        /// ovals going down, 5400000 (90°) between columns, and 0 going up.
        /// </summary>
        private static void InitializeDefaultPropertiesForCircularBendingProcess(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForCircularBendingProcess(smartArt._nodeCollection[0], AutoShapeType.Oval, 1135062, 66, 1464468, 1464468, 0, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(null, AutoShapeType.IsoscelesTriangle, 1611014, 1653634, 512564, 400890, 10800000, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(smartArt._nodeCollection[1], AutoShapeType.Oval, 1378896, 2220933, 976800, 976800, 0, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(null, AutoShapeType.IsoscelesTriangle, 1611014, 3508750, 512564, 400890, 10800000, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(smartArt._nodeCollection[2], AutoShapeType.Oval, 1378896, 4197965, 976800, 976800, 0, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(null, AutoShapeType.IsoscelesTriangle, 2720712, 4485920, 512564, 400890, 5400000, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(smartArt._nodeCollection[3], AutoShapeType.Oval, 3575599, 4197965, 976800, 976800, 0, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(null, AutoShapeType.IsoscelesTriangle, 3807717, 3486058, 512564, 400890, 0, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(smartArt._nodeCollection[4], AutoShapeType.Oval, 3575599, 2220933, 976800, 976800, 0, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(null, AutoShapeType.IsoscelesTriangle, 3807717, 1509025, 512564, 400890, 0, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(smartArt._nodeCollection[5], AutoShapeType.Oval, 3575599, 243900, 976800, 976800, 0, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(null, AutoShapeType.IsoscelesTriangle, 4917415, 531855, 512564, 400890, 5400000, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(smartArt._nodeCollection[6], AutoShapeType.Oval, 5772302, 243900, 976800, 976800, 0, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(null, AutoShapeType.IsoscelesTriangle, 6004421, 1531717, 512564, 400890, 10800000, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(smartArt._nodeCollection[7], AutoShapeType.Oval, 5772302, 2220933, 976800, 976800, 0, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(null, AutoShapeType.IsoscelesTriangle, 6004421, 3386833, 512564, 400890, 10800000, smartArt);
            SetDefaultPropertiesForCircularBendingProcess(smartArt._nodeCollection[8], AutoShapeType.Oval, 5528468, 3954131, 1464468, 1464468, 0, smartArt);
        }
        /// <summary>
        /// Applies the given rotation, which only the triangles set to a non-zero value, and gives
        /// ovals centred text with 3300 as the size argument.
        /// </summary>
        private static void SetDefaultPropertiesForCircularBendingProcess(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, int rotation, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, rotation, Left, Top, Width, Height, autoShapeType, false, true, true);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            if (autoShapeType == AutoShapeType.Oval)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 3300);
            }
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Adds an unlabelled SwooshArrow rotated 4396374 (about 73.3°), then three 118126-square
        /// dot ovals, then five text rectangles for nodes 0 to 4. The rectangles share the 866986
        /// height. As their tops increase, nodes 0 and 2 sit at left 1083733 while the others sit
        /// further right.
        /// </summary>
        private static void InitializeDefaultPropertiesForDescendingProcess(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForDescendingProcess(null, AutoShapeType.SwooshArrow, 1397313, 1078272, 4677714, 3262122, 4396374, smartArt);
            SetDefaultPropertiesForDescendingProcess(null, AutoShapeType.Oval, 3149599, 1504221, 118126, 118126, 0, smartArt);
            SetDefaultPropertiesForDescendingProcess(null, AutoShapeType.Oval, 3958444, 2156629, 118126, 118126, 0, smartArt);
            SetDefaultPropertiesForDescendingProcess(null, AutoShapeType.Oval, 4564630, 2919577, 118126, 118126, 0, smartArt);
            SetDefaultPropertiesForDescendingProcess(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 1083733, 0, 2205397, 866986, 0, smartArt);
            SetDefaultPropertiesForDescendingProcess(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 3825578, 1129792, 3218688, 866986, 0, smartArt);
            SetDefaultPropertiesForDescendingProcess(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 1083733, 1782199, 2563029, 866986, 0, smartArt);
            SetDefaultPropertiesForDescendingProcess(smartArt._nodeCollection[3], AutoShapeType.Rectangle, 5077290, 2545147, 1966976, 866986, 0, smartArt);
            SetDefaultPropertiesForDescendingProcess(smartArt._nodeCollection[4], AutoShapeType.Rectangle, 4064000, 4551680, 2980266, 866986, 0, smartArt);
        }
        /// <summary>
        /// Adds adj1 16310 and adj2 31370 only to the SwooshArrow, and rectangles get false for
        /// both text flags. No text formatting is applied to any shape.
        /// </summary>
        private static void SetDefaultPropertiesForDescendingProcess(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, int rotation, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool textbody = true;
            bool text = true;
            if (autoShapeType == AutoShapeType.Rectangle)
            {
                textbody = false;
                text = false;
            }
            if (autoShapeType == AutoShapeType.SwooshArrow)
            {
                shape.GetGuideList().Add("adj1", "val 16310");
                shape.GetGuideList().Add("adj2", "val 31370");
            }
            SetShapeProperties(shape, false, false, rotation, Left, Top, Width, Height, autoShapeType, false, text, textbody);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }

        /// <summary>
        /// Adds a full-width SwooshArrow (8128000 by 5079999), then three dot ovals growing from
        /// 211328 to 382016 to 528320, then three rectangles for nodes 0 to 2. The rectangles grow
        /// in height so they all end at the same bottom: 3781213 + 1468120 = 5249333, 2485813 +
        /// 2763519 = 5249332 and 1718733 + 3530600 = 5249333.
        /// </summary>
        private static void InitializeDefaultPropertiesForUpwardArrow(SmartArt smartArt)
        {
            if (_created == false)
            {
                return;
            }
            SetDefaultPropertiesForUpwardArrow(null, AutoShapeType.SwooshArrow, 0, 169333, 8128000, 5079999, smartArt);
            SetDefaultPropertiesForUpwardArrow(null, AutoShapeType.Oval, 1032256, 3675549, 211328, 211328, smartArt);
            SetDefaultPropertiesForUpwardArrow(null, AutoShapeType.Oval, 2897632, 2294805, 382016, 382016, smartArt);
            SetDefaultPropertiesForUpwardArrow(null, AutoShapeType.Oval, 5140960, 1454573, 528320, 528320, smartArt);
            SetDefaultPropertiesForUpwardArrow(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 1137920, 3781213, 1893824, 1468120, smartArt);
            SetDefaultPropertiesForUpwardArrow(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 3088640, 2485813, 1950720, 2763519, smartArt);
            SetDefaultPropertiesForUpwardArrow(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 5405120, 1718733, 1950720, 3530600, smartArt);
        }
        /// <summary>
        /// Follows the same flow as the descending-process helper, but with no rotation argument
        /// and with adj1 and adj2 both set to 25000 for the SwooshArrow.
        /// </summary>
        private static void SetDefaultPropertiesForUpwardArrow(ISmartArtNode node, AutoShapeType autoShapeType, int Left, int Top, int Width, int Height, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool textbody = true;
            bool text = true;
            if (autoShapeType == AutoShapeType.Rectangle)
            {
                textbody = false;
                text = false;
            }
            if (autoShapeType == AutoShapeType.SwooshArrow)
            {
                shape.GetGuideList().Add("adj1", "val 25000");
                shape.GetGuideList().Add("adj2", "val 25000");
            }
            SetShapeProperties(shape, false, false, 0, Left, Top, Width, Height, autoShapeType, false, text, textbody);
            Guid key = InitializeParagraphAndGenerateGuid(node, shape);
            smartArt.DataModel.SmartArtShapeCollection.Add(key, shape);
        }
        #endregion
    }
}

/*
 * Builds the default shapes for a group of SmartArt step, process, list, hierarchy and target
 * layouts. Each InitializeDefaultPropertiesFor method returns at once unless the static _created
 * flag is set. Otherwise it calls its matching setter once per shape, with a hard-coded shape
 * type, position and size, plus either the tree node the shape shows or null for an arrow, arc or
 * other decoration. The setters create a SmartArtShape, add adjust guides, apply geometry through
 * SetShapeProperties, attach node text where there is a node, and register the shape in
 * DataModel.SmartArtShapeCollection under the node's Id or a fresh Guid. Call order fixes the
 * order shapes enter the collection, and the fixed indexes assume the node tree already has the
 * counts each layout reads.
 */
using System;
using Syncfusion.Presentation.Charts;
using Syncfusion.Presentation.Drawing;
using Syncfusion.Presentation.Drawing.Shape3DStructures;
using Syncfusion.Presentation.RichText;
using Syncfusion.Presentation.Slides;
using Syncfusion.Presentation.Tables;
using Syncfusion.Presentation.ZipPackaging;

namespace Syncfusion.Presentation.SmartArtImplementation
{
    internal partial class SmartArt : Drawing.Shape, ISmartArt
    {
        /// <summary>
        /// Lays out three columns, each a parent box with a child box below it, joined by two right
        /// arrows. The calls read _nodeCollection[0..2] and ChildNodes[0] of each, so the tree
        /// needs three top nodes with at least one child each. Parents sit 2952676 apart (4042,
        /// 2956718, 5909394). Each child is offset 376476 right and 735234 down from its parent, so
        /// it overlaps the parent's lower part.
        /// </summary>
        static void InitializeDefaultPropertiesForAccentProcess(SmartArt smartArt)
        {
            // Without the flag no shape is added, and the SmartArt keeps whatever shapes its
            // collection already holds.
            if (!_created)
                return;

            SetDefaultPropertiesForAccentProcess(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 4042, 1506516, 1838086, 1252799, "accent1", smartArt);
            SetDefaultPropertiesForAccentProcess(smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.RoundedRectangle, 380518, 2241750, 1838086, 1670400, "lt1", smartArt);
            // Arrow shapes pass null, so they carry no text and are keyed by a fresh Guid. This
            // first arrow starts at 2120776, past the first parent's right edge of 4042 + 1838086
            // = 1842128.
            SetDefaultPropertiesForAccentProcess(null, AutoShapeType.RightArrow, 2120776, 1645318, 590732, 457630, "accent1", smartArt);
            SetDefaultPropertiesForAccentProcess(smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 2956718, 1506516, 1838086, 1252799, "accent1", smartArt);
            SetDefaultPropertiesForAccentProcess(smartArt._nodeCollection[1].ChildNodes[0], AutoShapeType.RoundedRectangle, 3333194, 2241750, 1838086, 1670400, "lt1", smartArt);
            SetDefaultPropertiesForAccentProcess(null, AutoShapeType.RightArrow, 5073452, 1645318, 590732, 457630, "accent1", smartArt);
            SetDefaultPropertiesForAccentProcess(smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 5909394, 1506516, 1838086, 1252799, "accent1", smartArt);
            SetDefaultPropertiesForAccentProcess(smartArt._nodeCollection[2].ChildNodes[0], AutoShapeType.RoundedRectangle, 6285870, 2241750, 1838086, 1670400, "lt1", smartArt);
        }

        /// <summary>
        /// Builds one Accent Process shape. Rounded rectangles get a single "adj" guide and a text
        /// inset flag. Any other type, in practice the right arrow, gets the two-guide
        /// "adj1"/"adj2" pair and no inset. presetFillColorIndex picks the theme color ("accent1"
        /// for parents and arrows, "lt1" for children). It is forwarded to SetShapeProperties.
        /// </summary>
        static void SetDefaultPropertiesForAccentProcess(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, string presetFillColorIndex, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            bool hasTextInset = false;

            if (shapeType == AutoShapeType.RoundedRectangle)
            {
                hasTextInset = true;
                // Guides are added before SetShapeProperties, so the geometry is already adjusted
                // when the shape properties are applied.
                smartArtShape.GetGuideList().Add("adj", "val 10000");
            }
            else
            {
                smartArtShape.GetGuideList().Add("adj1", "val 60000");
                smartArtShape.GetGuideList().Add("adj2", "val 50000");
            }

            SetShapeProperties(smartArtShape, false, false, 0, left, top, width, height, shapeType, false, true, true, presetFillColorIndex);

            // Attaches the node's first paragraph and returns the collection key. For a null node
            // this is a new Guid, so arrows never collide with node keys.
            Guid guid = InitializeParagraphAndGenerateGuid(node, smartArtShape);

            // Runs after the paragraph is attached, so the text body passed in already holds the
            // node's text. Every Accent Process shape gets left alignment and the value 2900,
            // whatever its type.
            InitializeDefaultFontColor(smartArtShape.TextBody, HorizontalAlignment.Left, hasTextInset, 2900);
            // The key is the node's Id. A second shape for the same node would reuse that key in
            // the collection.
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }

        /// <summary>
        /// Lays out a staircase that steps down and right. Each of three nodes gets a rounded
        /// rectangle for its own text and a plain rectangle beside it for its first child's text.
        /// Two bent-up arrows join the steps. Rounded rectangles step by 1954262 across and 1853352
        /// down: for example, 74048 + 1954262 = 2028310 and 31045 + 1853352 = 1884397. The arrows
        /// are added before the boxes they sit under, so they come earlier in the collection.
        /// </summary>
        static void InitializeDefaultPropertiesForStepDownProcess(SmartArt smartArt)
        {
            if (!_created)
                return;

            SetDefaultPropertiesForStepDownProcess(null, AutoShapeType.BentUpArrow, 445009, 1583167, 1400175, 1594049, smartArt);
            SetDefaultPropertiesForStepDownProcess(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 74048, 31045, 2357070, 1649872, smartArt);
            SetDefaultPropertiesForStepDownProcess(null, AutoShapeType.BentUpArrow, 2399271, 3436519, 1400175, 1594049, smartArt);
            SetDefaultPropertiesForStepDownProcess(smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 2028310, 1884397, 2357070, 1649872, smartArt);
            SetDefaultPropertiesForStepDownProcess(smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 3982572, 3737748, 2357070, 1649872, smartArt);
            // The same top-level node is passed again with the Rectangle type. The setter reads
            // this as a request for the node's first child, so the node needs at least one child.
            SetDefaultPropertiesForStepDownProcess(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 2431119, 188398, 1714308, 1333500, smartArt);
            SetDefaultPropertiesForStepDownProcess(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 4385381, 2041750, 1714308, 1333500, smartArt);
            SetDefaultPropertiesForStepDownProcess(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 6339643, 3895101, 1714308, 1333500, smartArt);
        }

        /// <summary>
        /// Builds one Step Down shape and handles the node's text itself instead of calling
        /// InitializeParagraphAndGenerateGuid. If the node has no paragraph, one is added to the
        /// node's own text body. This means the shape always gets a paragraph, and the node may
        /// gain one as a side effect. A Rectangle shows ChildNodes[0] of the given node. Any other
        /// type with a node shows the node itself.
        /// </summary>
        static void SetDefaultPropertiesForStepDownProcess(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            // Defaults apply to arrows and rounded rectangles. Only the child rectangle turns them
            // off below.
            bool isFillNotAllowed = true, hasTextInset = true;
            // Stays a fresh Guid when node is null, which is the case for the bent-up arrows.
            Guid guid = Guid.NewGuid();

            if (node != null)
            {
                SmartArtNode smartArtNode = node as SmartArtNode;

                if (shapeType == AutoShapeType.Rectangle)
                {
                    // The cast assumes the child is a SmartArtNode. The child's Id becomes the
                    // key, so this rectangle does not clash with the parent's rounded rectangle.
                    SmartArtNode childNode = smartArtNode.ChildNodes[0] as SmartArtNode;
                    guid = childNode.Id;

                    // Paragraphs.Add() on the child's own text body creates the paragraph the
                    // shape then displays.
                    if (childNode.TextBody.Paragraphs.Count == 0)
                        (smartArtShape.TextBody.Paragraphs as Paragraphs).Add(childNode.TextBody.Paragraphs.Add() as Paragraph);
                    else
                        (smartArtShape.TextBody.Paragraphs as Paragraphs).Add(childNode.TextBody.Paragraphs[0] as Paragraph);

                    (smartArtShape.TextBody.Paragraphs[0] as Paragraph).NodeId = guid;
                    // The side rectangle is the only Step Down shape with fill allowed and no text
                    // inset.
                    isFillNotAllowed = false;
                    hasTextInset = false;
                }
                else
                {
                    // The rounded rectangle is keyed by the top-level node's Id, separate from its
                    // child's rectangle.
                    guid = smartArtNode.Id;

                    if (smartArtNode.TextBody.Paragraphs.Count == 0)
                        (smartArtShape.TextBody.Paragraphs as Paragraphs).Add(smartArtNode.TextBody.Paragraphs.Add() as Paragraph);
                    else
                        (smartArtShape.TextBody.Paragraphs as Paragraphs).Add(smartArtNode.TextBody.Paragraphs[0] as Paragraph);

                    (smartArtShape.TextBody.Paragraphs[0] as Paragraph).NodeId = guid;
                }
            }

            int rotation = 0;

            if (shapeType == AutoShapeType.BentUpArrow)
            {
                // Bent-up arrows are turned by 5400000 in SetShapeProperties' rotation argument.
                // All other Step Down shapes stay at 0.
                rotation = 5400000;
                smartArtShape.GetGuideList().Add("adj1", "val 32840");
                smartArtShape.GetGuideList().Add("adj2", "val 25000");
                // Three guides shape the bent arrow, while every non-arrow shape gets only the
                // single "adj" guide below.
                smartArtShape.GetGuideList().Add("adj3", "val 35780");
            }
            else
                smartArtShape.GetGuideList().Add("adj", "val 16670");

            // The Step Down setter passes no preset color index, unlike the Accent Process setter.
            SetShapeProperties(smartArtShape, false, false, rotation, left, top, width, height, shapeType, false, hasTextInset, isFillNotAllowed);

            // Only rounded rectangles get centered text at 6000. Child rectangles keep their text
            // without this default.
            if (shapeType == AutoShapeType.RoundedRectangle)
                InitializeDefaultFontColor(smartArtShape.TextBody, HorizontalAlignment.Center, true, 6000);

            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }

        /// <summary>
        /// Lays out an ascending staircase: three rotated corners, two small triangles between
        /// them, then one rectangle per top-level node. Rectangle tops rise by about 691409 each
        /// step (2525889, 1834480, 1143070), while lefts advance by 2794126. The decorations are
        /// all added before any text shape.
        /// </summary>
        static void InitializeDefaultPropertiesForStepUpProcess(SmartArt smartArt)
        {
            if (!_created)
                return;

            // Corners, triangles and other null-node shapes get fresh Guid keys and no text.
            SetDefaultPropertiesForStepUpProcess(null, AutoShapeType.Corner, 507673, 1770520, 1519334, 2528139, smartArt);
            SetDefaultPropertiesForStepUpProcess(null, AutoShapeType.IsoscelesTriangle, 2105832, 1584396, 430644, 430644, smartArt);
            SetDefaultPropertiesForStepUpProcess(null, AutoShapeType.Corner, 3301799, 1079111, 1519334, 2528139, smartArt);
            SetDefaultPropertiesForStepUpProcess(null, AutoShapeType.IsoscelesTriangle, 4899957, 892986, 430644, 430644, smartArt);
            SetDefaultPropertiesForStepUpProcess(null, AutoShapeType.Corner, 6095925, 387702, 1519334, 2528139, smartArt);
            SetDefaultPropertiesForStepUpProcess(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 254058, 2525889, 2282418, 2000673, smartArt);
            SetDefaultPropertiesForStepUpProcess(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 3048184, 1834480, 2282418, 2000673, smartArt);
            SetDefaultPropertiesForStepUpProcess(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 5842310, 1143070, 2282418, 2000673, smartArt);
        }

        /// <summary>
        /// Builds one Step Up shape. Rectangles are the text holders, so they alone allow fill and
        /// drop the text inset. Corners and triangles keep both defaults. No default font color is
        /// set here, unlike most other setters.
        /// </summary>
        static void SetDefaultPropertiesForStepUpProcess(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            bool isFillNotAllowed = true, hasTextInset = true;

            if (shapeType == AutoShapeType.Rectangle)
            {
                isFillNotAllowed = false;
                hasTextInset = false;
            }

            int rotation = 0;

            if (shapeType == AutoShapeType.Corner)
            {
                // Corners are rotated by the same 5400000 value used for the Step Down arrows, and
                // they get two guides.
                rotation = 5400000;
                smartArtShape.GetGuideList().Add("adj1", "val 16120");
                smartArtShape.GetGuideList().Add("adj2", "val 16110");
            }
            else
                smartArtShape.GetGuideList().Add("adj", "val 100000");

            SetShapeProperties(smartArtShape, false, false, rotation, left, top, width, height, shapeType, false, hasTextInset, isFillNotAllowed);
            // Geometry is applied before the paragraph is attached. For a node whose first shape
            // has a non-automatic fill, this call then overrides the fill set above.
            Guid guid = InitializeParagraphAndGenerateGuid(node, smartArtShape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }

        /// <summary>
        /// Lays out three rounded boxes in a row with right arrows between them. Boxes step by
        /// 2989263 (7143, 2996406, 5985668). The first arrow starts at 2355850, past the first
        /// box's right edge of 7143 + 2135187 = 2142330.
        /// </summary>
        static void InitializeDefaultPropertiesForBasicProcess(SmartArt smartArt)
        {
            if (!_created)
                return;

            SetDefaultPropertiesForBasicProcess(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 7143, 2068777, 2135187, 1281112, smartArt);
            SetDefaultPropertiesForBasicProcess(null, AutoShapeType.RightArrow, 2355850, 2444570, 452659, 529526, smartArt);
            SetDefaultPropertiesForBasicProcess(smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 2996406, 2068777, 2135187, 1281112, smartArt);
            SetDefaultPropertiesForBasicProcess(null, AutoShapeType.RightArrow, 5345112, 2444570, 452659, 529526, smartArt);
            SetDefaultPropertiesForBasicProcess(smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 5985668, 2068777, 2135187, 1281112, smartArt);
        }

        /// <summary>
        /// Builds one Basic Process shape. Rounded rectangles get one "adj" guide and the true flag
        /// for the font default. Arrows get the two-guide pair, turn isFillNotAllowed off, and get
        /// the false flag.
        /// </summary>
        static void SetDefaultPropertiesForBasicProcess(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            bool isFillNotAllowed = true, isThemeBackground = false;

            if (shapeType == AutoShapeType.RoundedRectangle)
            {
                smartArtShape.GetGuideList().Add("adj", "val 10000");
                isThemeBackground = true;
            }
            else
            {
                smartArtShape.GetGuideList().Add("adj1", "val 60000");
                smartArtShape.GetGuideList().Add("adj2", "val 50000");
                isFillNotAllowed = false;
            }

            // isFillNotAllowed travels in the second-to-last boolean slot here, and the last slot
            // is always true. Check SetShapeProperties' parameter order before changing this call.
            SetShapeProperties(smartArtShape, false, false, 0, left, top, width, height, shapeType, false, isFillNotAllowed, true);
            Guid guid = InitializeParagraphAndGenerateGuid(node, smartArtShape);

            // The flag chosen above is the third argument here, so only rounded rectangles pass
            // true. Every Basic Process shape gets centered text at 5500.
            InitializeDefaultFontColor(smartArtShape.TextBody, HorizontalAlignment.Center, isThemeBackground, 5500);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }

        /// <summary>
        /// Shared by most setters. It returns the key a shape is stored under and attaches text. A
        /// null node yields a new random Guid and leaves the shape untouched. Otherwise the node
        /// must be a SmartArtNode with at least one entry in Shapes, because both are read without
        /// checks.
        /// </summary>
        static Guid InitializeParagraphAndGenerateGuid(ISmartArtNode node, SmartArtShape smartArtShape)
        {
            Guid guid = Guid.NewGuid();

            if (node != null)
            {
                SmartArtNode smartArtNode = node as SmartArtNode;
                // The node's Id replaces the random Guid, which ties the shape to its node in the
                // collection.
                guid = smartArtNode.Id;

                // A node with no paragraphs leaves the shape with no paragraph. This helper,
                // unlike the Step Down and Target List setters, never creates one.
                if (smartArtNode.TextBody.Paragraphs.Count != 0)
                {
                    (smartArtShape.TextBody.Paragraphs as Paragraphs).Add(smartArtNode.TextBody.Paragraphs[0] as Paragraph);
                    (smartArtShape.TextBody.Paragraphs[0] as Paragraph).NodeId = guid;
                }

                // The node's fill is copied only when it has been set to something other than
                // Automatic. Otherwise the fill from SetShapeProperties stays.
                if(node.Shapes[0].Fill.FillType != FillType.Automatic)
                   smartArtShape.SetFill(node.Shapes[0].Fill as Fill);
            }

            return guid;
        }


        /// <summary>
        /// Lays out a three-level table: one full-width root, two second-level boxes and three
        /// leaves, all rounded rectangles of height 1709208 on rows at tops 1947, 1854729 and
        /// 3707511. The first child spans both of its children: 932 + 5308242 = 5309174, which
        /// matches the second grandchild's right edge of 2709644 + 2599531 = 5309175. The root
        /// needs two children, and its first child needs two children.
        /// </summary>
        static void InitializeDefaultPropertiesForTableHierarchy(SmartArt smartArt)
        {
            if (!_created)
                return;

            SetDefaultPropertiesForTableHierarchy(smartArt._nodeCollection[0], 932, 1947, 8126134, 1709208, smartArt);
            SetDefaultPropertiesForTableHierarchy(smartArt._nodeCollection[0].ChildNodes[0], 932, 1854729, 5308242, 1709208, smartArt);
            SetDefaultPropertiesForTableHierarchy(smartArt._nodeCollection[0].ChildNodes[0].ChildNodes[0], 932, 3707511, 2599531, 1709208, smartArt);
            SetDefaultPropertiesForTableHierarchy(smartArt._nodeCollection[0].ChildNodes[0].ChildNodes[1], 2709644, 3707511, 2599531, 1709208, smartArt);
            SetDefaultPropertiesForTableHierarchy(smartArt._nodeCollection[0].ChildNodes[1], 5527536, 1854729, 2599531, 1709208, smartArt);
            SetDefaultPropertiesForTableHierarchy(smartArt._nodeCollection[0].ChildNodes[1].ChildNodes[0], 5527536, 3707511, 2599531, 1709208, smartArt);
        }

        /// <summary>
        /// Each Table Hierarchy shape is a rounded rectangle with the same "adj" guide, centered
        /// text at 6500 and the true flag.
        /// </summary>
        static void SetDefaultPropertiesForTableHierarchy(ISmartArtNode node, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            smartArtShape.GetGuideList().Add("adj", "val 10000");
            SetShapeProperties(smartArtShape, false, false, 0, left, top, width, height, AutoShapeType.RoundedRectangle, false, true, true);

            Guid guid = InitializeParagraphAndGenerateGuid(node, smartArtShape);
            InitializeDefaultFontColor(smartArtShape.TextBody, HorizontalAlignment.Center, true, 6500);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }

        /// <summary>
        /// Lays out two stacked groups. The six calls without a node add ovals in sets of three: a
        /// large circle, a smaller circle inside it and a tiny dot (95142, then 93200 in the second
        /// set). The six node calls then add text rectangles for two top-level nodes and two
        /// children each. The oval lefts (2498328, 2632975, 2889151) move inward as size shrinks.
        /// </summary>
        static void InitializeDefaultPropertiesForVerticalCircleList(SmartArt smartArt)
        {
            if (!_created)
                return;

            SetDefaultPropertiesForVerticalCircleList(2498328, 2286, 2846391, 2846391, smartArt);
            SetDefaultPropertiesForVerticalCircleList(2632975, 121835, 512350, 512350, smartArt);
            SetDefaultPropertiesForVerticalCircleList(2889151, 899225, 95142, 95142, smartArt);
            SetDefaultPropertiesForVerticalCircleList(2498328, 2569988, 2846391, 2846391, smartArt);
            SetDefaultPropertiesForVerticalCircleList(2632975, 2689537, 512350, 512350, smartArt);
            SetDefaultPropertiesForVerticalCircleList(2889151, 3461517, 93200, 93200, smartArt);
            SetDefaultPropertiesForVerticalCircleList(smartArt._nodeCollection[0], 2889151, 121835, 2740520, 512350, smartArt);
            SetDefaultPropertiesForVerticalCircleList(smartArt._nodeCollection[0].ChildNodes[0], 2889151, 634185, 2740520, 327580, smartArt);
            SetDefaultPropertiesForVerticalCircleList(smartArt._nodeCollection[0].ChildNodes[1], 2889151, 1060791, 2740520, 327580, smartArt);
            SetDefaultPropertiesForVerticalCircleList(smartArt._nodeCollection[1], 2889151, 2689537, 2740520, 512350, smartArt);
            SetDefaultPropertiesForVerticalCircleList(smartArt._nodeCollection[1].ChildNodes[0], 2889151, 3201887, 2740520, 316777, smartArt);
            SetDefaultPropertiesForVerticalCircleList(smartArt._nodeCollection[1].ChildNodes[1], 2889151, 3614425, 2740520, 316777, smartArt);
        }

        /// <summary>
        /// Overload without a node: draws an oval with no text under a fresh Guid. C# overload
        /// resolution picks it for calls with no leading node argument.
        /// </summary>
        static void SetDefaultPropertiesForVerticalCircleList(int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            SetShapeProperties(smartArtShape, false, false, 0, left, top, width, height, AutoShapeType.Oval, false, true, true);
            smartArt.DataModel.SmartArtShapeCollection.Add(Guid.NewGuid(), smartArtShape);
        }

        /// <summary>
        /// Overload with a node: a text rectangle with both trailing booleans false. This differs
        /// from the ovals, which pass true, true. No font default is applied.
        /// </summary>
        static void SetDefaultPropertiesForVerticalCircleList(ISmartArtNode node, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            SetShapeProperties(smartArtShape, false, false, 0, left, top, width, height, AutoShapeType.Rectangle, false, false, false);

            Guid guid = InitializeParagraphAndGenerateGuid(node, smartArtShape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }

        /// <summary>
        /// Lays out two columns. Each has an "accent1" parent box over two "lt1" child boxes, on
        /// rows at tops 661, 1935427 and 3870192. Children are indented 619125 from their parent,
        /// for example 1200546 - 581421. Each top-level node needs two children.
        /// </summary>
        static void InitializeDefaultPropertiesForHierarchyList(SmartArt smartArt)
        {
            if (!_created)
                return;

            SetDefaultPropertiesForHierarchyList(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 581421, 661, 3095624, 1547812, "accent1", smartArt);
            SetDefaultPropertiesForHierarchyList(smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.RoundedRectangle, 1200546, 1935427, 2476499, 1547812, "lt1", smartArt);
            SetDefaultPropertiesForHierarchyList(smartArt._nodeCollection[0].ChildNodes[1], AutoShapeType.RoundedRectangle, 1200546, 3870192, 2476499, 1547812, "lt1", smartArt);
            SetDefaultPropertiesForHierarchyList(smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 4450953, 661, 3095624, 1547812, "accent1", smartArt);
            SetDefaultPropertiesForHierarchyList(smartArt._nodeCollection[1].ChildNodes[0], AutoShapeType.RoundedRectangle, 5070078, 1935427, 2476499, 1547812, "lt1", smartArt);
            SetDefaultPropertiesForHierarchyList(smartArt._nodeCollection[1].ChildNodes[1], AutoShapeType.RoundedRectangle, 5070078, 3870192, 2476499, 1547812, "lt1", smartArt);
        }

        /// <summary>
        /// Every Hierarchy List shape is a rounded rectangle with the same guide. The color string
        /// drives both the fill passed to SetShapeProperties and the font flag below.
        /// </summary>
        static void SetDefaultPropertiesForHierarchyList(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, string presetFillColorIndex, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            smartArtShape.GetGuideList().Add("adj", "val 10000");
            SetShapeProperties(smartArtShape, false, false, 0, left, top, width, height, shapeType, false, true, true, presetFillColorIndex);

            Guid guid = InitializeParagraphAndGenerateGuid(node, smartArtShape);

            // This is an exact string comparison. Any color string other than "accent1", including
            // "lt1", takes the false branch.
            if(presetFillColorIndex == "accent1")
                InitializeDefaultFontColor(smartArtShape.TextBody, HorizontalAlignment.Center, true,6500);
            else
                InitializeDefaultFontColor(smartArtShape.TextBody, HorizontalAlignment.Center, false, 6500);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }

        /// <summary>
        /// Builds a target of three concentric pies with one label rectangle per ring and a
        /// narrower child rectangle on the right of each ring. Each pie starts at the rectangle's
        /// top and shrinks by 853441 from each side per ring. The top-level nodes each need two
        /// children, because the child rectangles read ChildNodes[0] and ChildNodes[1].
        /// </summary>
        static void InitializeDefaultPropertiesForTargetList(SmartArt smartArt)
        {
            if (!_created)
                return;

            SetDefaultPropertiesForTargetList(null, AutoShapeType.Pie, 0, 270933, 4876800, 4876800, false, smartArt);
            SetDefaultPropertiesForTargetList(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 2438400, 270933, 5689599, 4876800, false, smartArt);
            SetDefaultPropertiesForTargetList(null, AutoShapeType.Pie, 853441, 1733976, 3169916, 3169916, false, smartArt);
            SetDefaultPropertiesForTargetList(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 2438400, 1733976, 5689599, 3169916, false, smartArt);
            SetDefaultPropertiesForTargetList(null, AutoShapeType.Pie, 1706880, 3197014, 1463038, 1463038, false, smartArt);
            SetDefaultPropertiesForTargetList(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 2438400, 3197014, 5689599, 1463038, false, smartArt);
            // The true flag makes the setter show the node's two children instead of the node
            // itself, keyed by the first child's Id.
            SetDefaultPropertiesForTargetList(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 5283200, 270933, 2844799, 1463043, true, smartArt);
            SetDefaultPropertiesForTargetList(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 5283200, 1733976, 2844799, 1463038, true, smartArt);
            SetDefaultPropertiesForTargetList(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 5283200, 3197014, 2844799, 1463038, true, smartArt);
        }

        /// <summary>
        /// Builds one Target List shape and attaches its text directly. Every node call runs
        /// Paragraphs.Add() on the node's text body, even when paragraphs already exist, so each
        /// call adds a new paragraph to that node.
        /// </summary>
        static void SetDefaultPropertiesForTargetList(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, bool isChildNode, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            bool fillNotAllowed = true, hasTextInset = true;
            Guid guid = Guid.NewGuid();

            if (node != null)
            {
                SmartArtNode smartArtNode = node as SmartArtNode;

                if (isChildNode)
                {
                    // A child shape holds two paragraphs, one per child. The first child's Id is
                    // the collection key, and the second child's Id is written only into the
                    // second paragraph's NodeId.
                    SmartArtNode childNode = smartArtNode.ChildNodes[0] as SmartArtNode;
                    guid = childNode.Id;
                    (smartArtShape.TextBody.Paragraphs as Paragraphs).Add(childNode.TextBody.Paragraphs.Add() as Paragraph);
                    (smartArtShape.TextBody.Paragraphs[0] as Paragraph).NodeId = guid;
                    childNode = smartArtNode.ChildNodes[1] as SmartArtNode;
                    (smartArtShape.TextBody.Paragraphs as Paragraphs).Add(childNode.TextBody.Paragraphs.Add() as Paragraph);
                    (smartArtShape.TextBody.Paragraphs[1] as Paragraph).NodeId = childNode.Id;
                    // Child rectangles are the only Target List shapes with fill allowed and no
                    // text inset.
                    fillNotAllowed = false;
                    hasTextInset = false;
                }
                else
                {
                    // Non-child label rectangles are keyed by the node's Id, so they do not clash
                    // with the child rectangle keyed by ChildNodes[0].Id.
                    guid = smartArtNode.Id;
                    (smartArtShape.TextBody.Paragraphs as Paragraphs).Add(smartArtNode.TextBody.Paragraphs.Add() as Paragraph);
                    (smartArtShape.TextBody.Paragraphs[0] as Paragraph).NodeId = guid;
                }
            }

            // Rectangles keep "lt1", and only pies switch to "accent1".
            string presetFillColorIndex = "lt1";
            if (shapeType == AutoShapeType.Pie)
            {
                // Pies are the only shapes here that get adjust guides. Rectangles get none.
                smartArtShape.GetGuideList().Add("adj1", "val 5400000");
                smartArtShape.GetGuideList().Add("adj2", "val 16200000");
                presetFillColorIndex = "accent1";
            }                

            // No default font color is applied to any Target List shape.
            SetShapeProperties(smartArtShape, false, false, 0, left, top, width, height, shapeType, false, hasTextInset, fillNotAllowed, presetFillColorIndex);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }

        /// <summary>
        /// Builds one large triangle, then three stacked "lt1" boxes for nodes 0 to 2, stepping
        /// down by 1443037 (544777, 1987814) and 1443038 (to 3430852). The triangle is square,
        /// 5418667 on each side, and is added first, so it precedes the boxes in the collection.
        /// </summary>
        static void InitializeDefaultPropertiesForPyramidList(SmartArt smartArt)
        {
            if (!_created)
                return;

            SetDefaultPropertiesForPyramidList(null, AutoShapeType.IsoscelesTriangle, 948266, 0, 5418667, 5418667, smartArt);
            SetDefaultPropertiesForPyramidList(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 3657599, 544777, 3522133, 1282700, smartArt);
            SetDefaultPropertiesForPyramidList(smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 3657599, 1987814, 3522133, 1282700, smartArt);
            SetDefaultPropertiesForPyramidList(smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 3657599, 3430852, 3522133, 1282700, smartArt);
        }

        /// <summary>
        /// Builds one Pyramid List shape. Only the color depends on the type, and no guides or font
        /// defaults are set.
        /// </summary>
        static void SetDefaultPropertiesForPyramidList(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            string presetFillColorIndex = "accent1";

            if (shapeType == AutoShapeType.RoundedRectangle)
                presetFillColorIndex = "lt1";

            SetShapeProperties(smartArtShape, false, false, 0, left, top, width, height, shapeType, false, true, true, presetFillColorIndex);
            Guid guid = InitializeParagraphAndGenerateGuid(node, smartArtShape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }


        /// <summary>
        /// Builds a large block arc that runs past the top-left of the drawing, three label
        /// rectangles and three circles. Its left of -6125176 and width of 7293488 put its right
        /// edge at 1168312, and its bottom is at -937410 + 7293488 = 6356078. These calls read
        /// smartArt.Nodes rather than _nodeCollection, which the other layouts use. Each rectangle
        /// is added before the circle that overlaps its left end.
        /// </summary>
        static void InitializeDefaultPropertiesForVerticalCurvedList(SmartArt smartArt)
        {
            if (!_created)
                return;

            SetDefaultPropertiesForVerticalCurvedList(null, AutoShapeType.BlockArc, -6125176, -937410, 7293488, 7293488, smartArt);
            SetDefaultPropertiesForVerticalCurvedList(smartArt.Nodes[0], AutoShapeType.Rectangle, 752110, 541866, 7301111, 1083733, smartArt);
            SetDefaultPropertiesForVerticalCurvedList(null, AutoShapeType.Oval, 74777, 406400, 1354666, 1354666, smartArt);
            SetDefaultPropertiesForVerticalCurvedList(smartArt.Nodes[1], AutoShapeType.Rectangle, 1146048, 2167466, 6907174, 1083733, smartArt);
            SetDefaultPropertiesForVerticalCurvedList(null, AutoShapeType.Oval, 468714, 2032000, 1354666, 1354666, smartArt);
            SetDefaultPropertiesForVerticalCurvedList(smartArt.Nodes[2], AutoShapeType.Rectangle, 752110, 3793066, 7301111, 1083733, smartArt);
            SetDefaultPropertiesForVerticalCurvedList(null, AutoShapeType.Oval, 74777, 3657600, 1354666, 1354666, smartArt);
        }

        /// <summary>
        /// Builds one Vertical Curved List shape. The block arc alone allows fill and gets three
        /// guides. Arcs and ovals use "lt1" while rectangles keep "accent1". Only rectangles get
        /// the left-aligned font default.
        /// </summary>
        static void SetDefaultPropertiesForVerticalCurvedList(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            bool isFillNotAllowed = true;
            string presetFillColorIndex = "accent1";

            if(shapeType == AutoShapeType.BlockArc)
            {
                isFillNotAllowed = false;
                smartArtShape.GetGuideList().Add("adj1", "val 18900000");
                smartArtShape.GetGuideList().Add("adj2", "val 2700000");
                smartArtShape.GetGuideList().Add("adj3", "val 296");
                presetFillColorIndex = "lt1";
            }
            else if(shapeType == AutoShapeType.Oval)
            {
                presetFillColorIndex = "lt1";
            }

            SetShapeProperties(smartArtShape, false, false, 0, left, top, width, height, shapeType, false, true, isFillNotAllowed, presetFillColorIndex);
            Guid guid = InitializeParagraphAndGenerateGuid(node, smartArtShape);

            // Only rectangles show node text, so only they get left alignment at 5600. The
            // node-less arc and ovals are skipped.
            if (shapeType == AutoShapeType.Rectangle)
                InitializeDefaultFontColor(smartArtShape.TextBody, HorizontalAlignment.Left,true,5600);

            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }

        /// <summary>
        /// Lays out three bands stacked from the bottom up. Node 2 is added first as a plain
        /// full-width rectangle at the bottom, and nodes 1 and 0 are added as rotated up-arrow
        /// callouts above it. Each band's two children sit side by side, each 4064000 wide, half of
        /// the 8128000 band. Each top-level node needs two children.
        /// </summary>
        static void InitializeDefaultPropertiesForSegmentedProcess(SmartArt smartArt)
        {
            if (!_created)
                return;

            // Only this bottom band passes true for isChildNode, even though it is a top-level
            // node.
            SetDefaultPropertiesForSegmentedProcess(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 0, 4078917, 8128000, 1338791, true, smartArt);
            SetDefaultPropertiesForSegmentedProcess(smartArt._nodeCollection[2].ChildNodes[0], AutoShapeType.Rectangle, 0, 4775089, 4064000, 615844, false, smartArt);
            SetDefaultPropertiesForSegmentedProcess(smartArt._nodeCollection[2].ChildNodes[1], AutoShapeType.Rectangle, 4064000, 4775089, 4064000, 615844, false, smartArt);
            SetDefaultPropertiesForSegmentedProcess(smartArt._nodeCollection[1], AutoShapeType.UpArrowCallout, 0, 2039937, 8128000, 2059061, false, smartArt);
            SetDefaultPropertiesForSegmentedProcess(smartArt._nodeCollection[1].ChildNodes[0], AutoShapeType.Rectangle, 0, 2762668, 4064000, 615844, false, smartArt);
            SetDefaultPropertiesForSegmentedProcess(smartArt._nodeCollection[1].ChildNodes[1], AutoShapeType.Rectangle, 4064000, 2762668, 4064000, 615844, false, smartArt);
            SetDefaultPropertiesForSegmentedProcess(smartArt._nodeCollection[0], AutoShapeType.UpArrowCallout, 0, 957, 8128000, 2059061, false, smartArt);
            SetDefaultPropertiesForSegmentedProcess(smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 0, 723688, 4064000, 615844, false, smartArt);
            // The last child's height is 615659, slightly less than the 615844 used by the other
            // children.
            SetDefaultPropertiesForSegmentedProcess(smartArt._nodeCollection[0].ChildNodes[1], AutoShapeType.Rectangle, 4064000, 723688, 4064000, 615659, false, smartArt);
        }

        /// <summary>
        /// Builds one Segmented Process shape. isChildNode is passed to SetShapeProperties as its
        /// last argument, and the font flag is true for those shapes and for the callouts. Child
        /// rectangles with a false isChildNode get the false flag.
        /// </summary>
        static void SetDefaultPropertiesForSegmentedProcess(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, bool isChildNode, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);

            int rotation = 0;
            bool hasTextInset = false;

            if (shapeType == AutoShapeType.UpArrowCallout)
            {
                // 10800000 is twice the 5400000 rotation used for the step arrows and corners. It
                // applies only to the callouts.
                rotation = 10800000;
            }

            if (isChildNode || shapeType == AutoShapeType.UpArrowCallout)
            {
                hasTextInset = true;
            }

            SetShapeProperties(smartArtShape, false, false, rotation, left, top, width, height, shapeType, false, true, true, isChildNode);

            Guid guid = InitializeParagraphAndGenerateGuid(node, smartArtShape);

            // Every Segmented Process shape gets centered text at 2500. Only the flag varies.
            InitializeDefaultFontColor(smartArtShape.TextBody, HorizontalAlignment.Center, hasTextInset, 2500);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }

        /// <summary>
        /// Builds a full-width header for node 0, three equal columns for its children and a thin
        /// node-less footer. Columns are 2706687 wide at lefts 3968, 2710656 and 5417343, so each
        /// starts 2706688 after the previous one. The header (height 1625600) and columns (height
        /// 3413760) are stacked with no gap: 1625600 + 3413760 = 5039360 is the footer's top.
        /// </summary>
        static void InitializeDefaultPropertiesForTableList(SmartArt smartArt)
        {
            if (!_created)
                return;

            SetDefaultPropertiesForTableList(smartArt._nodeCollection[0], 0, 0, 8128000, 1625600, true, smartArt);
            SetDefaultPropertiesForTableList(smartArt._nodeCollection[0].ChildNodes[0], 3968, 1625600, 2706687, 3413760, false, smartArt);
            SetDefaultPropertiesForTableList(smartArt._nodeCollection[0].ChildNodes[1], 2710656, 1625600, 2706687, 3413760, false, smartArt);
            SetDefaultPropertiesForTableList(smartArt._nodeCollection[0].ChildNodes[2], 5417343, 1625600, 2706687, 3413760, false, smartArt);
            SetDefaultPropertiesForTableList(null, 0, 5039360, 8128000, 379306, true, smartArt);
        }

        /// <summary>
        /// hasTextInset goes to SetShapeProperties as its last argument. The header and footer pass
        /// true, and the columns pass false.
        /// </summary>
        static void SetDefaultPropertiesForTableList(ISmartArtNode node, int left, int top, int width, int height, bool hasTextInset, SmartArt smartArt)
        {
            SmartArtShape smartArtShape = new SmartArtShape(smartArt);
            SetShapeProperties(smartArtShape, false, false, 0, left, top, width, height, AutoShapeType.Rectangle, false, true, true, hasTextInset);
            Guid guid = InitializeParagraphAndGenerateGuid(node, smartArtShape);

            // The footer has no node, so it gets no font default. Every node shape gets centered
            // text at 6500.
            if (node != null)
                InitializeDefaultFontColor(smartArtShape.TextBody, HorizontalAlignment.Center, true, 6500);

            smartArt.DataModel.SmartArtShapeCollection.Add(guid, smartArtShape);
        }

        /// <summary>
        /// Six calls pass top-level nodes in order 2, 1, 0, twice. The first three pass true and
        /// the last three pass false. Within each set, the three lefts are 665926, 2999547 and
        /// 5326294, but the node each left goes to is reversed between the sets. For example, node
        /// 2 gets 5326294 in the true set and 665926 in the false set.
        /// </summary>
        static void InitializeDefaultPropertiesForDescendingBlockList(SmartArt smartArt)
        {
            if (!_created)
                return;

            SetDefaultPropertiesForDescendingBlockList(smartArt._nodeCollection[2], 5326294, 1331366, 2135779, 4063458, true, smartArt);
            SetDefaultPropertiesForDescendingBlockList(smartArt._nodeCollection[1], 2999547, 645905, 2135779, 4746752, true, smartArt);
            SetDefaultPropertiesForDescendingBlockList(smartArt._nodeCollection[0], 665926, 0, 2135779, 5392657, true, smartArt);
            SetDefaultPropertiesForDescendingBlockList(smartArt._nodeCollection[2], 665926, 0, 1516403, 5418667, false, smartArt);
            SetDefaultPropertiesForDescendingBlockList(smartArt._nodeCollection[1], 2999547, 645905, 1516403, 4772761, false, smartArt);
            SetDefaultPropertiesForDescendingBlockList(smartArt._nodeCollection[0], 5326294, 1331366, 1516403, 4087300, false, smartArt);
        }
    }
}

/*
 * Builds the default shapes for several list-style SmartArt layouts and holds the shared helpers
 * that configure them. Each InitializeDefaultPropertiesFor… method returns at once unless the
 * static _created flag is true. It then calls a per-layout setter once per shape, passing
 * hard-coded offsets and sizes and either a node or null for shapes without text. Each setter
 * creates a SmartArtShape for the parent, sets its geometry, fill and line through one of the
 * SetShapeProperties overloads, and links paragraphs to node Ids. It then adds the shape to
 * parent.DataModel.SmartArtShapeCollection under a Guid key, so the order of setter calls is the
 * order of insertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Presentation.Drawing;
using Syncfusion.Presentation.RichText;

namespace Syncfusion.Presentation.SmartArtImplementation
{
    internal partial class SmartArt : Shape, ISmartArt
    {
        #region Methods

        /// <summary>
        /// Sets the default properties for a shape in the horizontal bullet list.
        /// </summary>
        /// <param name="source">The node.</param>
        /// <param name="shapeX">The horizontal offset of the shape.</param>
        /// <param name="shapeY">The vertical offset of the shape.</param>
        /// <param name="IsEmpty">Whether the node has no child shapes.</param>
        /// <param name="parent">The parent object.</param>
        private static void SetDefaultPropertiesForHorizontalBulletList(ISmartArtNode source, int shapeX, int shapeY, bool IsEmpty, SmartArt parent)
        {
            // Builds one shape for a node of the horizontal bullet list. When IsEmpty is false,
            // the node must have at least two child nodes. The first paragraph of each child goes
            // into this single shape, so the shape holds two paragraphs tagged with the children's
            // Ids and is keyed by the first child's Id. When IsEmpty is true, the node's own first
            // paragraph and Id are used.
            SmartArtShape shape = new SmartArtShape(parent);
            // The Guid generated here is replaced on both branches below, so the key always comes
            // from a node.
            Guid nodeId = Guid.NewGuid();
            SmartArtNode currentNode = (SmartArtNode)source;

            if (IsEmpty == false)
            {
                //retrieve data from node
                //retrieve first shape data
                SmartArtNode tempNode = (SmartArtNode)currentNode.ChildNodes[0];
                nodeId = tempNode.Id;
                // A child with no paragraphs gets one created through Add, and the paragraph
                // returned by Add is what the shape receives, so a paragraph is added to the shape
                // in either case.
                if (tempNode.TextBody.Paragraphs.Count == 0)
                    (shape.TextBody.Paragraphs as Paragraphs).Add(tempNode.TextBody.Paragraphs.Add());
                else
                    (shape.TextBody.Paragraphs as Paragraphs).Add(tempNode.TextBody.Paragraphs[0]);
                (shape.TextBody.Paragraphs[0] as Paragraph).NodeId = nodeId;
                //retrieve second shape data
                tempNode = (SmartArtNode)currentNode.ChildNodes[1];
                // The second child is handled the same way with the branches in the opposite
                // order; its paragraph is expected at index 1 of the shape's body, right after the
                // first child's.
                if (tempNode.TextBody.Paragraphs.Count > 0)
                    (shape.TextBody.Paragraphs as Paragraphs).Add(tempNode.TextBody.Paragraphs[0]);
                else
                    (shape.TextBody.Paragraphs as Paragraphs).Add(tempNode.TextBody.Paragraphs.Add());
                (shape.TextBody.Paragraphs[1] as Paragraph).NodeId = tempNode.Id;
            }
            else
            {
                //retrieve first shape data
                nodeId = currentNode.Id;
                // Same linking as the first child above, but reading the node itself because it
                // has no children to draw from.
                if (currentNode.TextBody.Paragraphs.Count == 0)
                    (shape.TextBody.Paragraphs as Paragraphs).Add(currentNode.TextBody.Paragraphs.Add());
                else
                    (shape.TextBody.Paragraphs as Paragraphs).Add(currentNode.TextBody.Paragraphs[0]);
                (shape.TextBody.Paragraphs[0] as Paragraph).NodeId = nodeId;
            }

            // Worked values: an empty node gives a 2476500 by 990600 shape with white text
            // (isRotate stays true), while a node with children gives 2476500 by 1932480 and keeps
            // the default font color.
            int shape1Y = 0;
            bool isRotate = true;
            if (IsEmpty)
            {
                shape1Y = 990600;
            }
            else
            {
                shape1Y = 1932480;
                isRotate = false;
            }
            // Thirteen arguments ending in a bool select the setFlip overload, so IsEmpty reaches
            // SetShapeFillAndLineProperties as setFlip; no guide list is added, and fill and line
            // are both requested.
            SetShapeProperties(shape, false, false, 0, shapeX, shapeY, 2476500, shape1Y, AutoShapeType.Rectangle, false, true, true, IsEmpty);
            // The first paragraph is centered at size 4400, and isRotate alone decides whether the
            // font is white.
            InitializeDefaultFontColor(shape.TextBody as TextBody, HorizontalAlignment.Center, isRotate, 4400);
            // The key matches the NodeId written on paragraph 0 above.
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initializes the vertical box list.
        /// </summary>
        /// <param name="parent">The Smart Art</param>
        private static void InitializeDefaultPropertiesForVerticalBoxList(SmartArt parent)
        {
            // Requires at least three entries in parent.Nodes. Builds six shapes in pairs: a
            // full-width rectangle with no node at x 0, then a rounded rectangle for node i at x
            // 406400. Each rounded rectangle sits 605160 above its rectangle (635553 − 30393), and
            // each pair steps down by 1859760 (2495313 − 635553, 4355073 − 2495313).
            if (_created == false)
                return;
            SetDefaultPropertiesForVerticalBoxList(null, AutoShapeType.Rectangle, 0, 635553, parent);
            SetDefaultPropertiesForVerticalBoxList(parent.Nodes[0], AutoShapeType.RoundedRectangle, 406400, 30393, parent);
            SetDefaultPropertiesForVerticalBoxList(null, AutoShapeType.Rectangle, 0, 2495313, parent);
            SetDefaultPropertiesForVerticalBoxList(parent.Nodes[1], AutoShapeType.RoundedRectangle, 406400, 1890153, parent);
            SetDefaultPropertiesForVerticalBoxList(null, AutoShapeType.Rectangle, 0, 4355073, parent);
            SetDefaultPropertiesForVerticalBoxList(parent.Nodes[2], AutoShapeType.RoundedRectangle, 406400, 3749913, parent);
        }

        /// <summary>
        /// This method set default properties to the shape in the vertical box list
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="autoType">Type of the auto.</param>
        /// <param name="shapeX">shapeX attribute size of the shape</param>
        /// <param name="shapeY">shapeY attribute size of the shape</param>
        /// <param name="parent">the parent object</param>
        private static void SetDefaultPropertiesForVerticalBoxList(ISmartArtNode node, AutoShapeType autoType, int shapeX, int shapeY, SmartArt parent)
        {
            // Size depends only on autoType: Rectangle gives 8128000 by 1033200, and any other
            // type gives 5689600 by 1210320. The twelve-argument overload adds no guide list and
            // requests both fill and line.
            SmartArtShape shape = new SmartArtShape(parent);
            int shape1X = 0, shape1Y = 0;
            if (autoType == AutoShapeType.Rectangle)
            {
                shape1X = 8128000;
                shape1Y = 1033200;
            }
            else
            {
                shape1X = 5689600;
                shape1Y = 1210320;
            }
            SetShapeProperties(shape, false, false, 0, shapeX, shapeY, shape1X, shape1Y, autoType, false, true, true);
            // Runs after the geometry is set and returns the Guid used as the collection key,
            // including for the null-node rectangles.
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            
            // Every shape of this layout gets left-aligned white text at size 4100 in its first
            // paragraph, if it has one.
            InitializeDefaultFontColor(shape.TextBody as TextBody, HorizontalAlignment.Left, true, 4100);
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }
        /// <summary>
        /// Initializes the vertical bullet list.
        /// </summary>
        /// <param name="parent">The Smart Art</param>
        private static void InitializeDefaultPropertiesForVerticalBulletList(SmartArt parent)
        {
            // Requires at least two entries in _nodeCollection, each with at least one child.
            // Every node yields two shapes. The first is a rounded rectangle for the node itself.
            // The second is a rectangle for the node's first child, 1198080 lower (1649493 −
            // 451413), which equals the rounded rectangle's height. The second pair starts 2257920
            // below the first (2709333 − 451413).
            if (_created == false)
                return;
            SetDefaultPropertiesForVerticalBulletList((ISmartArtNode)parent._nodeCollection[0], AutoShapeType.RoundedRectangle, 0, 451413, parent);
            SetDefaultPropertiesForVerticalBulletList((ISmartArtNode)parent._nodeCollection[0], AutoShapeType.Rectangle, 0, 1649493, parent);
            SetDefaultPropertiesForVerticalBulletList((ISmartArtNode)parent._nodeCollection[1], AutoShapeType.RoundedRectangle, 0, 2709333, parent);
            SetDefaultPropertiesForVerticalBulletList((ISmartArtNode)parent._nodeCollection[1], AutoShapeType.Rectangle, 0, 3907413, parent);
        }

        /// <summary>
        /// Setting the default properties for the shapes in the vertical bullet list.
        /// </summary>
        private static void SetDefaultPropertiesForVerticalBulletList(ISmartArtNode node, AutoShapeType autoType, int shapX, int shapY, SmartArt parent)
        {
            // Rounded rectangles read text from the node and rectangles from its first child, so
            // the two shapes built from one node are keyed by different Ids. With a null node, no
            // paragraph is linked and the Guid generated here stays the key.
            SmartArtShape shape = new SmartArtShape(parent);
            Guid nodeId = Guid.NewGuid();

            bool rotateHAndVFlip = true;
            bool Vflip = true;
            bool Hflip = false;
            int shapeX, shapeY;
            if (node != null)
            {
                SmartArtNode currentNode = (SmartArtNode)node;
                if (autoType == AutoShapeType.Rectangle)
                {
                    SmartArtNode nodes = (SmartArtNode)currentNode.ChildNodes[0];
                    nodeId = nodes.Id;
                    // A paragraph is pulled in only while the new shape's body is still empty; if
                    // the child has none, one is created in the child first. Index 0 of the
                    // shape's body is then tagged with the child's Id.
                    if (shape.TextBody.Paragraphs.Count == 0 && nodes.TextBody.Paragraphs.Count == 0)
                        (shape.TextBody.Paragraphs as Paragraphs).Add(nodes.TextBody.Paragraphs.Add());
                    else if (shape.TextBody.Paragraphs.Count == 0)
                        (shape.TextBody.Paragraphs as Paragraphs).Add(nodes.TextBody.Paragraphs[0]);
                    (shape.TextBody.Paragraphs[0] as Paragraph).NodeId = nodeId;
                }
                else
                {
                    nodeId = currentNode.Id;
                    // Same linking as above, using the node's own paragraph and Id.
                    if (shape.TextBody.Paragraphs.Count == 0 && currentNode.TextBody.Paragraphs.Count == 0)
                        (shape.TextBody.Paragraphs as Paragraphs).Add(currentNode.TextBody.Paragraphs.Add());
                    else if (shape.TextBody.Paragraphs.Count == 0)
                        (shape.TextBody.Paragraphs as Paragraphs).Add(currentNode.TextBody.Paragraphs[0]);
                    (shape.TextBody.Paragraphs[0] as Paragraph).NodeId = nodeId;
                }
            }

            // Both types are 8128000 wide; rectangles are 1059840 high and rounded rectangles
            // 1198080 high.
            if (autoType == AutoShapeType.Rectangle)
            {
                rotateHAndVFlip = false;
                Vflip = false;

                shapeX = 8128000;
                shapeY = 1059840;
            }
            else
            {
                Hflip = true;
                shapeX = 8128000;
                shapeY = 1198080;
            }

            // In the twelve-argument overload the tenth argument is setGuideList, so Vflip and
            // rotateHAndVFlip arrive as setFill and setLine. Both are true for rounded rectangles
            // and false for rectangles, and no flip or rotation is applied to the anchor.
            SetShapeProperties(shape, false, false, 0, shapX, shapY, shapeX, shapeY, autoType, false, Vflip, rotateHAndVFlip);
            // Hflip is passed as isRotate, so only rounded rectangles get white text; all shapes
            // use left alignment at size 5000.
            InitializeDefaultFontColor(shape.TextBody as TextBody, HorizontalAlignment.Left, Hflip, 5000);
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Method to Initialize the default properties for the Lined List
        /// </summary>
        /// <param name="parent">The Smart Art</param>
        private static void InitializeDefaultPropertiesForLinedList(SmartArt parent)
        {
            // Requires node 0 to have at least three children. Builds eight shapes: a full-width
            // top line, a tall rectangle for node 0 on the left, then, for each child, a rectangle
            // at x 1747520 followed by a line at x 1625599. Child rows step down by 1778000
            // (1862666 − 84666), and each line sits where the next row begins (1778000, 3556000,
            // 5334000). Lines are given a height of 0.
            if (_created == false)
            {
                return;
            }

            SetDefaultPropertiesForLinedList(null, AutoShapeType.Line, 0, 0, 8128000, 0, parent);
            SetDefaultPropertiesForLinedList(parent._nodeCollection[0], AutoShapeType.Rectangle, 0, 0, 1625600, 5418667, parent);
            SetDefaultPropertiesForLinedList(parent._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 1747520, 84666, 6380480, 1693333, parent);
            SetDefaultPropertiesForLinedList(null, AutoShapeType.Line, 1625599, 1778000, 6502400, 0, parent);
            SetDefaultPropertiesForLinedList(parent._nodeCollection[0].ChildNodes[1], AutoShapeType.Rectangle, 1747520, 1862666, 6380480, 1693333, parent);
            SetDefaultPropertiesForLinedList(null, AutoShapeType.Line, 1625599, 3556000, 6502400, 0, parent);
            SetDefaultPropertiesForLinedList(parent._nodeCollection[0].ChildNodes[2], AutoShapeType.Rectangle, 1747520, 3640666, 6380480, 1693333, parent);
            SetDefaultPropertiesForLinedList(null, AutoShapeType.Line, 1625599, 5334000, 6502400, 0, parent);
        }

        /// <summary>
        /// Setting the default properties for the shape in the lined list.
        /// </summary>
        private static void SetDefaultPropertiesForLinedList(ISmartArtNode node, AutoShapeType autoType, int shapeX, int shapeY, int sizeX, int sizeY, SmartArt parent)
        {
            // Lines request fill and line (isFlip is passed as setFill and isRotate as setLine),
            // while rectangles request neither. No flip, rotation or guide list is set, and no
            // font styling is applied here.
            SmartArtShape shape = new SmartArtShape(parent);
            bool isRotate = true;
            bool isFlip = true;
            if (autoType == AutoShapeType.Rectangle)
            {
                isRotate = false;
                isFlip = false;
            }
            SetShapeProperties(shape, false, false, 0, shapeX, shapeY, sizeX, sizeY, autoType, false, isFlip, isRotate);
            // Called after the geometry is set; null nodes (the lines) still produce a Guid key.
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initializes the default properties for Picture Caption List.
        /// </summary>
        /// <param name="parent">The Smart Art.</param>
        private static void InitializeDefaultPropertiesForPictureCaptionList(SmartArt parent)
        {
            // Requires at least four nodes. Builds four pairs: a rounded rectangle with no node
            // above a caption rectangle for node i. Three pairs sit in a row at x 160287, 2844121
            // and 5527956, and the fourth sits under the middle one at x 2844121. Each caption is
            // 1680992 below its rounded rectangle (1682196 − 1204), one unit more than that
            // rectangle's height of 1680991.
            if (_created == false)
            {
                return;
            }

            SetDefaultPropertiesForPictureCaptionList(null, 160287, 1204, AutoShapeType.RoundedRectangle, parent);
            SetDefaultPropertiesForPictureCaptionList(parent._nodeCollection[0], 160287, 1682196, AutoShapeType.Rectangle, parent);
            SetDefaultPropertiesForPictureCaptionList(null, 2844121, 1204, AutoShapeType.RoundedRectangle, parent);
            SetDefaultPropertiesForPictureCaptionList(parent._nodeCollection[1], 2844121, 1682196, AutoShapeType.Rectangle, parent);
            SetDefaultPropertiesForPictureCaptionList(null, 5527956, 1204, AutoShapeType.RoundedRectangle, parent);
            SetDefaultPropertiesForPictureCaptionList(parent._nodeCollection[2], 5527956, 1682196, AutoShapeType.Rectangle, parent);
            SetDefaultPropertiesForPictureCaptionList(null, 2844121, 2831321, AutoShapeType.RoundedRectangle, parent);
            SetDefaultPropertiesForPictureCaptionList(parent._nodeCollection[3], 2844121, 4512313, AutoShapeType.Rectangle, parent);
        }

        /// <summary>
        /// Method to set default properties for the Picture Caption List
        /// </summary>
        private static void SetDefaultPropertiesForPictureCaptionList(ISmartArtNode node, int shapX, int shapeY, AutoShapeType autoType, SmartArt parent)
        {
            // All shapes are 2439756 wide. Rounded rectangles are 1680991 high and request fill
            // and line; rectangles are 905149 high and request neither. No guide list is added.
            SmartArtShape shape = new SmartArtShape(parent);
            int sizeX = 2439756;
            int sizeY = 0;

            bool isRectange = true, isFlip = true;
            if (autoType == AutoShapeType.RoundedRectangle)
            {
                sizeY = 1680991;
            }
            else
            {
                sizeY = 905149;
                isFlip = false;
                isRectange = false;
            }
            SetShapeProperties(shape, false, false, 0, shapX, shapeY, sizeX, sizeY, autoType, false, isFlip, isRectange);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);

            // Only the caption rectangles get a text body with 298704 on every margin, wrapping
            // and middle vertical alignment. They also get one extra centered paragraph, appended
            // after whatever the paragraph helper linked. That paragraph carries no node Id, and
            // its end properties hold a size-4200 font. This layout does not call
            // InitializeDefaultFontColor.
            if (autoType == AutoShapeType.Rectangle)
            {
                TextBody txtbody = shape.TextBody as TextBody;
                SetTextBodyProperties(txtbody, TextDirection.Horizontal, true, VerticalAlignment.Middle, false, AutoMarginType.NoAutoFit, 298704, 298704, 298704, 298704);
                Paragraph innerPara1 = new Paragraph(txtbody.Paragraphs as Paragraphs);
                // Line spacing 90000 and space after 35000 are the same values
                // InitializeDefaultFontColor uses, and the paragraph is marked as last.
                SetParagraphProperties(innerPara1, HorizontalAlignment.Center, 90000, 0, 35000, true, 1866900);
                Font innerFont1 = new Font(innerPara1);
                SetFontProperties(innerFont1, 4200);
                innerPara1.SetEndParaProps(innerFont1);
                (txtbody.Paragraphs as Paragraphs).Add(innerPara1);
            }
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Method to Initialize the default properties for Alternating Hexagons List
        /// </summary>
        /// <param name="parent">The Smart Art</param>
        private static void InitializeDefaultPropertiesForAlternatingHexagons(SmartArt parent)
        {
            // Requires three nodes, each with at least one child. Each row holds a hexagon for the
            // node, a rectangle for its first child and a hexagon with no node. Rows sit at y
            // 130656, 1835580 and 3540503. The middle row puts the child's rectangle at x 448468
            // with width 2169318, instead of x 5437901 with width 2241629. Node hexagons use
            // margin 125730 and text size 3300, empty hexagons margin 0 and 3600, and rectangles
            // 137160 and 3600.
            if (_created == false)
            {
                return;
            }

            SetDefaultPropertiesForAlternatingHexagons(parent._nodeCollection[0], 3506806, 130656, 2008628, 1747506, AutoShapeType.Hexagon, 125730, 1466850, HorizontalAlignment.Center, 3300, parent);
            SetDefaultPropertiesForAlternatingHexagons(parent._nodeCollection[0].ChildNodes[0], 5437901, 401821, 2241629, 1205177, AutoShapeType.Rectangle, 137160, 1600200, HorizontalAlignment.Left, 3600, parent);
            SetDefaultPropertiesForAlternatingHexagons(null, 1619499, 130656, 2008628, 1747506, AutoShapeType.Hexagon, 0, 1600200, HorizontalAlignment.Center, 3600, parent);
            SetDefaultPropertiesForAlternatingHexagons(parent._nodeCollection[1], 2559537, 1835580, 2008628, 1747506, AutoShapeType.Hexagon, 125730, 1466850, HorizontalAlignment.Center, 3300, parent);
            SetDefaultPropertiesForAlternatingHexagons(parent._nodeCollection[1].ChildNodes[0], 448468, 2106744, 2169318, 1205177, AutoShapeType.Rectangle, 137160, 1600200, HorizontalAlignment.Right, 3600, parent);
            SetDefaultPropertiesForAlternatingHexagons(null, 4446844, 1835580, 2008628, 1747506, AutoShapeType.Hexagon, 0, 1600200, HorizontalAlignment.Center, 3600, parent);
            SetDefaultPropertiesForAlternatingHexagons(parent._nodeCollection[2], 3506806, 3540503, 2008628, 1747506, AutoShapeType.Hexagon, 125730, 1466850, HorizontalAlignment.Center, 3300, parent);
            SetDefaultPropertiesForAlternatingHexagons(parent._nodeCollection[2].ChildNodes[0], 5437901, 3811668, 2241629, 1205177, AutoShapeType.Rectangle, 137160, 1600200, HorizontalAlignment.Left, 3600, parent);
            SetDefaultPropertiesForAlternatingHexagons(null, 1619499, 3540503, 2008628, 1747506, AutoShapeType.Hexagon, 0, 1600200, HorizontalAlignment.Center, 3600, parent);
        }

        /// <summary>
        /// Method to Set the default properties for the Alternating Hexagons List
        /// </summary>
        private static void SetDefaultPropertiesForAlternatingHexagons(ISmartArtNode node, int shapeX, int shapeY, int sizeX, int sizeY, AutoShapeType type, int adj, long fontSize, HorizontalAlignment alignment, int textSize, SmartArt parent)
        {
            // Hexagons get rotation 90 * 60 * 1000 = 5400000 and white text. Because the
            // twelve-argument overload reads isFlip, isRotate and noLine as setGuideList, setFill
            // and setLine, they also get the adj/vf guides, fill and line. Rectangles get rotation
            // 0, none of these, and the default font color.
            SmartArtShape shape = new SmartArtShape(parent);
            bool isRotate = true, isFlip = true;
            int rotation = 90 * 60 * 1000;
            bool rotationZ = true;
            bool noLine = true;
            if (type == AutoShapeType.Rectangle)
            {
                isRotate = false;
                noLine = false;
                isFlip = false;
                rotation = 0;
                rotationZ = false;
            }
            SetShapeProperties(shape, false, false, rotation, shapeX, shapeY, sizeX, sizeY, type, isFlip, isRotate, noLine);
            // adj is used for all four text margins, and the text body is configured before the
            // paragraph helper runs.
            SetTextBodyProperties(shape.TextBody as TextBody, TextDirection.Horizontal, true, VerticalAlignment.Middle, false, AutoMarginType.NoAutoFit, adj, adj, adj, adj);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            // rotationZ decides white text, and textSize sets the size of the first paragraph.
            InitializeDefaultFontColor(shape.TextBody as TextBody, HorizontalAlignment.Center, rotationZ, textSize);
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initializes the default prperties for Basic Block List
        /// </summary>
        /// <param name="parent">The Smart Art</param>
        private static void InitializeDefaultPropertiesForBasicBlockList(SmartArt parent)
        {
            // Requires at least five nodes. Places two rows of two rectangles at x 1221978 and
            // 4199334, then a fifth one centered below at x 2710656, which is (1221978 + 4199334)
            // / 2. The row step 1894682 (1897327 − 2645) leaves a gap of 270670 between
            // 1624012-high shapes.
            if (_created == false)
            {
                return;
            }

            SetDefaultPropertiesForBasicBlockListShape(parent._nodeCollection[0], 1221978, 2645, parent);
            SetDefaultPropertiesForBasicBlockListShape(parent._nodeCollection[1], 4199334, 2645, parent);
            SetDefaultPropertiesForBasicBlockListShape(parent._nodeCollection[2], 1221978, 1897327, parent);
            SetDefaultPropertiesForBasicBlockListShape(parent._nodeCollection[3], 4199334, 1897327, parent);
            SetDefaultPropertiesForBasicBlockListShape(parent._nodeCollection[4], 2710656, 3792008, parent);
        }

        /// <summary>
        /// Method to Set the properties of the shape in the Basic Block List
        /// </summary>
        private static void SetDefaultPropertiesForBasicBlockListShape(ISmartArtNode node, int shapeX, int shapeY, SmartArt parent)
        {
            // Every block is 2706687 by 1624012 with fill and line and no guide list. Text is
            // wrapped with 247650 margins and middle vertical alignment, and the first paragraph
            // is centered in white at size 6500. Styling runs after the paragraph helper so it can
            // reach the paragraph the helper adds.
            SmartArtShape shape = new SmartArtShape(parent);
            SetShapeProperties(shape, false, false, 0, shapeX, shapeY, 2706687, 1624012, AutoShapeType.Rectangle, false, true, true);

            TextBody textBody = shape.TextBody as TextBody;
            SetTextBodyProperties(textBody, TextDirection.Horizontal, true, VerticalAlignment.Middle, false, AutoMarginType.NoAutoFit, 247650, 247650, 247650, 247650);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            InitializeDefaultFontColor(textBody, HorizontalAlignment.Center, true, 6500);
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Common method to initialize the default values for the SmartArt shapes
        /// </summary>
        private static void InitializeDefaultFontColor(ITextBody textBody, Syncfusion.Presentation.HorizontalAlignment alignment, bool isRotate, int fontSize)
        {
            // Styles only the first paragraph and does nothing when there are none. The paragraph
            // gets the given alignment, line spacing 90000, no space before and space after 35000,
            // and is marked as last. One new Font becomes both its end-of-paragraph properties and
            // the font of its first text part, which is created if missing. isRotate only decides
            // whether that font is white; size, language and kerning are written to the same Font
            // object last.
            if (textBody.Paragraphs.Count > 0)
            {
                Paragraph paragraph1 = textBody.Paragraphs[0] as Paragraph;
                SetParagraphProperties(paragraph1, alignment, 90 * 1000, 0, 35 * 1000, true, 2889250);
                Font font = new Font(paragraph1);
                if (isRotate)
                    font.Color = ColorObject.White;
                paragraph1.SetEndParaProps(font);

                TextPart textPart;
                if (paragraph1.TextParts.Count == 0)
                    textPart = paragraph1.TextParts.Add() as TextPart;
                else
                    textPart = paragraph1.TextParts[0] as TextPart;
                textPart.SetFont(font);
                SetFontProperties(font, fontSize);
            }
        }
        /// <summary>
        /// Sets common shape properties.
        /// </summary>
        private static void SetShapeProperties(SmartArtShape shape, bool hFlip, bool vFlip, int rotation, int offsetX, int offsetY, int width, int height, AutoShapeType type, bool setGuideList, bool setFill, bool setLine)
        {
            //set shape name
            SetShapeNameTypeAndId(shape);

            // Base setup: name, type and Id first, then the anchor (flips, rotation, offset,
            // size), the preset type, optionally the adj and vf guides, and finally fill and line.
            // The overloads are told apart by argument count and the types of the trailing
            // arguments, so adding a parameter can move existing calls to a different overload.
            shape.ShapeFrame.SetAnchor(hFlip, vFlip, rotation, offsetX, offsetY, width, height);
            SetShapeAutoShapeType(shape, type);

            if (setGuideList)
            {
                shape.GetGuideList().Add("adj", "val 25000");
                shape.GetGuideList().Add("vf", "val 115470");
            }
            // Only the fill and line flags are applied here; text is not touched.
            SetShapeFillAndLineProperties(shape, setFill, setLine);
        }

        /// <summary>
        /// Overridden the function to setFill and setLine based on the name.
        /// </summary>
        private static void SetShapeProperties(SmartArtShape shape, bool hFlip, bool vFlip, int rotation, int offsetX, int offsetY, int width, int height, AutoShapeType type, bool setGuideList, bool setFill, bool setLine, string name)
        {
            //set shape name
            SetShapeNameTypeAndId(shape);

            // Chosen when a string name follows the three bools. Mathplus skips
            // SetShapeAutoShapeType and clears IsPresetGeometry instead. Only in a HierarchyList
            // is a Path2D list attached, holding one path built from fixed values.
            shape.ShapeFrame.SetAnchor(hFlip, vFlip, rotation, offsetX, offsetY, width, height);

            //IsPresetGeometry property is false for the shape accent 1 and it will be true for all other shapes.
            if (type == AutoShapeType.Mathplus)
            {
                shape.IsPresetGeometry = false;
                //container shape for connector lines added
                if (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.HierarchyList)
                {
                    shape.Path2DList = new List<Path2D>();
                    Path2D list1 = new Path2D();
                    list1.PathElements.Add(2);
                    list1.PathElements.Add(1);
                    list1.PathElements.Add(0);
                    list1.PathElements.Add(0);
                    list1.PathElements.Add(3);
                    list1.PathElements.Add(1);
                    list1.PathElements.Add(0);
                    list1.PathElements.Add(1160859);
                    list1.PathElements.Add(3);
                    list1.PathElements.Add(1);
                    list1.PathElements.Add(309562);
                    list1.PathElements.Add(1160859);
                    shape.Path2DList.Add(list1);
                }
            }
            else
                SetShapeAutoShapeType(shape, type);

            // Without a guide list, a BendingPictureAccentList shape named "lt1" gets adj1 and
            // adj2 instead, and any other combination adds no guides.
            if (setGuideList)
            {
                shape.GetGuideList().Add("adj", "val 25000");
                shape.GetGuideList().Add("vf", "val 115470");
            }
            else
            {
                if (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureAccentList && name == "lt1")
                {
                    shape.GetGuideList().Add("adj1", "val 8000");
                    shape.GetGuideList().Add("adj2", "val 0");
                }
            }
            // name is forwarded so fill and line can depend on it.
            SetShapeFillAndLineProperties(shape, setFill, setLine, name);
        }
        /// <summary>
        /// Overriden the method to set the line color type
        /// </summary>
        private static void SetShapeProperties(SmartArtShape shape, bool hFlip, bool vFlip, int rotation, int offsetX, int offsetY, int width, int height, AutoShapeType type, bool setGuideList, bool setFill, bool setLine, string name, string lineColorType)
        {
            //set shape name
            SetShapeNameTypeAndId(shape);

            // Same as the name overload but without the Mathplus branch; the string lineColorType
            // is only forwarded to SetShapeFillAndLineProperties.
            shape.ShapeFrame.SetAnchor(hFlip, vFlip, rotation, offsetX, offsetY, width, height);
            SetShapeAutoShapeType(shape, type);

            if (setGuideList)
            {
                shape.GetGuideList().Add("adj", "val 25000");
                shape.GetGuideList().Add("vf", "val 115470");
            }
            else
            {
                if (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureAccentList && name == "lt1")
                {
                    shape.GetGuideList().Add("adj1", "val 8000");
                    shape.GetGuideList().Add("adj2", "val 0");
                }
            }
            SetShapeFillAndLineProperties(shape, setFill, setLine, name, lineColorType);
        }

        /// <summary>
        /// Overriden the call to the SetShapeAndLineproperties for negative lineOForN value
        /// </summary>
        private static void SetShapeProperties(SmartArtShape shape, bool hFlip, bool vFlip, int rotation, int offsetX, int offsetY, int width, int height, AutoShapeType type, bool setGuideList, bool setFill, bool setLine, string name, bool lineColorType)
        {
            //set shape name
            SetShapeNameTypeAndId(shape);

            // Differs from the previous overload only in that lineColorType is a bool, which
            // selects a different SetShapeFillAndLineProperties overload.
            shape.ShapeFrame.SetAnchor(hFlip, vFlip, rotation, offsetX, offsetY, width, height);
            SetShapeAutoShapeType(shape, type);

            if (setGuideList)
            {
                shape.GetGuideList().Add("adj", "val 25000");
                shape.GetGuideList().Add("vf", "val 115470");
            }
            else
            {
                if (shape.ParentSmartArt.DataModel.SmartArtType == SmartArtType.BendingPictureAccentList && name == "lt1")
                {
                    shape.GetGuideList().Add("adj1", "val 8000");
                    shape.GetGuideList().Add("adj2", "val 0");
                }
            }
            SetShapeFillAndLineProperties(shape, setFill, setLine, name, lineColorType);
        }

        /// <summary>
        /// Overriden the Method for setting the fill and the line for the shapes.
        /// </summary>
        private static void SetShapeProperties(SmartArtShape shape, bool hFlip, bool vFlip, int rotation, int offsetX, int offsetY, int width, int height, AutoShapeType type, bool setFill, bool setLine, string name, string chordType)
        {
            //set shape name
            SetShapeNameTypeAndId(shape);

            // Has no setGuideList parameter, so guides come only from chordType. "chord1",
            // "chord2" and "chord3" each add a fixed adj1/adj2 pair, and any other value, null
            // included, adds none.
            shape.ShapeFrame.SetAnchor(hFlip, vFlip, rotation, offsetX, offsetY, width, height);
            SetShapeAutoShapeType(shape, type);

            switch (chordType)
            {
                case "chord1":
                    shape.GetGuideList().Add("adj1", "val 1168272");
                    shape.GetGuideList().Add("adj2", "val 9631728");
                    break;
                case "chord2":
                    shape.GetGuideList().Add("adj1", "val 20431728");
                    shape.GetGuideList().Add("adj2", "val 11968272");
                    break;
                case "chord3":
                    shape.GetGuideList().Add("adj1", "val 16200000");
                    shape.GetGuideList().Add("adj2", "val 16200000");
                    break;
            }
            SetShapeFillAndLineProperties(shape, setFill, setLine, name);
        }


        /// <summary>
        /// Overridden setting the shape properties shape.
        /// </summary>
        private static void SetShapeProperties(SmartArtShape shape, bool hFlip, bool vFlip, int rotation, int offsetX, int offsetY, int width, int height, AutoShapeType type, bool setGuideList, bool setFill, bool setLine, bool setFlip)
        {
            //set shape name
            SetShapeNameTypeAndId(shape);

            // Used here only by SetDefaultPropertiesForHorizontalBulletList; setFlip is forwarded
            // to SetShapeFillAndLineProperties where other overloads pass a name.
            shape.ShapeFrame.SetAnchor(hFlip, vFlip, rotation, offsetX, offsetY, width, height);
            SetShapeAutoShapeType(shape, type);

            if (setGuideList)
            {
                shape.GetGuideList().Add("adj", "val 25000");
                shape.GetGuideList().Add("vf", "val 115470");
            }
            SetShapeFillAndLineProperties(shape, setFill, setLine, setFlip);
        }

        /// <summary>
        /// Method to set font properties
        /// </summary>
        /// <param name="font"> The Font</param>
        /// <param name="fontSize">Font size</param>
        private static void SetFontProperties(Font font, int fontSize)
        {
            // A null font is ignored. Otherwise language Id 1033, the given size and kerning 1200
            // are written; color is left to InitializeDefaultFontColor.
            if (font == null)
            {
                return;
            }

            font.LanguageID = 1033;
            font.SetFontSize(fontSize);
            font.Kerning = 1200;
        }

        /// <summary>
        /// Method to set the paragraph propeties
        /// </summary>
        private static void SetParagraphProperties(Paragraph paragraph, HorizontalAlignment alignment, int lineSpacing, int spaceBefore, int spaceAfter, bool isLastPara, long tabSize)
        {
            // Resets the indent level to 0 and fixes the default tab size at 2889250. Each spacing
            // type is set to Percentage just before its value, so numbers such as 90000 line
            // spacing and 35000 space after pair with that unit.
            paragraph.IndentLevelNumber = 0;
            paragraph.SetAlignmentType(alignment);
            paragraph.SetDefaultTabSize(2889250);
            paragraph.LineSpacingType = Syncfusion.Presentation.RichText.SizeType.Percentage;
            paragraph.SetLineSpacing(lineSpacing);
            paragraph.SpaceBeforeType = Syncfusion.Presentation.RichText.SizeType.Percentage;
            paragraph.SetSpaceBefore(spaceBefore);
            paragraph.SpaceAfterType = Syncfusion.Presentation.RichText.SizeType.Percentage;
            paragraph.SetSpaceAfter(spaceAfter);
            paragraph.SetIsLastPara(isLastPara);
        }

        /// <summary>
        /// Set the textbody properties
        /// </summary>
        private static void SetTextBodyProperties(TextBody textBody, TextDirection direction, bool wrapText, Syncfusion.Presentation.VerticalAlignment verticalAlign, bool anchorCenter, AutoMarginType autofitType, int leftMargin, int rightMargin, int topMargin, int bottomMargin)
        {
            // IsAutoMargins is cleared before the explicit margins are written in the order left,
            // right, top, bottom, and columns are fixed at one. Every caller here passes the same
            // value for all four margins.
            textBody.SetTextDirection(direction);
            textBody.WrapText = wrapText;
            textBody.IsAutoMargins = false;
            textBody.SetMargin(leftMargin, rightMargin, topMargin, bottomMargin);
            textBody.NumberOfColumns = 1;
            textBody.SetVerticalAlign(verticalAlign);
            textBody.AnchorCenter = anchorCenter;
            textBody.AutoFitType = autofitType;
        }
        #endregion
    }
}

/*
 * Builds the default shapes for several picture-based SmartArt layouts and registers each one in
 * the owning SmartArt's DataModel.SmartArtShapeCollection. Every InitializeDefaultPropertiesFor...
 * method returns at once when the static _created flag is false. Otherwise it calls a per-layout
 * setter once per shape with fixed position and size values. For shapes that carry text, it
 * indexes _nodeCollection, and sometimes ChildNodes, without checking counts, so the SmartArt must
 * already hold the nodes that layout reads. Each setter creates a SmartArtShape, may add
 * adjustment guides, and passes the geometry and flags to SetShapeProperties. It then takes a Guid
 * key, either from InitializeParagraphAndGenerateGuid (overloads that take a node, even a null
 * one) or from Guid.NewGuid (node-less overloads), may apply text defaults through
 * InitializeDefaultFontColor, and adds the shape under that key as the last step.
 */
using System;
using Syncfusion.Presentation.Drawing;

namespace Syncfusion.Presentation.SmartArtImplementation
{
    internal partial class SmartArt : Shape, ISmartArt
    {
        #region Default Shape Properties

        /// <summary>
        /// Builds one shape for the alternating picture circles layout; none of the initializers
        /// below calls it, so its caller supplies the node, type and geometry. Only a Donut gets
        /// the "adj" guide, added before SetShapeProperties runs. Rotation is 0, and true, true
        /// fill the two flag slots that other setters use for isVisible and isTitleHolder.
        /// </summary>
        private static void SetDefaultPropertiesForAlternatingPictureCircles(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            if(shapeAutoType == AutoShapeType.Donut)              
            shape.GetGuideList().Add("adj","val 11010");
            SetShapeProperties(shape, false, false , 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true);

            // The key comes from InitializeParagraphAndGenerateGuid, which also receives the node,
            // so the shape is stored under that Guid rather than a fresh Guid.NewGuid().
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Lays out three equal-sided blocks of 2495020 by 2495020 with no node, then three
        /// captions bound to nodes 0, 1 and 2, so _nodeCollection must hold at least three nodes.
        /// Each caption is as wide as a block and one fifth as tall: 499004 × 5 = 2495020.
        /// </summary>
        private static void InitializeDefaultPropertiesForPictureAccentBlocks(SmartArt smartArt)
        {
            // With _created false nothing is added, and the SmartArtShapeCollection stays as it
            // was.
            if(_created == false)
                return;
            SetDefaultPropertiesForPictureAccentBlocks(null, AutoShapeType.Rectangle, 2638579, 2923646, 2495020, 2495020,smartArt);
            SetDefaultPropertiesForPictureAccentBlocks(null, AutoShapeType.Rectangle, 5632979, 2923646, 2495020, 2495020, smartArt);
            SetDefaultPropertiesForPictureAccentBlocks(null, AutoShapeType.Rectangle, 5632979, 90300, 2495020, 2495020, smartArt);
            // Caption and block share a vertical middle: 3921654 + 499004 / 2 = 4171156, the same
            // as the first block's 2923646 + 2495020 / 2 = 4171156. Node 2's caption pairs with
            // the block at 90300 the same way: 1088308 + 249502 = 1337810 = 90300 + 1247510.
            SetDefaultPropertiesForPictureAccentBlocks(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 1141566, 3921654, 2495020, 499004, smartArt);
            SetDefaultPropertiesForPictureAccentBlocks(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 4135966, 3921654, 2495020, 499004, smartArt);
            SetDefaultPropertiesForPictureAccentBlocks(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 4135966, 1088308, 2495020, 499004, smartArt);
        }

        /// <summary>
        /// A node-bound rectangle becomes a caption shape: both flags go false and the rotation
        /// argument becomes 16200000. Every other shape keeps true flags and zero rotation. A node
        /// with a non-rectangle type would keep those defaults, but the initializer passes only
        /// rectangles.
        /// </summary>
        private static void SetDefaultPropertiesForPictureAccentBlocks(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool isTitleHolder = true, isVisible = true;
            int rotation = 0;
            if (node != null && shapeAutoType == AutoShapeType.Rectangle)
            {
                isTitleHolder = false;
                isVisible = false;
                rotation = 16200000;
            }
            SetShapeProperties(shape, false, false , rotation, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false,isVisible,isTitleHolder);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Places four squares of side 2162556 in two columns (x 1787143 and 4178300) and two rows,
        /// then one caption per square bound to nodes 0 to 3, so four nodes are required. Each
        /// caption has its square's x and width and ends before the square begins: 49972 + 324383 =
        /// 374355, leaving 438649 − 374355 = 64294. The second row leaves the same gap: 3206138 −
        /// (2817461 + 324383) = 64294.
        /// </summary>
        private static void InitializeDefaultPropertiesForPictureGrid(SmartArt smartArt)
        {
            if (_created == false)
                return;
            SetDefaultPropertiesForPictureGrid(null, AutoShapeType.Rectangle, 1787143, 438649, 2162556, 2162556, smartArt);
            SetDefaultPropertiesForPictureGrid(null, AutoShapeType.Rectangle, 4178300, 438649, 2162556, 2162556, smartArt);
            SetDefaultPropertiesForPictureGrid(null, AutoShapeType.Rectangle, 1787143, 3206138, 2162556, 2162556, smartArt);
            SetDefaultPropertiesForPictureGrid(null, AutoShapeType.Rectangle, 4178300, 3206138, 2162556, 2162556, smartArt);
            SetDefaultPropertiesForPictureGrid(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 1787143, 49972, 2162556, 324383, smartArt);
            SetDefaultPropertiesForPictureGrid(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 4178300, 49972, 2162556, 324383, smartArt);
            SetDefaultPropertiesForPictureGrid(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 1787143, 2817461, 2162556, 324383, smartArt);
            SetDefaultPropertiesForPictureGrid(smartArt._nodeCollection[3], AutoShapeType.Rectangle, 4178300, 2817461, 2162556, 324383, smartArt);
        }

        /// <summary>
        /// Any non-null node turns both flags off, whatever the shape type. Unlike the
        /// accent-blocks setter, there is no type test and no rotation.
        /// </summary>
        private static void SetDefaultPropertiesForPictureGrid(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool isTitleHolder = true;
            bool isVisible = true;
            if (node != null)
            {
                isTitleHolder = false;
                isVisible = false;
            }
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, isVisible, isTitleHolder);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Builds three groups of three shapes: a node-less picture rectangle, a rounded rectangle
        /// bound to the node's first child, and a title rectangle bound to the node itself. It
        /// reads _nodeCollection[i].ChildNodes[0] for i = 0 to 2, so each of the first three nodes
        /// needs at least one child. The groups differ only in offset; the sizes repeat.
        /// </summary>
        private static void InitializeDefaultPropertiesForTitledPictureBlocks(SmartArt smartArt)
        {
            if(_created == false)
                return;
            SetDefaultPropertiesForTitledPictureBlocks(null, AutoShapeType.Rectangle, 528696, 428484, 2494516, 2113588, false, smartArt);
            SetDefaultPropertiesForTitledPictureBlocks(smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.RoundedRectangle, 2691033, 724256, 1182863, 1231127, true, smartArt);
            // The title band ends at 25469 + 363951 = 389420, before the picture's top at 428484,
            // which leaves a gap of 39064.
            SetDefaultPropertiesForTitledPictureBlocks(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 528696, 25469, 2494516, 363951, true, smartArt);

            SetDefaultPropertiesForTitledPictureBlocks(null, AutoShapeType.Rectangle, 4254103, 428484, 2494516, 2113588, false, smartArt);
            SetDefaultPropertiesForTitledPictureBlocks(smartArt._nodeCollection[1].ChildNodes[0], AutoShapeType.RoundedRectangle, 6416440, 724256, 1182863, 1231127, true, smartArt);
            SetDefaultPropertiesForTitledPictureBlocks(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 4254103, 25469, 2494516, 363951, true, smartArt);

            SetDefaultPropertiesForTitledPictureBlocks(null, AutoShapeType.Rectangle, 2391399, 3279609, 2494516, 2113588, false, smartArt);
            SetDefaultPropertiesForTitledPictureBlocks(smartArt._nodeCollection[2].ChildNodes[0], AutoShapeType.RoundedRectangle, 4553737, 3575380, 1182863, 1231127, true, smartArt);
            SetDefaultPropertiesForTitledPictureBlocks(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 2391399, 2876593, 2494516, 363951, true, smartArt);
        }

        /// <summary>
        /// A rounded rectangle that is a title holder gets the "adj" guide of 10000 and the "lt1"
        /// string overload of SetShapeProperties. Every other shape passes isTitleHolder through
        /// the trailing bool slot instead.
        /// </summary>
        private static void SetDefaultPropertiesForTitledPictureBlocks(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY,bool isTitleHolder, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            if (shapeAutoType == AutoShapeType.RoundedRectangle && isTitleHolder)
            {
                shape.GetGuideList().Add("adj", "val 10000");
				SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true, "lt1");
            }
            else
				SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true,isTitleHolder);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            // Title holders, including the rounded child shapes, get left-aligned text defaults
            // with the value 3000. This runs on shape.TextBody after
            // InitializeParagraphAndGenerateGuid has been called with the node, and before the
            // shape is added. Picture rectangles arrive with false and get none.
            if(isTitleHolder)
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Left, true, 3000);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Builds three picture and callout pairs, with each callout bound to node 0, 1 or 2. The
        /// callout starts 1587500 − 1355328 = 232172 right of its picture and is 2579687 − 2295921
        /// = 283766 narrower. Its top, 1858036, lies within the picture's span from 661 to 661 +
        /// 2063750 = 2064411.
        /// </summary>
        private static void InitializeDefaultPropertiesForBendingPictureCaptionList(SmartArt smartArt)
        {
            if(_created == false)
                return;
            SetDefaultPropertiesForBendingPictureCaptionList(null, AutoShapeType.Rectangle, 1355328, 661, 2579687, 2063750, false, smartArt);
            SetDefaultPropertiesForBendingPictureCaptionList(smartArt._nodeCollection[0], AutoShapeType.RectangularCallout, 1587500, 1858036, 2295921, 722312, true, smartArt);

            SetDefaultPropertiesForBendingPictureCaptionList(null, AutoShapeType.Rectangle, 4192984, 661, 2579687, 2063750, false, smartArt);
            SetDefaultPropertiesForBendingPictureCaptionList(smartArt._nodeCollection[1], AutoShapeType.RectangularCallout, 4425156, 1858036, 2295921, 722312, true, smartArt);

            SetDefaultPropertiesForBendingPictureCaptionList(null, AutoShapeType.Rectangle, 2774156, 2838317, 2579687, 2063750, false, smartArt);
            SetDefaultPropertiesForBendingPictureCaptionList(smartArt._nodeCollection[2], AutoShapeType.RectangularCallout, 3006328, 4695692, 2295921, 722312, true, smartArt);
        }

        /// <summary>
        /// Only RectangularCallout shapes receive the two guides adj1 and adj2, added before
        /// SetShapeProperties. isTitleHolder goes into the trailing bool slot and also decides
        /// whether centered text defaults with the value 3300 are applied.
        /// </summary>
        private static void SetDefaultPropertiesForBendingPictureCaptionList(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY,bool isTitleHolder, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            if (shapeAutoType == AutoShapeType.RectangularCallout)
            {
                shape.GetGuideList().Add("adj1", "val 20250");
                shape.GetGuideList().Add("adj2", "val -60700");
            }
			SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true, isTitleHolder);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            if (isTitleHolder)
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 3300);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Builds three pairs: a node-less picture rectangle of 2517355 by 2117275, and a title
        /// square of side 1364316 bound to node 0, 1 or 2. The square starts 1325561 − 387756 =
        /// 937805 left of its picture. It reaches 387756 + 1364316 = 1752072, past the picture's
        /// left edge, so the two overlap.
        /// </summary>
        private static void InitializeDefaultPropertiesForBendingPictureBlocks(SmartArt smartArt)
        {
			if(_created == false)
                return;
            SetDefaultPropertiesForBendingPictureBlocks(null, AutoShapeType.Rectangle, 1325561, 264272, 2517355, 2117275, false, smartArt);
            SetDefaultPropertiesForBendingPictureBlocks(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 387756, 1154337, 1364316, 1364316, true, smartArt);

            SetDefaultPropertiesForBendingPictureBlocks(null, AutoShapeType.Rectangle, 5222888, 264272, 2517355, 2117275, false, smartArt);
            SetDefaultPropertiesForBendingPictureBlocks(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 4285083, 1154337, 1364316, 1364316, true, smartArt);

            SetDefaultPropertiesForBendingPictureBlocks(null, AutoShapeType.Rectangle, 3274224, 2900013, 2517355, 2117275, false, smartArt);
            SetDefaultPropertiesForBendingPictureBlocks(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 2336419, 3790078, 1364316, 1364316, true, smartArt);
        }

        /// <summary>
        /// The shape setup is the same for every call; only isTitleHolder decides whether centered
        /// text defaults with the value 3700 are applied.
        /// </summary>
        private static void SetDefaultPropertiesForBendingPictureBlocks(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, bool isTitleHolder, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true, isTitleHolder);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            if (isTitleHolder)
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 3700);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Builds three pairs: a node-less picture rectangle, then a text band with the "accent1"
        /// fill reference bound to node 0, 1 or 2. Each band has its picture's x and width and lies
        /// within its height. The first band ends at 1793473 + 613410 = 2406883, which is 153353
        /// before the picture's bottom at 4361 + 2555875 = 2560236.
        /// </summary>
        private static void InitializeDefaultPropertiesForBendingPictureSemiTransparentText(SmartArt smartArt)
        {
			if(_created == false)
                return;
            SetDefaultPropertiesForBendingPictureSemiTransparentText(AutoShapeType.Rectangle, 929985, 4361, 2981939, 2555875, smartArt);
            SetDefaultPropertiesForBendingPictureSemiTransparentText(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 929985, 1793473, 2981939, 613410, "accent1", smartArt);

            SetDefaultPropertiesForBendingPictureSemiTransparentText(AutoShapeType.Rectangle, 4216074, 4361, 2981939, 2555875, smartArt);
            SetDefaultPropertiesForBendingPictureSemiTransparentText(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 4216074, 1793473, 2981939, 613410, "accent1", smartArt);

            SetDefaultPropertiesForBendingPictureSemiTransparentText(AutoShapeType.Rectangle, 2573030, 2858430, 2981939, 2555875, smartArt);
			SetDefaultPropertiesForBendingPictureSemiTransparentText(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 2573030, 4647543, 2981939, 613410, "accent1", smartArt);
        }

        /// <summary>
        /// The node-less overload initialises no paragraph, and its key is a fresh Guid.NewGuid()
        /// rather than one produced with a node.
        /// </summary>
        private static void SetDefaultPropertiesForBendingPictureSemiTransparentText(AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true);
            smartArt.DataModel.SmartArtShapeCollection.Add(Guid.NewGuid(), shape);
        }

        /// <summary>
        /// Passes false in the slot that other setters fill with isVisible, followed by true and
        /// the fill reference. Text defaults (centered, value 3200) are applied on every call, not
        /// only when node is set.
        /// </summary>
        private static void SetDefaultPropertiesForBendingPictureSemiTransparentText(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY,string fillReference, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, false, true, fillReference);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 3200);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Builds two pairs only, so only nodes 0 and 1 are read. Each caption reaches past its
        /// picture. The first ends at 3427571 + 747553 = 4175124, below the picture's bottom at
        /// 1243541 + 2667740 = 3911281. It also ends at 733427 + 3110703 = 3844130, beyond the
        /// picture's right edge at 3756 + 3609951 = 3613707.
        /// </summary>
        private static void InitializeDefaultPropertiesForBendingPictureCaption(SmartArt smartArt)
        {
			if(_created == false)
                return;
            SetDefaultPropertiesForBendingPictureCaption(AutoShapeType.Rectangle, 3756, 1243541, 3609951, 2667740, smartArt);
            SetDefaultPropertiesForBendingPictureCaption(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 733427, 3427571, 3110703, 747553, "accent1", smartArt);

            SetDefaultPropertiesForBendingPictureCaption(AutoShapeType.Rectangle, 4283868, 1243541, 3609951, 2667740, smartArt);
            SetDefaultPropertiesForBendingPictureCaption(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 5013539, 3427571, 3110703, 747553, "accent1", smartArt);
        }

        private static void SetDefaultPropertiesForBendingPictureCaption(AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true);
            smartArt.DataModel.SmartArtShapeCollection.Add(Guid.NewGuid(), shape);
        }

        /// <summary>
        /// Unlike the semi-transparent text setter, this one passes true in the visibility slot. It
        /// applies text defaults (centered, value 4200) only when node is not null, while a null
        /// node still gets its key from InitializeParagraphAndGenerateGuid.
        /// </summary>
        private static void SetDefaultPropertiesForBendingPictureCaption(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, string fillReference, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true, fillReference);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            if(node != null)
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 4200);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Builds three groups of four shapes: a node-less rectangle with "lt1", a smaller
        /// "accent1" rectangle inside it, a shape for the node itself and one for its first child.
        /// Each of nodes 0 to 2 needs a child. In the first group, the node's shape starts at
        /// 3250247, one past the inner rectangle's end at 1399751 + 1850495 = 3250246. The child's
        /// shape starts at 3534962, one past 3250247 + 284714 = 3534961.
        /// </summary>
        private static void InitializeDefaultPropertiesForCaptionedPictues(SmartArt smartArt)
        {
			if(_created == false)
                return;
            SetDefaultPropertiesForCaptionedPictures((ISmartArtNode)null, AutoShapeType.Rectangle, 7143, 1285875, 2419879, 2846916, "lt1", smartArt);
            SetDefaultPropertiesForCaptionedPictures((ISmartArtNode)null, AutoShapeType.Rectangle, 128137, 1399751, 2177891, 1850495, "accent1", smartArt);
            // Child-node shapes use the overload without a fill reference, which applies no text
            // defaults.
            SetDefaultPropertiesForCaptionedPictures(smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 128137, 3534962, 2177891, 483953, smartArt);
            SetDefaultPropertiesForCaptionedPictures(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 128137, 3250247, 2177891, 284714, "accent1", smartArt);

            SetDefaultPropertiesForCaptionedPictures((ISmartArtNode)null, AutoShapeType.Rectangle, 2854060, 1285875, 2419879, 2846916, "lt1", smartArt);
            SetDefaultPropertiesForCaptionedPictures((ISmartArtNode)null, AutoShapeType.Rectangle, 2975054, 1399751, 2177891, 1850495, "accent1", smartArt);
            SetDefaultPropertiesForCaptionedPictures(smartArt._nodeCollection[1].ChildNodes[0], AutoShapeType.Rectangle, 2975054, 3534962, 2177891, 483953, smartArt);
            SetDefaultPropertiesForCaptionedPictures(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 2975054, 3250247, 2177891, 284714, "accent1", smartArt);

            SetDefaultPropertiesForCaptionedPictures((ISmartArtNode)null, AutoShapeType.Rectangle, 5700977, 1285875, 2419879, 2846916, "lt1", smartArt);
            SetDefaultPropertiesForCaptionedPictures((ISmartArtNode)null, AutoShapeType.Rectangle, 5821971, 1399751, 2177891, 1850495, "accent1", smartArt);
            SetDefaultPropertiesForCaptionedPictures(smartArt._nodeCollection[2].ChildNodes[0], AutoShapeType.Rectangle, 5821971, 3534962, 2177891, 483953, smartArt);
            SetDefaultPropertiesForCaptionedPictures(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 5821971, 3250247, 2177891, 284714, "accent1", smartArt);
        }

        /// <summary>
        /// Any non-null node turns both flags off. Text defaults depend on the runtime type of
        /// node.Parent. A parent that is another node gets centered text with true and 2200, and a
        /// parent that is the SmartArt gets centered text with false and 1300. A null node, or any
        /// other parent, gets none. In the initializer, only top-level nodes reach this overload
        /// with a node.
        /// </summary>
        private static void SetDefaultPropertiesForCaptionedPictures(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY,string fillReference, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool isTitleHolder = true,isVisible = true;
            if (node != null)
            {
                isTitleHolder = false;
                isVisible = false;
            }
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, isVisible, isTitleHolder, fillReference);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            if (node != null && node.Parent is ISmartArtNode)
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 2200);
			else if (node != null && node.Parent is SmartArt)
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, false,1300);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Always passes true flags and no fill reference, even for a node-bound shape, and applies
        /// no text defaults.
        /// </summary>
        private static void SetDefaultPropertiesForCaptionedPictures(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Builds 36 node-less shapes: five rectangles of decreasing size (4989465, 3033594,
        /// 1851091, and two 1077724 wide) and 31 ovals of 85840. It then adds five rectangles bound
        /// to nodes 0 to 4, so five nodes are required. The node shapes share y 5016290 and the
        /// size 470250 by 375551. Along x they step alternately by 684851 (5474437 − 4789586) and
        /// 749231 (6223668 − 5474437).
        /// </summary>
        private static void InitializeDefaultPropertiesForSpiralPicture(SmartArt smartArt)
        {
            if(_created == false)
                return;
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Rectangle, 0, 26825, 4989465, 4989465, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 4817784, 4844610, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Rectangle, 5094405, 26825, 3033594, 3033594, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 7827559, 2888739, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 7956319, 2888739, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Rectangle, 6276908, 3165198, 1851091, 1851091, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 7763178, 4844610, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 7859749, 4748039, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 7956319, 4651469, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Rectangle, 5094405, 3938566, 1077724, 1077724, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 5871688, 4715849, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 6000449, 4715849, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 5871688, 4844610, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 6000449, 4844610, 85840, 85840,smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Rectangle, 5094405, 3165198, 1077724, 663598, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 5807308, 3657117, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 5903878, 3560547, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 6000449, 3463976, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 5807308, 3463976, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 6000449, 3657117, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 1204996, 5161146, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 2460836, 5161146, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 2589597, 5161146, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 3845437, 5257716, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 3942007, 5161146, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 4038578, 5064575, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 5294418, 5096765, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 5423178, 5096765, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 5294418, 5225526, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 5423178, 5225526, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 6679019, 5257716, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 6775589, 5161146, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 6872159, 5064575, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 6679019, 5064575, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 6872159, 5257716, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(AutoShapeType.Oval, 6872159, 5257716, 85840, 85840, smartArt);
            SetDefaultPropertiesForSpiralPicture(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 4789586, 5016290, 470250, 375551, smartArt);
            SetDefaultPropertiesForSpiralPicture(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 5474437, 5016290, 470250, 375551, smartArt);
            SetDefaultPropertiesForSpiralPicture(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 6223668, 5016290, 470250, 375551, smartArt);
            SetDefaultPropertiesForSpiralPicture(smartArt._nodeCollection[3], AutoShapeType.Rectangle, 6908519, 5016290, 470250, 375551, smartArt);
            SetDefaultPropertiesForSpiralPicture(smartArt._nodeCollection[4], AutoShapeType.Rectangle, 7657750, 5016290, 470250, 375551, smartArt);
        }

        /// <summary>
        /// Ovals take the "lt1" fill reference overload and rectangles the plain one. Either way,
        /// the key is a fresh Guid.NewGuid().
        /// </summary>
        private static void SetDefaultPropertiesForSpiralPicture(AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            if (shapeAutoType == AutoShapeType.Oval)
                SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true, "lt1");
			else
                SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true);
            smartArt.DataModel.SmartArtShapeCollection.Add(Guid.NewGuid(), shape);
        }

        /// <summary>
        /// A node-bound rectangle gets both flags set false; other types would keep them true.
        /// Since the initializer passes only rectangles here, all five node shapes get false flags.
        /// </summary>
        private static void SetDefaultPropertiesForSpiralPicture(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool isTitleHolder = true, isVisible = true;
            if (shapeAutoType == AutoShapeType.Rectangle)
            {
                isTitleHolder = false;
                isVisible = false;
            }
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, isVisible, isTitleHolder);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Builds four shapes: a narrow node-less rectangle 193446 wide, a node-less Frame, a title
        /// rectangle for node 0, and a rectangle for node 0's first child, so node 0 needs a child.
        /// The narrow rectangle, the Frame and the child shape share y 1133689 and height 3580281.
        /// </summary>
        private static void InitializeDefaultPropertiesForSnapshotPictureList(SmartArt smartArt)
        {
			if(_created == false)
                return;
            SetDefaultPropertiesForSnapshotPictureList((ISmartArtNode)null, AutoShapeType.Rectangle, 7934553, 1133689, 193446, 3580281, smartArt);
            SetDefaultPropertiesForSnapshotPictureList((ISmartArtNode)null, AutoShapeType.Frame, 193446, 1133689, 5031232, 3580281, smartArt);
            // Node 0 goes through the bool overload with true, so it keeps true flags even though
            // it is a node-bound rectangle.
            SetDefaultPropertiesForSnapshotPictureList(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 0, 704696, 4837785, 3386633, true, smartArt);
            SetDefaultPropertiesForSnapshotPictureList(smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 5429504, 1133689, 2300224, 3580281, smartArt);
        }

        /// <summary>
        /// A node-bound rectangle gets both flags set false; a null node or any non-rectangle keeps
        /// them true. Only a Frame receives the adj1 guide, added before SetShapeProperties.
        /// </summary>
        private static void SetDefaultPropertiesForSnapshotPictureList(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            bool isTitleHolder = true, isVisible = true;
            if (node != null && shapeAutoType == AutoShapeType.Rectangle)
            {
                isTitleHolder = false;
                isVisible = false;
            }
            if (shapeAutoType == AutoShapeType.Frame)
                shape.GetGuideList().Add("adj1", "val 5450");

            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, isVisible, isTitleHolder);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }

        /// <summary>
        /// Always passes true, true for the flags and forwards isTitleHolder in the trailing bool
        /// slot; its only call above passes true.
        /// </summary>
        private static void SetDefaultPropertiesForSnapshotPictureList(ISmartArtNode node, AutoShapeType shapeAutoType, int offsetX, int offsetY, int extentsCX, int extentsCY, bool isTitleHolder, SmartArt smartArt)
        {
            SmartArtShape shape = new SmartArtShape(smartArt);
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentsCX, extentsCY, shapeAutoType, false, true, true, isTitleHolder);
            Guid guid = InitializeParagraphAndGenerateGuid(node, shape);
            smartArt.DataModel.SmartArtShapeCollection.Add(guid, shape);
        }
        #endregion

    }

}

using Syncfusion.Presentation.OfficeChartToPresentationConverter;
using Syncfusion.Presentation.Drawing;
using System;
using System.Drawing;
using Syncfusion.Compression;
using Syncfusion.Presentation.TextStructure;
using Syncfusion.Presentation.SmartArtImplementation.Nodes;
using Syncfusion.Presentation.Implementation;

namespace Syncfusion.Presentation.SmartArtImplementation
{
    /// <summary>
    /// Represents SmartArt in Presentation.
    /// </summary>
    internal partial class SmartArt : Shape, ISmartArt
    {
        /// <summary>
        /// Sets the default properties for hierarchy smart art layouts which have picture shapes.
        /// </summary>
        /// <param name="node">SmartArt Node</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForCirclePictureHierarchy(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, SmartArt parent)
        {
            // Arrays one shape for one node of a hierarchy layout that has picture shapes; a plain
            // Rectangle here is a bare placeholder, so only the other geometries get fill and
            // outline.
            SmartArtShape shape = new(parent);
            bool hasOutLine = true, hasFill = true;
            // Only the Rectangle geometry loses both fill and outline; every other geometry keeps
            // the defaults of true.
            if (geometry == AutoShapeType.Rectangle)
            {
                hasOutLine = false;
                hasFill = false;
            }
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentX, extentY, geometry, false, hasFill, hasOutLine);
            // The returned id is the key that ties this shape to its node in
            // SmartArtShapeCollection, so it must be taken after the paragraph is set up on the
            // shape.
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initialize default values for half circle organization chart layouts.
        /// </summary>
        /// <param name="parent">SmartArt object</param>
        private static void InitializeDefaultPropertiesForHalfCircleOrganizationChart(SmartArt parent)
        {
            // Default shapes are built only when _created is set; otherwise the layout is left
            // with no default shapes.
            if (!_created)
                return;
            // Each arc is added as an arc1/arc2 pair at the same box, so the two halves sit over
            // one spot. The arcs are 1188144 square, the same as the org chart box height, and
            // they take no node. They are added before the text boxes, which puts them earlier in
            // the shape collection.
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 3469927, 428096, 1188144, 1188144, "arc1", parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 3469927, 428096, 1188144, 1188144, "arc2", parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 594617, 3802426, 1188144, 1188144, "arc1", parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 594617, 3802426, 1188144, 1188144, "arc2", parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 3469927, 428096, 1188144, 1188144, "arc1", parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 594617, 3802426, 1188144, 1188144, "arc2", parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 3469927, 3802426, 1188144, 1188144, "arc1", parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 3469927, 3802426, 1188144, 1188144, "arc2", parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 6345237, 3802426, 1188144, 1188144, "arc1", parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 6345237, 3802426, 1188144, 1188144, "arc2", parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 2032272, 2115261, 1188144, 1188144, "arc1", parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(null, AutoShapeType.Arc, 2032272, 2115261, 1188144, 1188144, "arc2", parent);
            // The root box is centred on the slide: 2875855 + 2376289 / 2 = 4064000. It is 760412
            // tall, so it sits inside the 1188144 arc square that starts at y 428096.
            SetDefaultPropertiesForHalfCircleOrganizationChart(parent._nodeCollection[0], AutoShapeType.Rectangle, 2875855, 641962, 2376289, 760412, null, parent);
            // The three bottom boxes are spaced 2875310 apart (545, 2875855, 5751165), so the
            // centre box lines up under the root. This needs the root to have at least four
            // children.
            SetDefaultPropertiesForHalfCircleOrganizationChart(parent._nodeCollection[0].ChildNodes[1], AutoShapeType.Rectangle, 545, 4016292, 2376289, 760412, null, parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(parent._nodeCollection[0].ChildNodes[2], AutoShapeType.Rectangle, 2875855, 4016292, 2376289, 760412, null, parent);
            SetDefaultPropertiesForHalfCircleOrganizationChart(parent._nodeCollection[0].ChildNodes[3], AutoShapeType.Rectangle, 5751165, 4016292, 2376289, 760412, null, parent);
            // ChildNodes[0] goes in the middle row (y 2329127), between the root and the bottom
            // row, and to the left of centre. That is why it is placed last rather than first.
            SetDefaultPropertiesForHalfCircleOrganizationChart(parent._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 1438200, 2329127, 2376289, 760412, null, parent);
        }

        /// <summary>
        ///  Sets the default properties for half circle org chart smart art layouts.
        /// </summary>
        /// <param name="node">SmartArt Node</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="guidename">Guideline names for the shapes</param>
        /// <param name="parent">Smartart object</param>
        private static void SetDefaultPropertiesForHalfCircleOrganizationChart(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, string guidename, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            // Rectangles carry the text and get no fill here; only the arcs are filled. No shape
            // gets an outline.
            bool hasFill = geometry != AutoShapeType.Rectangle;
            // Arc adjustments are angles in 60000ths of a degree. Any other guidename, including
            // null, leaves the guide list empty and keeps the shape's own defaults.
            switch (guidename)
            {
                case "arc1":
                    // arc1 runs from 220° (13200000) to 320° (19200000), which is a 100° arc
                    // across the top of the square.
                    shape.GetGuideList().Add("adj1", "val 13200000");
                    shape.GetGuideList().Add("adj2", "val 19200000");
                    break;
                case "arc2":
                    // arc2 runs from 40° (2400000) to 140° (8400000), which is the matching 100°
                    // arc across the bottom.
                    shape.GetGuideList().Add("adj1", "val 2400000");
                    shape.GetGuideList().Add("adj2", "val 8400000");
                    break;
            }
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentX, extentY, geometry, false, hasFill, false);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initialize default values for nameandtitleorgchart smart art layouts.
        /// </summary>
        /// <param name="parent">parent class</param>
        private static void InitializeDefaultPropertiesForNameAndTitleOrganizationChart(SmartArt parent)
        {
            // Default shapes are built only when _created is set.
            if (!_created)
                return;
            // Each node box is followed by a title box with no node. For the root, the title box
            // spans y 1231048 to 1594560 and so straddles the box's bottom edge at 382852 +
            // 1090538 = 1473390. It is inset by 3326802 - 2905546 = 421256 on the left.
            SetDefaultPropertiesForNameAndTitleOrganizationChart(parent._nodeCollection[0], AutoShapeType.Rectangle, 2905546, 382852, 2106279, 1090538, "accent1", parent);
            // A null node still gets a shape and an id, but no node text is bound to it.
            SetDefaultPropertiesForNameAndTitleOrganizationChart(null, AutoShapeType.Rectangle, 3326802, 1231048, 1895651, 363512, "lt1", parent);
            // Children 1 to 3 fill the bottom row. ChildNodes[0] is placed last, in the middle
            // row, and the layout needs at least four children.
            SetDefaultPropertiesForNameAndTitleOrganizationChart(parent._nodeCollection[0].ChildNodes[1], AutoShapeType.Rectangle, 79721, 3824105, 2106279, 1090538, "accent1", parent);
            SetDefaultPropertiesForNameAndTitleOrganizationChart(null, AutoShapeType.Rectangle, 500977, 4672302, 1895651, 363512, "lt1", parent);
            SetDefaultPropertiesForNameAndTitleOrganizationChart(parent._nodeCollection[0].ChildNodes[2], AutoShapeType.Rectangle, 2905546, 3824105, 2106279, 1090538, "accent1", parent);
            SetDefaultPropertiesForNameAndTitleOrganizationChart(null, AutoShapeType.Rectangle, 3326802, 4672302, 1895651, 363512, "lt1", parent);
            SetDefaultPropertiesForNameAndTitleOrganizationChart(parent._nodeCollection[0].ChildNodes[3], AutoShapeType.Rectangle, 5731371, 3824105, 2106279, 1090538, "accent1", parent);
            SetDefaultPropertiesForNameAndTitleOrganizationChart(null, AutoShapeType.Rectangle, 6152627, 4672302, 1895651, 363512, "lt1", parent);
            SetDefaultPropertiesForNameAndTitleOrganizationChart(parent._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 1492633, 2103479, 2106279, 1090538, "accent1", parent);
            SetDefaultPropertiesForNameAndTitleOrganizationChart(null, AutoShapeType.Rectangle, 1913889, 2951675, 1895651, 363512, "lt1", parent);
        }

        /// <summary>
        /// Sets the default properties for nameandtitle and orgchart smart art layouts.
        /// </summary>
        /// <param name="node">Node of each shape</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="value">Background accent to identify the shape</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForNameAndTitleOrganizationChart(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, string value, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            // The value string picks the theme colour for the background: accent1 for the name box
            // and lt1 for the title box.
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentX, extentY, geometry, false, true, true, value);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            // Only accent1 name boxes get the centred default font style. The lt1 title boxes keep
            // the plain paragraph from InitializeParagraphAndGenerateGuid.
            if (value == "accent1")
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 6400);
            }
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initialize default properties for Organization chart layouts.
        /// </summary>
        /// <param name="parent">SmartArt object</param>
        private static void InitializeDefaultPropertiesForOrganizationChart(SmartArt parent)
        {
            // Default shapes are built only when _created is set.
            if (!_created)
                return;
            // The root box is centred horizontally: 2875855 + 2376289 / 2 = 4064000. The three
            // bottom boxes are 2875310 apart.
            SetDefaultPropertiesForOrganizationChart(parent._nodeCollection[0], AutoShapeType.Rectangle, 2875855, 428096, 2376289, 1188144, parent);
            SetDefaultPropertiesForOrganizationChart(parent._nodeCollection[0].ChildNodes[1], AutoShapeType.Rectangle, 545, 3802426, 2376289, 1188144, parent);
            SetDefaultPropertiesForOrganizationChart(parent._nodeCollection[0].ChildNodes[2], AutoShapeType.Rectangle, 2875855, 3802426, 2376289, 1188144, parent);
            SetDefaultPropertiesForOrganizationChart(parent._nodeCollection[0].ChildNodes[3], AutoShapeType.Rectangle, 5751165, 3802426, 2376289, 1188144, parent);
            // ChildNodes[0] sits in the middle row at y 2115261, between the root (ends at
            // 1616240) and the bottom row (starts at 3802426).
            SetDefaultPropertiesForOrganizationChart(parent._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 1438200, 2115261, 2376289, 1188144, parent);
        }

        /// <summary>
        /// Sets the default properties for Orgchart smart art layouts.
        /// </summary>
        /// <param name="node">Node of each shape</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForOrganizationChart(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentX, extentY, geometry, false, true, true);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            // Every call here passes Rectangle, so every shape in this layout gets the centred
            // font style.
            if (geometry == AutoShapeType.Rectangle)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 6500);
            }
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }


        /// <summary>
        /// Initialize default properties for Radial Cluster smart art layouts.
        /// </summary>
        /// <param name="parent">parent class</param>
        private static void InitializeDefaultPropertiesForRadialCluster(SmartArt parent)
        {
            // Default shapes are built only when _created is set.
            if (!_created)
                return;
            // The centre square is 1625600 wide; its centre is at x 3251199 + 812800 = 4063999.
            // The first child, 1089152 wide, is centred at x 3519423 + 544576 = 4063999, directly
            // above it.
            SetDefaultPropertiesForRadialCluster(parent._nodeCollection[0], AutoShapeType.RoundedRectangle, 3251199, 2520950, 1625600, 1625600, parent);
            SetDefaultPropertiesForRadialCluster(parent._nodeCollection[0].ChildNodes[0], AutoShapeType.RoundedRectangle, 3519423, 291507, 1089152, 1089152, parent);
            // ChildNodes[1] and ChildNodes[2] are mirrored about x 4064000: 5682466 + 544576 and
            // 1356381 + 544576 lie 2162043 to either side.
            SetDefaultPropertiesForRadialCluster(parent._nodeCollection[0].ChildNodes[1], AutoShapeType.RoundedRectangle, 5682466, 4038007, 1089152, 1089152, parent);
            SetDefaultPropertiesForRadialCluster(parent._nodeCollection[0].ChildNodes[2], AutoShapeType.RoundedRectangle, 1356381, 4038007, 1089152, 1089152, parent);
        }

        /// <summary>
        /// Sets the default properties for Radial Cluster smart art layouts.
        /// </summary>
        /// <param name="node">Node of each shape</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForRadialCluster(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentX, extentY, geometry, false, true, true);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            if (geometry == AutoShapeType.RoundedRectangle)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 3600);
            }
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initialize default properties for cycle matrix smart art layouts.
        /// </summary>
        /// <param name="parent">SmartArt parent object</param>
        private static void InitializeDefaultPropertiesForCycleMatrix(SmartArt parent)
        {
            // Default shapes are built only when _created is set.
            if (!_created)
                return;

            // The text of each corner box comes from the first child of a top-level node, so each
            // of the four top-level nodes must have a child. The boxes fill the four corners: x
            // 541866 or 4909312, y 0 or 3684693.
            SetDefaultPropertiesForCycleMatrix(parent._nodeCollection[0].ChildNodes[0], AutoShapeType.RoundedRectangle, 4909312, 3684693, 2676821, 1733973, 0, parent);
            SetDefaultPropertiesForCycleMatrix(parent._nodeCollection[1].ChildNodes[0], AutoShapeType.RoundedRectangle, 541866, 3684693, 2676821, 1733973, 0, parent);
            SetDefaultPropertiesForCycleMatrix(parent._nodeCollection[2].ChildNodes[0], AutoShapeType.RoundedRectangle, 4909312, 0, 2676821, 1733973, 0, parent);
            SetDefaultPropertiesForCycleMatrix(parent._nodeCollection[3].ChildNodes[0], AutoShapeType.RoundedRectangle, 541866, 0, 2676821, 1733973, 0, parent);
            // Two circular arrows with no node sit in the middle. The second is turned 180°
            // (10800000 in 60000ths of a degree) and placed 270933 lower, so that together they
            // form a closed cycle.
            SetDefaultPropertiesForCycleMatrix(null, AutoShapeType.CircularArrow, 3658954, 2221653, 810090, 704426, 0, parent);
            SetDefaultPropertiesForCycleMatrix(null, AutoShapeType.CircularArrow, 3658954, 2492586, 810090, 704426, 10800000, parent);
        }

        /// <summary>
        /// Sets the default properties for cycle matrix smart art layouts.
        /// </summary>
        /// <param name="node">SmartArt Node</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="rotation">Rotation angle of the shape</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForCycleMatrix(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, int rotation, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            // Arrows default to the accent1 fill. Rounded rectangles switch to lt1 and get a
            // corner adjustment.
            string value = "accent1";
            if (geometry == AutoShapeType.RoundedRectangle)
            {
                // For the rounded rectangle, adj is the corner radius in 100000ths of the shorter
                // side, so 10000 gives a 10% rounding.
                shape.GetGuideList().Add("adj", "val 10000");
                value = "lt1";
            }
            SetShapeProperties(shape, false, false, rotation, offsetX, offsetY, extentX, extentY, geometry, false, true, true, value);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initialize default values for radial venn smart art layouts.
        /// </summary>
        /// <param name="parent">parent class</param>
        private static void InitializeDefaultPropertiesForRadialVenn(SmartArt parent)
        {
            // Default shapes are built only when _created is set.
            if (!_created)
                return;
            // The centre circle, 3005666 wide, is centred at 2561166 + 1502833 = 4063999.
            SetDefaultPropertiesForRadialVenn(parent._nodeCollection[0], AutoShapeType.Oval, 2561166, 1206500, 3005666, 3005666, parent);
            // The children are half the centre's size (1502833) and surround it on four sides. Top
            // and bottom share x 3312583 (centre 4063999.5); right and left are at 5269963 and
            // 1355202, mirrored about that x.
            SetDefaultPropertiesForRadialVenn(parent._nodeCollection[0].ChildNodes[0], AutoShapeType.Oval, 3312583, 536, 1502833, 1502833, parent);
            SetDefaultPropertiesForRadialVenn(parent._nodeCollection[0].ChildNodes[1], AutoShapeType.Oval, 5269963, 1957916, 1502833, 1502833, parent);
            SetDefaultPropertiesForRadialVenn(parent._nodeCollection[0].ChildNodes[2], AutoShapeType.Oval, 3312583, 3915297, 1502833, 1502833, parent);
            SetDefaultPropertiesForRadialVenn(parent._nodeCollection[0].ChildNodes[3], AutoShapeType.Oval, 1355202, 1957916, 1502833, 1502833, parent);
        }

        /// <summary>
        /// Sets the default properties for Radial venn smart art layouts.
        /// </summary>
        /// <param name="node">Node of each shape</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForRadialVenn(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentX, extentY, geometry, false, true, true);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initialize default values for diverging radial smart art layouts.
        /// </summary>
        /// <param name="parent">parent class</param>
        private static void InitializeDefaultPropertiesForDivergingRadial(SmartArt parent)
        {
            // Default shapes are built only when _created is set.
            if (!_created)
                return;
            // Each node circle after the root is preceded by an arrow with no node. The shapes are
            // added in the order root, arrow, child, which gives the collection that order.
            SetDefaultPropertiesForDivergingRadial(parent._nodeCollection[0], AutoShapeType.Oval, 3351609, 1996942, 1424781, 1424781, 0, parent);
            // Rotation is in 60000ths of a degree. The arrows point up (16200000 = 270°), right
            // (0), down (5400000 = 90°) and left (10800000 = 180°), matching the child to which
            // each one leads.
            SetDefaultPropertiesForDivergingRadial(null, AutoShapeType.RightArrow, 3913169, 1478682, 301660, 484425, 16200000, parent);
            SetDefaultPropertiesForDivergingRadial(parent._nodeCollection[0].ChildNodes[0], AutoShapeType.Oval, 3351609, 2990, 1424781, 1424781, 0, parent);
            SetDefaultPropertiesForDivergingRadial(null, AutoShapeType.RightArrow, 4901608, 2467120, 301660, 484425, 0, parent);
            SetDefaultPropertiesForDivergingRadial(parent._nodeCollection[0].ChildNodes[1], AutoShapeType.Oval, 5345561, 1996942, 1424781, 1424781, 0, parent);
            SetDefaultPropertiesForDivergingRadial(null, AutoShapeType.RightArrow, 3913169, 3455559, 301660, 484425, 5400000, parent);
            SetDefaultPropertiesForDivergingRadial(parent._nodeCollection[0].ChildNodes[2], AutoShapeType.Oval, 3351609, 3990894, 1424781, 1424781, 0, parent);
            SetDefaultPropertiesForDivergingRadial(null, AutoShapeType.RightArrow, 2924731, 2467120, 301660, 484425, 10800000, parent);
            SetDefaultPropertiesForDivergingRadial(parent._nodeCollection[0].ChildNodes[3], AutoShapeType.Oval, 1357657, 1996942, 1424781, 1424781, 0, parent);
        }

        /// <summary>
        /// Sets the default properties for Diverging radial smart art layouts.
        /// </summary>
        /// <param name="node">Node of each shape</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="rotation">Rotation angle of shape</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForDivergingRadial(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, int rotation, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            if (geometry == AutoShapeType.RightArrow)
            {
                // These are the right-arrow shaft and head proportions in 100000ths: 60000 is a
                // 60% shaft width and 50000 is the head length.
                shape.GetGuideList().Add("adj1", "val 60000");
                shape.GetGuideList().Add("adj2", "val 50000");
            }
            SetShapeProperties(shape, false, false, rotation, offsetX, offsetY, extentX, extentY, geometry, false, true, true);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            // Only the circles take text styling; the arrows have no node.
            if (geometry == AutoShapeType.Oval)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 3200);
            }
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initialize default values for basic radial smart art layouts.
        /// </summary>
        /// <param name="parent">parent class</param>
        private static void InitializeDefaultPropertiesForBasicRadial(SmartArt parent)
        {
            // Default shapes are built only when _created is set.
            if (!_created)
                return;
            // Centre and children are the same size, 1492405. The top and bottom circles share x
            // 3317797 with the centre, and the right and left circles are mirrored about x 3317797
            // + 746202 = 4063999.
            SetDefaultPropertiesForBasicRadial(parent._nodeCollection[0], AutoShapeType.Oval, 3317797, 1963130, 1492405, 1492405, parent);
            SetDefaultPropertiesForBasicRadial(parent._nodeCollection[0].ChildNodes[0], AutoShapeType.Oval, 3317797, 19459, 1492405, 1492405, parent);
            SetDefaultPropertiesForBasicRadial(parent._nodeCollection[0].ChildNodes[1], AutoShapeType.Oval, 5261469, 1963130, 1492405, 1492405, parent);
            SetDefaultPropertiesForBasicRadial(parent._nodeCollection[0].ChildNodes[2], AutoShapeType.Oval, 3317797, 3906802, 1492405, 1492405, parent);
            SetDefaultPropertiesForBasicRadial(parent._nodeCollection[0].ChildNodes[3], AutoShapeType.Oval, 1374125, 1963130, 1492405, 1492405, parent);
        }

        /// <summary>
        /// Sets the default properties for basic radial smart art layouts.
        /// </summary>
        /// <param name="node">Node of each shape</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForBasicRadial(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentX, extentY, geometry, false, true, true);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            if (geometry == AutoShapeType.Oval)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 3500);
            }
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initialize default Properties for Radial Cycle smart art layouts.
        /// </summary>
        /// <param name="parent">parent class</param>
        private static void InitializeDefaultPropertiesForRadialCycle(SmartArt parent)
        {
            // Default shapes are built only when _created is set.
            if (!_created)
                return;
            // Four block arcs share one 4167238 square, each drawing a quarter of a ring. They are
            // added before the circles, so the circles come later in the shape collection.
            SetDefaultPropertiesForRadialCycle(null, AutoShapeType.BlockArc, 1980380, 625714, 4167238, 4167238, "ba1", parent);
            SetDefaultPropertiesForRadialCycle(null, AutoShapeType.BlockArc, 1980380, 625714, 4167238, 4167238, "ba2", parent);
            SetDefaultPropertiesForRadialCycle(null, AutoShapeType.BlockArc, 1980380, 625714, 4167238, 4167238, "ba3", parent);
            SetDefaultPropertiesForRadialCycle(null, AutoShapeType.BlockArc, 1980380, 625714, 4167238, 4167238, "ba4", parent);
            // The centre circle (1918890) is centred at 3104554 + 959445 = 4063999, the same
            // centre as the arc square: 1980380 + 2083619 = 4063999.
            SetDefaultPropertiesForRadialCycle(parent._nodeCollection[0], AutoShapeType.Oval, 3104554, 1749888, 1918890, 1918890, null, parent);
            SetDefaultPropertiesForRadialCycle(parent._nodeCollection[0].ChildNodes[0], AutoShapeType.Oval, 3392388, 2458, 1343223, 1343223, null, parent);
            SetDefaultPropertiesForRadialCycle(parent._nodeCollection[0].ChildNodes[1], AutoShapeType.Oval, 5427651, 2037721, 1343223, 1343223, null, parent);
            SetDefaultPropertiesForRadialCycle(parent._nodeCollection[0].ChildNodes[2], AutoShapeType.Oval, 3392388, 4072985, 1343223, 1343223, null, parent);
            SetDefaultPropertiesForRadialCycle(parent._nodeCollection[0].ChildNodes[3], AutoShapeType.Oval, 1357124, 2037721, 1343223, 1343223, null, parent);
        }

        /// <summary>
        /// Sets the default properties for Radial Cycle smart art layouts.
        /// </summary>
        /// <param name="node">Node of each shape</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="guidename">Guideline values for the Radial cycle shapes</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForRadialCycle(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, string guidename, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            // Block-arc angles are in 60000ths of a degree, and adj3 is the ring thickness. Each
            // case covers one 90° quarter, so the four cases together close the ring. A null
            // guidename adds no adjustments.
            switch (guidename)
            {
                case "ba1":
                    // ba1 goes from 180° to 270°, which is the top-left quarter.
                    shape.GetGuideList().Add("adj1", "val 10800000");
                    shape.GetGuideList().Add("adj2", "val 16200000");
                    shape.GetGuideList().Add("adj3", "val 4642");
                    break;
                case "ba2":
                    // ba2 goes from 90° to 180°, which is the bottom-left quarter.
                    shape.GetGuideList().Add("adj1", "val 5400000");
                    shape.GetGuideList().Add("adj2", "val 10800000");
                    shape.GetGuideList().Add("adj3", "val 4642");
                    break;
                case "ba3":
                    // ba3 goes from 0° to 90°, which is the bottom-right quarter.
                    shape.GetGuideList().Add("adj1", "val 0");
                    shape.GetGuideList().Add("adj2", "val 5400000");
                    shape.GetGuideList().Add("adj3", "val 4642");
                    break;
                case "ba4":
                    // ba4 goes from 270° to 0°, wrapping past 360° for the top-right quarter.
                    shape.GetGuideList().Add("adj1", "val 16200000");
                    shape.GetGuideList().Add("adj2", "val 0");
                    shape.GetGuideList().Add("adj3", "val 4642");
                    break;
            }
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentX, extentY, geometry, false, true, true);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            if (geometry == AutoShapeType.Oval)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 4300);
            }
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initialize default properties for basic pie smart art layouts.
        /// </summary>
        /// <param name="parent">SmartArt object</param>
        private static void InitializeDefaultPropertiesForBasicPie(SmartArt parent)
        {
            // Default shapes are built only when _created is set. The layout needs at least three
            // top-level nodes, one for each slice.
            if (!_created)
                return;
            // All slices share the 4551680 size. pie1 is offset differently from pie2 and pie3,
            // which share the same offset.
            SetDefaultPropertiesForBasicPie(parent._nodeCollection[0], AutoShapeType.Pie, 1905474, 365760, 4551680, 4551680, "pie1", parent);
            SetDefaultPropertiesForBasicPie(parent._nodeCollection[1], AutoShapeType.Pie, 1670845, 501226, 4551680, 4551680, "pie2", parent);
            SetDefaultPropertiesForBasicPie(parent._nodeCollection[2], AutoShapeType.Pie, 1670845, 501226, 4551680, 4551680, "pie3", parent);
        }

        /// <summary>
        /// Sets the default properties for basic pie smart art layouts.
        /// </summary>
        /// <param name="node">Node of the each shape</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="guidename">Guideline values for the Basic Pie shapes</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForBasicPie(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, string guidename, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            // Pie angles are in 60000ths of a degree. The three cases split the circle into equal
            // 120° slices: 270°→30°, 30°→150° and 150°→270°. An unknown guidename adds no
            // adjustments.
            switch (guidename)
            {
                case "pie1":
                    shape.GetGuideList().Add("adj1", "val 16200000");
                    shape.GetGuideList().Add("adj2", "val 1800000");
                    break;
                case "pie2":
                    shape.GetGuideList().Add("adj1", "val 1800000");
                    shape.GetGuideList().Add("adj2", "val 9000000");
                    break;
                case "pie3":
                    shape.GetGuideList().Add("adj1", "val 9000000");
                    shape.GetGuideList().Add("adj2", "val 16200000");
                    break;
            }
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentX, extentY, geometry, false, true, true);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            // Each slice has a node, so every shape here gets the centred font style without a
            // geometry check.
            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 6500);
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initialize default properties for segmented cycle smart art layouts.
        /// </summary>
        /// <param name="parent">SmartArt object</param>
        private static void InitializeDefaultPropertiesForSegmentedCycle(SmartArt parent)
        {
            // Default shapes are built only when _created is set. This layout takes no nodes, so
            // it works with any node count.
            if (!_created)
                return;
            // The three pie offsets differ slightly (1881902, 1788159, 1694416), so each slice
            // sits apart from the others. The circular arrows are larger (5115221) and are
            // positioned around the pies.
            SetDefaultPropertiesForSegmentedCycle(AutoShapeType.Pie, 1881902, 352213, 4551680, 4551680, "pie1", parent);
            SetDefaultPropertiesForSegmentedCycle(AutoShapeType.Pie, 1788159, 514773, 4551680, 4551680, "pie2", parent);
            SetDefaultPropertiesForSegmentedCycle(AutoShapeType.Pie, 1694416, 352213, 4551680, 4551680, "pie3", parent);
            SetDefaultPropertiesForSegmentedCycle(AutoShapeType.CircularArrow, 1600507, 70442, 5115221, 5115221, "ca1", parent);
            SetDefaultPropertiesForSegmentedCycle(AutoShapeType.CircularArrow, 1506389, 232714, 5115221, 5115221, "ca2", parent);
            SetDefaultPropertiesForSegmentedCycle(AutoShapeType.CircularArrow, 1412270, 70442, 5115221, 5115221, "ca3", parent);
        }

        /// <summary>
        /// Sets the default properties for segmented cycle smart art layouts.
        /// </summary>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="guidename">Guideline values for the different shape of segmented cycle</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForSegmentedCycle(AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, string guidename, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            // pie1 to pie3 use the same 120° split as the basic pie layout. For circular arrows,
            // adj3 and adj4 are the start and end angles in 60000ths of a degree.
            switch (guidename)
            {
                case "pie1":
                    shape.GetGuideList().Add("adj1", "val 16200000");
                    shape.GetGuideList().Add("adj2", "val 1800000");
                    break;
                case "pie2":
                    shape.GetGuideList().Add("adj1", "val 1800000");
                    shape.GetGuideList().Add("adj2", "val 9000000");
                    break;
                case "pie3":
                    shape.GetGuideList().Add("adj1", "val 9000000");
                    shape.GetGuideList().Add("adj2", "val 16200000");
                    break;
                case "ca1":
                    // With adj3 = 1472472 and adj4 = 16199432, this arrow runs from about 24.5° to
                    // about 270°. adj1, adj2 and adj5 are the same in all three arrow cases.
                    shape.GetGuideList().Add("adj1", "val 5085");
                    shape.GetGuideList().Add("adj2", "val 327528");
                    shape.GetGuideList().Add("adj3", "val 1472472");
                    shape.GetGuideList().Add("adj4", "val 16199432");
                    shape.GetGuideList().Add("adj5", "val 5932");
                    break;
                case "ca2":
                    shape.GetGuideList().Add("adj1", "val 5085");
                    shape.GetGuideList().Add("adj2", "val 327528");
                    // This arrow runs from about 144.5° to about 30°.
                    shape.GetGuideList().Add("adj3", "val 8671970");
                    shape.GetGuideList().Add("adj4", "val 1800502");
                    shape.GetGuideList().Add("adj5", "val 5932");
                    break;
                case "ca3":
                    shape.GetGuideList().Add("adj1", "val 5085");
                    shape.GetGuideList().Add("adj2", "val 327528");
                    // This arrow runs from about 264.6° to 150°, so each arrow ends where a pie
                    // slice boundary starts.
                    shape.GetGuideList().Add("adj3", "val 15873039");
                    shape.GetGuideList().Add("adj4", "val 9000000");
                    shape.GetGuideList().Add("adj5", "val 5932");
                    break;
            }
            SetShapeProperties(shape, false, false, 0, offsetX, offsetY, extentX, extentY, geometry, false, true, true);
            // No node is linked here, so a fresh Guid serves only as a unique key in the shape
            // collection.
            parent.DataModel.SmartArtShapeCollection.Add(Guid.NewGuid(), shape);
        }

        /// <summary>
        /// Initialize default properties for multi-directional cycle smart art layouts.
        /// </summary>
        /// <param name="parent">SmartArt object</param>
        private static void InitializeDefaultPropertiesForMultiDirectionalCycle(SmartArt parent)
        {
            // Default shapes are built only when _created is set. The layout needs at least three
            // top-level nodes.
            if (!_created)
                return;
            SetDefaultPropertiesForMultiDirectionalCycle(parent._nodeCollection[0], AutoShapeType.RoundedRectangle, 2661046, 1572, 2805906, 1402953, 0, parent);
            // Each double arrow sits between two boxes and is turned to point along that edge of
            // the triangle: 60° (3600000), 180° (10800000) and 300° (18000000), in 60000ths of a
            // degree.
            SetDefaultPropertiesForMultiDirectionalCycle(null, AutoShapeType.LeftRightArrow, 4491365, 2463816, 1461927, 491033, 3600000, parent);
            SetDefaultPropertiesForMultiDirectionalCycle(parent._nodeCollection[1], AutoShapeType.RoundedRectangle, 4977704, 4014141, 2805906, 1402953, 0, parent);
            SetDefaultPropertiesForMultiDirectionalCycle(null, AutoShapeType.LeftRightArrow, 3333036, 4470101, 1461927, 491033, 10800000, parent);
            SetDefaultPropertiesForMultiDirectionalCycle(parent._nodeCollection[2], AutoShapeType.RoundedRectangle, 344389, 4014141, 2805906, 1402953, 0, parent);
            SetDefaultPropertiesForMultiDirectionalCycle(null, AutoShapeType.LeftRightArrow, 2174707, 2463816, 1461927, 491033, 18000000, parent);
        }

        /// <summary>
        /// Sets the default properties for multi-directional cycle smart art layouts.
        /// </summary>
        /// <param name="node">Node of each shape</param>
        /// <param name="geometry">Geometry of the shape</param>
        /// <param name="offsetX">adj1 value</param>
        /// <param name="offsetY">adj2 value</param>
        /// <param name="extentX">Height of the shape</param>
        /// <param name="extentY">Width of the shape</param>
        /// <param name="rotation">Rotation angle of the shape</param>
        /// <param name="parent">Smart Art object</param>
        private static void SetDefaultPropertiesForMultiDirectionalCycle(ISmartArtNode node, AutoShapeType geometry, int offsetX, int offsetY, int extentX, int extentY, int rotation, SmartArt parent)
        {
            SmartArtShape shape = new(parent);
            // Rounded rectangles take a single corner adjustment. All other geometries are treated
            // as arrows and get the 60% shaft and 50% head proportions.
            if (geometry == AutoShapeType.RoundedRectangle)
            {
                shape.GetGuideList().Add("adj", "val 10000");
            }
            else
            {
                shape.GetGuideList().Add("adj1", "val 60000");
                shape.GetGuideList().Add("adj2", "val 50000");
            }
            SetShapeProperties(shape, false, false, rotation, offsetX, offsetY, extentX, extentY, geometry, false, true, true);
            Guid nodeId = InitializeParagraphAndGenerateGuid(node, shape);
            if (geometry == AutoShapeType.RoundedRectangle)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 6100);
            }
            parent.DataModel.SmartArtShapeCollection.Add(nodeId, shape);
        }

        /// <summary>
        /// Initialize default properties for continuous cycle smart art layouts.
        /// </summary>
        /// <param name="parent">SmartArt object</param>
        private static void InitializeDefaultPropertiesForContinuousCycle(SmartArt parent)
        {
            // Default shapes are built only when _created is set. The layout reads five top-level
            // nodes.
            if (!_created)
                return;
            // The ring arrow has no node and is added first, so it comes before the boxes in the
            // collection. Its negative y (-32039) makes it start just above the drawing's top
            // edge.
            SetDefaultPropertiesForContinuousCycle(null, AutoShapeType.CircularArrow, 1374164, -32039, 5379671, 5379671, parent);
            SetDefaultPropertiesForContinuousCycle(parent._nodeCollection[0], AutoShapeType.RoundedRectangle, 2799953, 2274, 2528093, 1264046, parent);
            SetDefaultPropertiesForContinuousCycle(parent._nodeCollection[1], AutoShapeType.RoundedRectangle, 4981774, 1587460, 2528093, 1264046, parent);
            SetDefaultPropertiesForContinuousCycle(parent._nodeCollection[2], AutoShapeType.RoundedRectangle, 4148393, 4152345, 2528093, 1264046, parent);
            SetDefaultPropertiesForContinuousCycle(parent._nodeCollection[3], AutoShapeType.RoundedRectangle, 1451513, 4152345, 2528093, 1264046, parent);
            SetDefaultPropertiesForContinuousCycle(parent._nodeCollection[4], AutoShapeType.RoundedRectangle, 618131, 1587460, 2528093, 1264046, parent);
        }
    }
}

using Syncfusion.Presentation.Drawing;
using System;
using Syncfusion.Presentation.SmartArtImplementation.Layouts;
using Syncfusion.Presentation.RichText;

namespace Syncfusion.Presentation.SmartArtImplementation
{
    internal partial class SmartArt : Shape, ISmartArt
    {
        #region Internal methods to use while creating new SmartArt

        /// <summary>
        /// Method to initialize default shape settings for the PictureStrips layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForPictureStrips(SmartArt m)
        {
            // Every layout initializer returns without adding shapes unless the static _created
            // flag is set, so no default shapes exist until that flag is on.
            if(!_created)
            {
                // Skipping here leaves the data model's shape collection untouched.
                return;
            }
            
            // Each strip is a pair added in this order: the node's text rectangle, then an
            // unlinked accent rectangle. Strips step down by 1756670 EMU (355737 to 2112407), then
            // by 1756669 (2112407 to 3869076).
            SetDefaultPropertiesForPictureStrips(m._nodeCollection[0], 1924367, 355737, 4465319, 1395412, "lt1", m);
            // The null node marks an accent shape with no node behind it. It sits 186055 left of
            // and 201559 above its text rectangle (1924367 - 1738312 and 355737 - 154178).
            SetDefaultPropertiesForPictureStrips(null, 1738312, 154178, 976788, 1465183, "accent1", m);

            SetDefaultPropertiesForPictureStrips(m._nodeCollection[1], 1924367, 2112407, 4465319, 1395412, "lt1", m);
            SetDefaultPropertiesForPictureStrips(null, 1738312, 1910847, 976788, 1465183, "accent1", m);

            SetDefaultPropertiesForPictureStrips(m._nodeCollection[2], 1924367, 3869076, 4465319, 1395412, "lt1", m);
            SetDefaultPropertiesForPictureStrips(null, 1738312, 3667516, 976788, 1465183, "accent1", m);
        }

        /// <summary>
        /// Method to set default shape settings for PictureStrips layout
        /// </summary>
        /// <param name="n">Smart Art node</param>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="fillColor">Fill color of the shape</param>
        /// <param name="m">Smart art object</param>
        private static void SetDefaultPropertiesForPictureStrips(ISmartArtNode n, int x, int y, int cx, int cy, string fillColor, SmartArt m)
        {
            // Each call builds one new shape and adds it to the data model, so the call order in
            // the initializer is the order shapes enter the collection.
            SmartArtShape sshape = new SmartArtShape(m);

            SetShapeProperties(sshape, false, false, 0, x, y, cx, cy, AutoShapeType.Rectangle, false, true, true, fillColor);

            // The returned Guid is the key the shape is stored under in the next step, so the
            // shape's key always comes from this call.
            Guid t = InitializeParagraphAndGenerateGuid(n, sshape);

            m.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to initialize default shape settings for the ContinuousPictureList layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForContinuousPictureList(SmartArt m)
        {
            if (!_created)
            {
                return;
            }

            // This layout needs at least three top-level nodes; any fewer and the index throws.
            // Columns step by 2734747 EMU: a width of 2655093 plus a gap of 79654 (1706 + 2655093
            // + 79654 = 2736453).
            SetDefaultPropertiesForContinuousPictureList(m._nodeCollection[0], AutoShapeType.RoundedRectangle, 1706, 0, 2655093, 5418667, m);
            // Each oval sits 425339 EMU to the right of its column's left edge (427045 - 1706) and
            // 325120 down.
            SetDefaultPropertiesForContinuousPictureList(null, AutoShapeType.Oval, 427045, 325120, 1804416, 1804416, m);

            SetDefaultPropertiesForContinuousPictureList(m._nodeCollection[1], AutoShapeType.RoundedRectangle, 2736453, 0, 2655093, 5418667, m);
            SetDefaultPropertiesForContinuousPictureList(null, AutoShapeType.Oval, 3161791, 325120, 1804416, 1804416, m);

            SetDefaultPropertiesForContinuousPictureList(m._nodeCollection[2], AutoShapeType.RoundedRectangle, 5471199, 0, 2655093, 5418667, m);
            SetDefaultPropertiesForContinuousPictureList(null, AutoShapeType.Oval, 5896538, 325120, 1804416, 1804416, m);

            // The arrow is added last and spans the columns, from 325119 to 7802879 (325119 +
            // 7477760).
            SetDefaultPropertiesForContinuousPictureList(null, AutoShapeType.LeftRightArrow, 325119, 4334933, 7477760, 812800, m);
        }

        /// <summary>
        /// Method to set default shape settings for ContinuousPictureList layout
        /// </summary>
        /// <param name="n">Smart Art node</param>
        /// <param name="s">Shape type of the shape</param>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="m">Smart art object</param>
        private static void SetDefaultPropertiesForContinuousPictureList(ISmartArtNode n, AutoShapeType s, int x, int y, int cx, int cy, SmartArt m)
        {
            SmartArtShape sshape = new SmartArtShape(m);
            bool h = false;
            // Only rounded rectangles get the "adj" guide, and only they pass true to
            // InitializeDefaultFontColor. Ovals and the arrow pass false.
            if (s == AutoShapeType.RoundedRectangle)
            {
                sshape.GetGuideList().Add("adj", "val 10000");
                h = true;
            }

            // Unlike most layouts here, the flag before the fill is false for every shape type.
            SetShapeProperties(sshape, false, false, 0, x, y, cx, cy, s, false, false, true, "accent1");

            Guid t = InitializeParagraphAndGenerateGuid(n, sshape);

            // The font setup runs after the paragraph is linked, so it acts on the text taken from
            // the node.
            InitializeDefaultFontColor(sshape.TextBody, HorizontalAlignment.Center, h, 6100);

            m.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to initialize default shape settings for the HorizontalPictureList layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForHorizontalPictureList(SmartArt m)
        {
            if (!_created)
            {
                return;
            }

            // The first shape is the full-width background, 8128000 by 2438400. It is the only
            // shape passed _isTopLevel true.
            SetDefaultPropertiesForHorizontalPictureList(null, AutoShapeType.RoundedRectangle, 0, 0, 8128000, 2438400, true, m);
            // Each column pairs an unlinked rounded rectangle at the top with a node-linked
            // round-same-side rectangle below it. Columns step by 2626361 and then 2626359 EMU.
            SetDefaultPropertiesForHorizontalPictureList(null, AutoShapeType.RoundedRectangle, 243839, 325120, 2387600, 1788160, false, m);
            // The text shape starts at y 2438400, which is exactly the bottom of the background (0
            // + 2438400).
            SetDefaultPropertiesForHorizontalPictureList(m._nodeCollection[0], AutoShapeType.RoundSameSideCornerRectangle, 243839, 2438400, 2387600, 2980266, false, m);

            SetDefaultPropertiesForHorizontalPictureList(null, AutoShapeType.RoundedRectangle, 2870200, 325120, 2387600, 1788160, false, m);
            SetDefaultPropertiesForHorizontalPictureList(m._nodeCollection[1], AutoShapeType.RoundSameSideCornerRectangle, 2870200, 2438400, 2387600, 2980266, false, m);

            SetDefaultPropertiesForHorizontalPictureList(null, AutoShapeType.RoundedRectangle, 5496559, 325120, 2387600, 1788160, false, m);
            SetDefaultPropertiesForHorizontalPictureList(m._nodeCollection[2], AutoShapeType.RoundSameSideCornerRectangle, 5496559, 2438400, 2387600, 2980266, false, m);
        }

        /// <summary>
        /// Method to initialize default shape settings for specific layout nodes belonging to the HorizontalPictureList layout class
        /// </summary>
        /// <param name="n">Smart art node</param>
        /// <param name="autoShapeType">Composite shape type of the shape</param>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="_isTopLevel">Whether the specified shape is the top-most shape</param>
        /// <param name="m">Smart art object</param>
        private static void SetDefaultPropertiesForHorizontalPictureList(ISmartArtNode n, AutoShapeType autoShapeType, int x, int y, int cx, int cy, bool _isTopLevel, SmartArt m)
        {
            SmartArtShape sshape = new SmartArtShape(m);
            string fillColor = "accent1";
            bool b = false;
            int y2 = 0;
            bool isRoundSameSideRectangle = false;

            // Adding guide list depends on the shape type.
            if (!_isTopLevel && autoShapeType == AutoShapeType.RoundedRectangle)
            {
                b = true;
            }
            else if (autoShapeType == AutoShapeType.RoundSameSideCornerRectangle)
            {
                b = true;
                isRoundSameSideRectangle = true;
                // Only the round-same-side shapes pass a nonzero value (10800000) in this argument
                // of SetShapeProperties.
                y2 = 10800000;

                sshape.GetGuideList().Add("adj1", "val 10500");
                sshape.GetGuideList().Add("adj2", "val 0");
            }

            // The background also gets "adj" through _isTopLevel. Round-same-side shapes never
            // reach this line's guide, because they are not RoundedRectangle and not top level.
            if (_isTopLevel || autoShapeType == AutoShapeType.RoundedRectangle)
            {
                sshape.GetGuideList().Add("adj", "val 10000");
            }

            SetShapeProperties(sshape, false, false, y2, x, y, cx, cy, autoShapeType, false, b, true, fillColor, _isTopLevel);

            Guid t = InitializeParagraphAndGenerateGuid(n, sshape);

            // Only the node-linked round-same-side shapes pass true here.
            InitializeDefaultFontColor(sshape.TextBody, HorizontalAlignment.Center, isRoundSameSideRectangle, 5200);

            m.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to initialize default shape settings for the GroupedList layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForGroupedList(SmartArt m)
        {
            if (!_created)
            {
                return;
            }

            // Each group needs two child nodes under each of three top-level nodes. A parent
            // rectangle spans the full height (5418667), and its children sit inside it, inset by
            // 257968 EMU (258960 - 992).
            SetDefaultPropertiesForGroupedList(m._nodeCollection[0], 992, 0, 2579687, 5418667, false, m);
            // The first child ends at 3260989 (1627187 + 1633802). The second child starts 251354
            // below that, at 3512343.
            SetDefaultPropertiesForGroupedList(m._nodeCollection[0].ChildNodes[0], 258960, 1627187, 2063749, 1633802, true, m);
            SetDefaultPropertiesForGroupedList(m._nodeCollection[0].ChildNodes[1], 258960, 3512343, 2063749, 1633802, true, m);

            SetDefaultPropertiesForGroupedList(m._nodeCollection[1], 2774156, 0, 2579687, 5418667, false, m);
            SetDefaultPropertiesForGroupedList(m._nodeCollection[1].ChildNodes[0], 3032125, 1627187, 2063749, 1633802, true, m);
            SetDefaultPropertiesForGroupedList(m._nodeCollection[1].ChildNodes[1], 3032125, 3512343, 2063749, 1633802, true, m);

            SetDefaultPropertiesForGroupedList(m._nodeCollection[2], 5547320, 0, 2579687, 5418667, false, m);
            SetDefaultPropertiesForGroupedList(m._nodeCollection[2].ChildNodes[0], 5805289, 1627187, 2063749, 1633802, true, m);
            SetDefaultPropertiesForGroupedList(m._nodeCollection[2].ChildNodes[1], 5805289, 3512343, 2063749, 1633802, true, m);
        }

        /// <summary>
        /// Method to set the shape properties for the smart art shapes of GroupedList layout
        /// </summary>
        /// <param name="n">Smart art node</param>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="_isTopLevel">Whether the specified shape is the top-most shape</param>
        /// <param name="m">SmartArt object</param>
        private static void SetDefaultPropertiesForGroupedList(ISmartArtNode n, int x, int y, int cx, int cy, bool _isTopLevel, SmartArt m)
        {
            SmartArtShape sshape = new SmartArtShape(m);
            bool isGroupedList = false;
            // n.Parent is read without a null check, so every call must pass a real node. Child
            // nodes have a node as parent and get true; top-level nodes get false.
            if (n.Parent is ISmartArtNode)
            {
                isGroupedList = true;
            }
            string fillColor = "accent1";
            sshape.GetGuideList().Add("adj", "val 10000");

            // In this layout, _isTopLevel is false for parents and true for children.
            SetShapeProperties(sshape, false, false, 0, x, y, cx, cy, AutoShapeType.RoundedRectangle, false, _isTopLevel, true, fillColor);

            Guid t = InitializeParagraphAndGenerateGuid(n, sshape);

            InitializeDefaultFontColor(sshape.TextBody, HorizontalAlignment.Center, isGroupedList, 5800);

            m.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to initialize default shape settings for DetailedProcess layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForDetailedProcess(SmartArt m)
        {
            if (!_created)
            {
                return;
            }

            // Default values for creating the Rectangular shape objects.
            SetDefaultPropertiesForDetailedProcess(m._nodeCollection[0], AutoShapeType.RoundedRectangle, 615, 1121039, 2647156, 3176587, m);
            // Each top-level node gets a rounded rectangle, and its first child gets a narrower
            // rectangle at the same y and height, offset 529431 to the right (530046 - 615).
            SetDefaultPropertiesForDetailedProcess(m._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 530046, 1121039, 1972131, 3176587, m);
            
            SetDefaultPropertiesForDetailedProcess(m._nodeCollection[1], AutoShapeType.RoundedRectangle, 2740421, 1121039, 2647156, 3176587, m);
            SetDefaultPropertiesForDetailedProcess(m._nodeCollection[1].ChildNodes[0], AutoShapeType.Rectangle, 3269853, 1121039, 1972131, 3176587, m);
            
            // The connector between columns is added after the second column, and again after the
            // third. No connector follows the first column in call order, but by x position each
            // one sits between two columns.
            SetDefaultPropertiesForDetailedProcess(null, AutoShapeType.FlowChartExtract, 2520299, 3645011, 466715, 397073, m);

            SetDefaultPropertiesForDetailedProcess(m._nodeCollection[2], AutoShapeType.RoundedRectangle, 5480228, 1121039, 2647156, 3176587, m);
            SetDefaultPropertiesForDetailedProcess(m._nodeCollection[2].ChildNodes[0], AutoShapeType.Rectangle, 6009659, 1121039, 1972131, 3176587, m);

            SetDefaultPropertiesForDetailedProcess(null, AutoShapeType.FlowChartExtract, 5260106, 3645011, 466715, 397073, m);
        }

        /// <summary>
        /// Method to set default shape settings for DetailedProcess layout
        /// </summary>
        /// <param name="n">Smart Art node</param>
        /// <param name="autoShapeType">Shape type of the shape</param>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="m">Smart art object</param>
        private static void SetDefaultPropertiesForDetailedProcess(ISmartArtNode n, AutoShapeType autoShapeType, int x, int y, int cx, int cy, SmartArt m)
        {
            SmartArtShape sshape = new SmartArtShape(m);

            bool _isTopLevel = true;
            bool icx = false;
            // Only plain rectangles (the child text shapes) are passed false for the top-level
            // argument.
            if (autoShapeType == AutoShapeType.Rectangle)
            {
                _isTopLevel = false;
            }
            string fillColor = "accent1";
            int y2 = 0;
            bool _isRoundedRectangle = true;
            // FlowChartExtract connectors get the light fill, a nonzero value (5400000) in the
            // first numeric argument, and the font flag set to false.
            if (autoShapeType == AutoShapeType.FlowChartExtract)
            {
                fillColor = "lt1";
                icx = true;
                y2 = 5400000;
                _isRoundedRectangle = false;
            }

            SetShapeProperties(sshape, false, false, y2, x, y, cx, cy, autoShapeType, false, icx, _isTopLevel, fillColor);

            // The guide is added after SetShapeProperties and is checked against the shape's own
            // AutoShapeType, so it depends on that call having set the type.
            if (sshape.AutoShapeType == AutoShapeType.RoundedRectangle)
            {
                sshape.GetGuideList().Add("adj", "val 5000");
            }
            Guid t = InitializeParagraphAndGenerateGuid(n, sshape);

            // Text in this layout is left aligned, unlike the centred layouts above.
            InitializeDefaultFontColor(sshape.TextBody, HorizontalAlignment.Left, _isRoundedRectangle, 6500);

            m.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to initialize default shape settings for the PieProcess layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForPieProcess(SmartArt m)
        {
            if (!_created)
            {
                return;
            }

            // Each decorative pair is a chord with a pie centred inside it. The pie is inset
            // (943239 - 754591) / 2 = 94324 on each side: 3353 + 94324 = 97677.
            SetDefaultPropertiesForPieProcess(null, AutoShapeType.Chord, 3353, 822854, 943239, 943239, "chord", m);
            // The three pies share adj2 but differ in adj1 (pie1, pie2, pie3), so each column
            // shows a different pie slice.
            SetDefaultPropertiesForPieProcess(null, AutoShapeType.Pie, 97677, 917178, 754591, 754591, "pie1", m);

            SetDefaultPropertiesForPieProcess(null, AutoShapeType.Chord, 2790626, 822854, 943239, 943239, "chord", m);
            SetDefaultPropertiesForPieProcess(null, AutoShapeType.Pie, 2884950, 917178, 754591, 754591, "pie2", m);

            SetDefaultPropertiesForPieProcess(null, AutoShapeType.Chord, 5577899, 822854, 943239, 943239, "chord", m);
            SetDefaultPropertiesForPieProcess(null, AutoShapeType.Pie, 5672223, 917178, 754591, 754591, "pie3", m);

            // A node's title rectangle may start at a negative x (-1081372), past the left edge of
            // the drawing area. Node-linked rectangles are added only after all six decorative
            // shapes.
            SetDefaultPropertiesForPieProcess(m._nodeCollection[0], AutoShapeType.Rectangle, -1081372, 2945143, 2735394, 565943, null, m);
            SetDefaultPropertiesForPieProcess(m._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 663621, 822854, 1886479, 3772958, null, m);

            SetDefaultPropertiesForPieProcess(m._nodeCollection[1], AutoShapeType.Rectangle, 1705900, 2945143, 2735394, 565943, null, m);
            SetDefaultPropertiesForPieProcess(m._nodeCollection[1].ChildNodes[0], AutoShapeType.Rectangle, 3450894, 822854, 1886479, 3772958, null, m);

            SetDefaultPropertiesForPieProcess(m._nodeCollection[2], AutoShapeType.Rectangle, 4493174, 2945143, 2735394, 565943, null, m);
            SetDefaultPropertiesForPieProcess(m._nodeCollection[2].ChildNodes[0], AutoShapeType.Rectangle, 6238167, 822854, 1886479, 3772958, null, m);
        }

        /// <summary>
        /// Method to set default shape settings for PieProcess layout
        /// </summary>
        /// <param name="n">Smart Art node</param>
        /// <param name="autoShapeType">Shape type of the shape</param>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="shapeGuide">Type of shape. Values are 'chord' or 'pie'</param>
        /// <param name="sa">Smart art object</param>
        private static void SetDefaultPropertiesForPieProcess(ISmartArtNode n, AutoShapeType autoShapeType, int x, int y, int cx, int cy, string shapeGuide, SmartArt sa)
        {
            SmartArtShape sshape = new SmartArtShape(sa);

            // Chords and pies count as top level. Every rectangle does not.
            bool isTopLevel = !(autoShapeType == AutoShapeType.Rectangle);

            SetShapeProperties(sshape, false, false, 0, x, y, cx, cy, autoShapeType, false, false, isTopLevel, "accent1");

            // A null or unknown shapeGuide adds no guides, which is what the rectangle calls rely
            // on.
            switch (shapeGuide)
            {
                case "chord":
                    sshape.GetGuideList().Add("adj1", "val 4800000");
                    sshape.GetGuideList().Add("adj2", "val 16800000");
                    break;
                case "pie1":
                    sshape.GetGuideList().Add("adj1", "val 12600000");
                    sshape.GetGuideList().Add("adj2", "val 16200000");
                    break;
                case "pie2":
                    sshape.GetGuideList().Add("adj1", "val 9000000");
                    sshape.GetGuideList().Add("adj2", "val 16200000");
                    break;
                case "pie3":
                    sshape.GetGuideList().Add("adj1", "val 5400000");
                    sshape.GetGuideList().Add("adj2", "val 16200000");
                    break;
            }

            Guid t = InitializeParagraphAndGenerateGuid(n, sshape);

            sa.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to initialize default shape settings for the IncreasingCircleProcess layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForIncreasingCircleProcess(SmartArt m)
        {
            if (!_created)
            {
                return;
            }

            // Default values for drawing OuterCircle using its respective ChildNodes.
            SetDefaultPropertiesForIncreasingCircleProcess(null, AutoShapeType.Oval, 2328, 0, 628904, 628904, null, m);
            // Each chord is centred in its oval: the inset is (628904 - 503123) / 2, about 62890,
            // on both axes (2328 + 62890 = 65218).
            SetDefaultPropertiesForIncreasingCircleProcess(null, AutoShapeType.Chord, 65218, 62890, 503123, 503123, "chord1", m);

            SetDefaultPropertiesForIncreasingCircleProcess(null, AutoShapeType.Oval, 2753783, 0, 628904, 628904, null, m);
            SetDefaultPropertiesForIncreasingCircleProcess(null, AutoShapeType.Chord, 2816673, 62890, 503123, 503123, "chord2", m);

            SetDefaultPropertiesForIncreasingCircleProcess(null, AutoShapeType.Oval, 5505238, 0, 628904, 628904, null, m);
            SetDefaultPropertiesForIncreasingCircleProcess(null, AutoShapeType.Chord, 5568128, 62890, 503123, 503123, "chord3", m);

            // In this layout the child's text rectangle is added before its parent's title
            // rectangle. The child starts at y 628904, directly under the title band, whose height
            // is 628904.
            SetDefaultPropertiesForIncreasingCircleProcess(m._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 762253, 628904, 1860507, 2646637, null, m);
            SetDefaultPropertiesForIncreasingCircleProcess(m._nodeCollection[0], AutoShapeType.Rectangle, 762253, 0, 1860507, 628904, null, m);

            SetDefaultPropertiesForIncreasingCircleProcess(m._nodeCollection[1].ChildNodes[0], AutoShapeType.Rectangle, 3513708, 628904, 1860507, 2646637, null, m);
            SetDefaultPropertiesForIncreasingCircleProcess(m._nodeCollection[1], AutoShapeType.Rectangle, 3513708, 0, 1860507, 628904, null, m);

            SetDefaultPropertiesForIncreasingCircleProcess(m._nodeCollection[2].ChildNodes[0], AutoShapeType.Rectangle, 6265164, 628904, 1860507, 2646637, null, m);
            SetDefaultPropertiesForIncreasingCircleProcess(m._nodeCollection[2], AutoShapeType.Rectangle, 6265164, 0, 1860507, 628904, null, m);
        }

        /// <summary>
        /// Method to set default shape settings for IncreasingCircleProcess layout
        /// </summary>
        /// <param name="n">Smart art node</param>
        /// <param name="autoShapeType">Shape type of the shape</param>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="shapeGuide">Type of shape. Values are 'chord' or 'pie'</param>
        /// <param name="sa">Smart art object</param>
        private static void SetDefaultPropertiesForIncreasingCircleProcess(ISmartArtNode n, AutoShapeType autoShapeType, int x, int y, int cx, int cy, string shapeGuide, SmartArt sa)
        {
            SmartArtShape sshape = new SmartArtShape(sa);

            bool isTopLevel = !(autoShapeType == AutoShapeType.Rectangle);

            // This overload takes the shapeGuide name in place of the guide list filled by the
            // PieProcess method, and omits one flag that the other calls pass.
            SetShapeProperties(sshape, false, false, 0, x, y, cx, cy, autoShapeType, false, isTopLevel, "accent1", shapeGuide);

            Guid t = InitializeParagraphAndGenerateGuid(n, sshape);

            sa.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to initialize default shape settings for the StackedList layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForStackedList(SmartArt m)
        {
            if (!_created)
            {
                return;
            }

            // Only two top-level nodes are used, each with two children. The children's rectangles
            // are added before the parent's oval.
            SetDefaultPropertiesForStackedList(m._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 1355724, 1354349, 2539007, 1693518, m);
            // The second child sits one rectangle height lower: 1354349 + 1693518 = 3047867.
            SetDefaultPropertiesForStackedList(m._nodeCollection[0].ChildNodes[1], AutoShapeType.Rectangle, 1355724, 3047867, 2539007, 1693518, m);
            SetDefaultPropertiesForStackedList(m._nodeCollection[0], AutoShapeType.Oval, 1587, 677280, 1692671, 1692671, m);

            SetDefaultPropertiesForStackedList(m._nodeCollection[1].ChildNodes[0], AutoShapeType.Rectangle, 5587404, 1354349, 2539007, 1693518, m);
            SetDefaultPropertiesForStackedList(m._nodeCollection[1].ChildNodes[1], AutoShapeType.Rectangle, 5587404, 3047867, 2539007, 1693518, m);
            SetDefaultPropertiesForStackedList(m._nodeCollection[1], AutoShapeType.Oval, 4233267, 677280, 1692671, 1692671, m);
        }

        /// <summary>
        /// Method to set default shape settings for StackedList layout
        /// </summary>
        /// <param name="n">Smart art node</param>
        /// <param name="autoShapeType">Shape type of the shape</param>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="m">Smart art object</param>
        private static void SetDefaultPropertiesForStackedList(ISmartArtNode n, AutoShapeType autoShapeType, int x, int y, int cx, int cy, SmartArt m)
        {
            SmartArtShape sshape = new SmartArtShape(m);

            bool isRoot = false;
            // A node whose parent is the SmartArt itself is treated as root. Root ovals pass true
            // to InitializeDefaultFontColor, child rectangles pass false. n must not be null.
            if (n.Parent is ISmartArt)
            {
                isRoot = true;
            }

            SetShapeProperties(sshape, false, false, 0, x, y, cx, cy, autoShapeType, false, true, true, "accent1");

            Guid t = InitializeParagraphAndGenerateGuid(n, sshape);

            InitializeDefaultFontColor(sshape.TextBody, HorizontalAlignment.Center, isRoot, 4100);

            m.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to initialize default shape settings for the BendingPictureAccentList layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForBendingPictureAccentList(SmartArt m)
        {
            if (!_created)
            {
                return;
            }

            // Each column is a light picture area, then the node's text rectangle directly below
            // it (1348022 + 1771191 = 3119214), then an accent oval that overlaps the text
            // rectangle.
            SetDefaultPropertiesForBendingPictureAccentList(null, AutoShapeType.RoundSameSideCornerRectangle, 5493, 1348022, 2372728, 1771191, "lt1", m);
            SetDefaultPropertiesForBendingPictureAccentList(m._nodeCollection[0], AutoShapeType.Rectangle, 5493, 3119214, 2372728, 761612, "accent1", m);
            SetDefaultPropertiesForBendingPictureAccentList(null, AutoShapeType.Oval, 1743549, 3240189, 830454, 830454, "accent1", m);

            SetDefaultPropertiesForBendingPictureAccentList(null, AutoShapeType.RoundSameSideCornerRectangle, 2779744, 1348022, 2372728, 1771191, "lt1", m);
            SetDefaultPropertiesForBendingPictureAccentList(m._nodeCollection[1], AutoShapeType.Rectangle, 2779744, 3119214, 2372728, 761612, "accent1", m);
            SetDefaultPropertiesForBendingPictureAccentList(null, AutoShapeType.Oval, 4517800, 3240189, 830454, 830454, "accent1", m);

            SetDefaultPropertiesForBendingPictureAccentList(null, AutoShapeType.RoundSameSideCornerRectangle, 5553995, 1348022, 2372728, 1771191, "lt1", m);
            SetDefaultPropertiesForBendingPictureAccentList(m._nodeCollection[2], AutoShapeType.Rectangle, 5553995, 3119214, 2372728, 761612, "accent1", m);
            SetDefaultPropertiesForBendingPictureAccentList(null, AutoShapeType.Oval, 7292051, 3240189, 830454, 830454, "accent1", m);
        }

        /// <summary>
        /// Method to set default shape settings for BendingPictureAccentList layout
        /// </summary>
        /// <param name="n">Smart art node</param>
        /// <param name="autoShapeType">Shape type of the shape</param>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="fillColor">Fill color of the shape</param>
        /// <param name="m">Smart art object</param>
        private static void SetDefaultPropertiesForBendingPictureAccentList(ISmartArtNode n, AutoShapeType autoShapeType, int x, int y, int cx, int cy, string fillColor, SmartArt m)
        {
            SmartArtShape sshape = new SmartArtShape(m);

            SetShapeProperties(sshape, false, false, 0, x, y, cx, cy, autoShapeType, false, true, true, fillColor);

            Guid t = InitializeParagraphAndGenerateGuid(n, sshape);

            // Every shape in this layout passes true and left alignment, whatever its type.
            InitializeDefaultFontColor(sshape.TextBody, HorizontalAlignment.Left, true, 4900);

            m.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to initialize default shape settings for the PictureAccentLis layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForPictureAccentList(SmartArt m)
        {
            if (!_created)
            {
                return;
            }

            // With true, the node argument supplies the shape's text from its first two children,
            // so each of these nodes needs at least two child nodes.
            SetDefaultPropertiesForPictureAccentList(m._nodeCollection[0], 441623, true, m);
            // A null node with false builds a small accent shape that has no text.
            SetDefaultPropertiesForPictureAccentList(null, 49345, false, m);

            SetDefaultPropertiesForPictureAccentList(m._nodeCollection[1], 3283159, true, m);
            SetDefaultPropertiesForPictureAccentList(null, 2890881, false, m);

            SetDefaultPropertiesForPictureAccentList(m._nodeCollection[2], 6124695, true, m);
            SetDefaultPropertiesForPictureAccentList(null, 5732418, false, m);

            // These calls use the overload with explicit geometry for the nodes' own text. They
            // reuse the same nodes as the calls above, so each node is linked to two shapes.
            SetDefaultPropertiesForPictureAccentList(m._nodeCollection[0], -1867795, 2772097, 4226560, 392277, m);
            SetDefaultPropertiesForPictureAccentList(m._nodeCollection[1], 973740, 2772097, 4226560, 392277, m);
            SetDefaultPropertiesForPictureAccentList(m._nodeCollection[2], 3815276, 2772097, 4226560, 392277, m);
        }

        /// <summary>
        /// Method to set default shape settings for PictureAccentList layout
        /// </summary>
        /// <param name="n">Smart art node</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="isEnabled">Whether the shape is enabled</param>
        /// <param name="m">Smart art object</param>
        private static void SetDefaultPropertiesForPictureAccentList(ISmartArtNode n, int y, bool isEnabled, SmartArt m)
        {
            SmartArtShape sshape = new SmartArtShape(m);

            // The shape is keyed by a fresh Guid unless the node branch below replaces it with a
            // node Id.
            Guid t = Guid.NewGuid();

            int cx;
            int cy;
            int x;

            // Initializing its respective ChildNode on the respective model node object.
                if (n != null)
                {
                    SmartArtNode stemp = n as SmartArtNode;
                    if (isEnabled)
                    {
                        // With true, the key becomes the first child's Id and the shape holds two
                        // paragraphs, one per child. Each paragraph's NodeId points back to its
                        // child.
                        SmartArtNode stemp2 = stemp.ChildNodes[0] as SmartArtNode;
                        t = stemp2.Id;

                        // An empty child gets a new paragraph added to its own text body, so the
                        // shape and the node share the same paragraph object.
                        if (stemp2.TextBody.Paragraphs.Count == 0)
                        {
                            ((Syncfusion.Presentation.RichText.Paragraphs)sshape.TextBody.Paragraphs).Add(stemp2.TextBody.Paragraphs.Add());
                        }
                        else
                        {
                            ((Syncfusion.Presentation.RichText.Paragraphs)sshape.TextBody.Paragraphs).Add(stemp2.TextBody.Paragraphs[0]);
                        }

                        (sshape.TextBody.Paragraphs[0] as Syncfusion.Presentation.RichText.Paragraph).NodeId = t;

                        // ChildNodes[1] is read without a count check, so a node with fewer than
                        // two children throws here.
                        stemp2 = stemp.ChildNodes[1] as SmartArtNode;

                        if (stemp2.TextBody.Paragraphs.Count > 0)
                        {
                            ((Syncfusion.Presentation.RichText.Paragraphs)sshape.TextBody.Paragraphs).Add(stemp2.TextBody.Paragraphs[0]);
                        }
                        else
                        {
                            ((Syncfusion.Presentation.RichText.Paragraphs)sshape.TextBody.Paragraphs).Add(stemp2.TextBody.Paragraphs.Add());
                        }

                        (sshape.TextBody.Paragraphs[1] as Syncfusion.Presentation.RichText.Paragraph).NodeId = stemp2.Id;
                    }
                    else
                    {
                        // With false and a node, the shape is keyed by that node's own Id and
                        // shows its first paragraph.
                        t = (n as SmartArtNode).Id;

                        if ((n as SmartArtNode).TextBody.Paragraphs.Count == 0)
                        {
                            ((Syncfusion.Presentation.RichText.Paragraphs)sshape.TextBody.Paragraphs).Add((n as SmartArtNode).TextBody.Paragraphs.Add());
                        }
                        else
                        {
                            ((Syncfusion.Presentation.RichText.Paragraphs)sshape.TextBody.Paragraphs).Add((n as SmartArtNode).TextBody.Paragraphs[0]);
                        }

                        (sshape.TextBody.Paragraphs[0] as Syncfusion.Presentation.RichText.Paragraph).NodeId = t;
                    }
                }

            // The geometry is set only after the text linking, so it does not depend on which
            // branch ran.
            x = 0;
            cy = 0;
            cx = 0;

            //Initialize the x, cx and cy on the basis of _isEnabled flag.
            bool _isAccent = false;

            // The two branches give fixed sizes: 1953958 / 854956 / 4226560 for a text shape, and
            // 784555 / 337150 / 784555 for an accent shape. Only the accent path sets _isAccent.
            if (isEnabled)
            {
                cy = 1953958;
                x = 4226560;
                cx = 854956;
            }
            else
            {
                cy = 784555;
                x = 784555;
                cx = 337150;
                _isAccent = true;
            }

            SetShapeProperties(sshape, false, false, 0, y, cx, cy, x, AutoShapeType.Rectangle, false, true, true, isEnabled);

            InitializeDefaultFontColor(sshape.TextBody, HorizontalAlignment.Left, _isAccent, 3500);

            m.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to set default settings for the instructional text shapes of PictureAccentList layout
        /// </summary>
        /// <param name="n">Smart art node</param>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="m">Smart art object</param>
        private static void SetDefaultPropertiesForPictureAccentList(ISmartArtNode n, int x, int y, int cx, int cy, SmartArt m)
        {
            SmartArtShape sshape = new SmartArtShape(m);

            // Every text shape from this overload passes 16200000 in the argument where other
            // calls mostly pass 0.
            SetShapeProperties(sshape, false, false, 16200000, x, y, cx, cy, AutoShapeType.Rectangle, false, false, false);

            Guid t = InitializeParagraphAndGenerateGuid(n, sshape);

            m.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to initialize default shape settings for the SquareAccentList layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForSquareAccentList(SmartArt m)
        {
            if (!_created)
            {
                return;
            }

            // Default values for first ChildNode
            SetDefaultPropertiesForSquareAccentList(37, 837943, 3964841, 466451, "accent1", m);
            SetDefaultPropertiesForSquareAccentList(37, 1013124, 291271, 291271, "lt1", m);

            SetDefaultPropertiesForSquareAccentList(37, 0, 3964841, 837943, null, m);
            // The light squares line up with the text rows: (678938 - 291264) / 2 = 193837, and
            // 1498232 + 193837 = 1692069.
            SetDefaultPropertiesForSquareAccentList(37, 1692069, 291264, 291264, "lt1", m);

            // Text rows step by 678938, their own height (1498232, 2177170, 2856108), so the rows
            // touch without gaps.
            SetDefaultPropertiesForSquareAccentList(277576, 1498232, 3687302, 678938, null, m);
            SetDefaultPropertiesForSquareAccentList(37, 2371007, 291264, 291264, "lt1", m);

            SetDefaultPropertiesForSquareAccentList(277576, 2177170, 3687302, 678938, null, m);
            SetDefaultPropertiesForSquareAccentList(37, 3049945, 291264, 291264, "lt1", m);

            SetDefaultPropertiesForSquareAccentList(277576, 2856108, 3687302, 678938, null, m);

            // Default values for second ChildNode
            SetDefaultPropertiesForSquareAccentList(4163121, 837943, 3964841, 466451, "accent1", m);
            // The second column repeats the first, shifted right by 4163084 EMU (4163121 - 37).
            SetDefaultPropertiesForSquareAccentList(4163121, 1013124, 291271, 291271, "lt1", m);

            SetDefaultPropertiesForSquareAccentList(4163121, 0, 3964841, 837943, null, m);
            SetDefaultPropertiesForSquareAccentList(4163121, 1692069, 291264, 291264, "lt1", m);

            SetDefaultPropertiesForSquareAccentList(4440659, 1498232, 3687302, 678938, null, m);
            SetDefaultPropertiesForSquareAccentList(4163121, 2371007, 291264, 291264, "lt1", m);

            SetDefaultPropertiesForSquareAccentList(4440659, 2177170, 3687302, 678938, null, m);
            SetDefaultPropertiesForSquareAccentList(4163121, 3049945, 291264, 291264, "lt1", m);

            SetDefaultPropertiesForSquareAccentList(4440659, 2856108, 3687302, 678938, null, m);

            // Initializing its respective ChildNode on the respective model node object.
            SetDefaultPropertiesForSquareAccentList(m._nodeCollection[0], 37, 0, 3964841, 837943, m);
            // The node-linked text shapes are added after all decorative ones and reuse the same
            // rectangles as the null-fill placeholders above.
            SetDefaultPropertiesForSquareAccentList(m._nodeCollection[0].ChildNodes[0], 277576, 1498232, 3687302, 678938, m); 
            SetDefaultPropertiesForSquareAccentList(m._nodeCollection[0].ChildNodes[1], 277576, 2177170, 3687302, 678938, m);
            SetDefaultPropertiesForSquareAccentList(m._nodeCollection[0].ChildNodes[2], 277576, 2856108, 3687302, 678938, m);

            SetDefaultPropertiesForSquareAccentList(m._nodeCollection[1], 4163121, 0, 3964841, 837943, m);
            SetDefaultPropertiesForSquareAccentList(m._nodeCollection[1].ChildNodes[0], 4440659, 1498232, 3687302, 678938, m);
            SetDefaultPropertiesForSquareAccentList(m._nodeCollection[1].ChildNodes[1], 4440659, 2177170, 3687302, 678938, m);
            SetDefaultPropertiesForSquareAccentList(m._nodeCollection[1].ChildNodes[2], 4440659, 2856108, 3687302, 678938, m);

        }

        /// <summary>
        /// Method to set default shape settings for SquareAccentList layout
        /// </summary>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="fillColor">Fill color of the shape</param>
        /// <param name="r">SmartArt object</param>
        private static void SetDefaultPropertiesForSquareAccentList(int x, int y, int cx, int cy, string fillColor, SmartArt r)
        {
            SmartArtShape sshape = new SmartArtShape(r);

           // A null fill selects the overload without fill arguments, which is used for the
           // text-area placeholders.
           if (fillColor == null)
            {
                SetShapeProperties(sshape, false, false, 0, x, y, cx, cy, AutoShapeType.Rectangle, false, false, false);
            }
           else
            {
                SetShapeProperties(sshape, false, false, 0, x, y, cx, cy, AutoShapeType.Rectangle, false, true, true, fillColor);
            }

            // Decorative shapes never link to a node. A new Guid keeps each one a separate entry
            // in the collection.
            r.DataModel.SmartArtShapeCollection.Add(Guid.NewGuid(), sshape);
        }

        /// <summary>
        /// Method to set default shape settings for the instructional text shapes of SquareAccentList layout
        /// </summary>
        /// <param name="n">Smart Art node</param>
        /// <param name="x">Horizontal position of the shape</param>
        /// <param name="y">Vertical position of the shape</param>
        /// <param name="cx">Width of the shape</param>
        /// <param name="cy">Height of the shape</param>
        /// <param name="m">SmartArt object</param>
        private static void SetDefaultPropertiesForSquareAccentList(ISmartArtNode n, int x, int y, int cx, int cy, SmartArt m)
        {
            SmartArtShape sshape = new SmartArtShape(m);

            SetShapeProperties(sshape, false, false, 0, x, y, cx, cy, AutoShapeType.Rectangle, false, false, false);

            Guid t = InitializeParagraphAndGenerateGuid(n, sshape);

            m.DataModel.SmartArtShapeCollection.Add(t, sshape);
        }

        /// <summary>
        /// Method to initialize default shape settings for the HorizontalBulletList layout
        /// </summary>
        /// <param name="m">SmartArt object</param>
        private static void InitializeDefaultPropertiesForHorizontalBulletList(SmartArt m)
        {
            if (!_created)
            {
                return;
            }

            // Each node gets two shapes at the same x: the call with true at y 1247793, then the
            // call with false 990600 lower, at 2238393.
            SetDefaultPropertiesForHorizontalBulletList(m._nodeCollection[0], 2540, 1247793, true, m);
            SetDefaultPropertiesForHorizontalBulletList(m._nodeCollection[0], 2540, 2238393, false, m);

            // Columns step by 2823210 EMU (2540 to 2825750, and 2825750 to 5648960).
            SetDefaultPropertiesForHorizontalBulletList(m._nodeCollection[1], 2825750, 1247793, true, m);
            SetDefaultPropertiesForHorizontalBulletList(m._nodeCollection[1], 2825750, 2238393, false, m);

            SetDefaultPropertiesForHorizontalBulletList(m._nodeCollection[2], 5648960, 1247793, true, m);
            SetDefaultPropertiesForHorizontalBulletList(m._nodeCollection[2], 5648960, 2238393, false, m);
        }
        #endregion
        
    }
}

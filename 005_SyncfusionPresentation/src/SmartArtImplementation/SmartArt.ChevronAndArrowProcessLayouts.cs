/*
 * Builds the default shapes for a family of process, chevron, timeline and arrow SmartArt layouts.
 * Each InitializeDefaultPropertiesFor method returns at once unless the static _created flag is
 * set. Otherwise it calls its matching SetDefaultPropertiesFor helper once per shape, passing a
 * shape type and fixed left, top, width and height values. Each helper creates a new SmartArtShape
 * bound to the SmartArt, applies geometry and text flags through SetShapeProperties, links node
 * text into the shape's paragraphs and sometimes applies default font settings. It then adds the
 * shape to DataModel.SmartArtShapeCollection under a Guid, which is a node Id whenever the shape
 * carries node text. Callers must therefore have filled the node collection with every node and
 * child that a layout indexes.
 */
using Syncfusion.Drawing;
using Syncfusion.Presentation.Drawing;
using System.Collections.Generic;
using System;
using R = Syncfusion.Presentation.Drawing;
using Syncfusion.Presentation.RichText;

namespace Syncfusion.Presentation.SmartArtImplementation
{
    internal partial class SmartArt : R.Shape, ISmartArt
    {
        #region Methods
        /// <summary>
        /// Initialize the default properties on Sub Step Process
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForSubStepProcess(SmartArt smartArt)
        {
            // Nothing is built unless the static _created flag is set; every layout initializer in
            // this file starts with this same guard.
            if(!_created)
            {
                return;
            }

            // This layout indexes three top-level nodes and two children of node 0, so the node
            // collection must already hold them before this runs.
            SetDefaultPropertiesForSubStepProcess(smartArt._nodeCollection[0], Syncfusion.Presentation.AutoShapeType.Oval , 4255, 1827278, 1764109, 1764109, smartArt);
            // The four lines carry no node; each is 206199 wide with zero height and sits beside a
            // child rectangle: 2244674 + 206199 = 2450873 is the rectangle's left edge, and
            // 2450873 + 1462143 = 3913016 is its right edge.
            SetDefaultPropertiesForSubStepProcess(null, Syncfusion.Presentation.AutoShapeType.Line, 2244674, 2270690, 206199, 0, smartArt);
            SetDefaultPropertiesForSubStepProcess(null, Syncfusion.Presentation.AutoShapeType.Line, 3913016, 2270690, 206199, 0, smartArt);
            // The second line row follows the child rectangles' vertical centres: 1832047 + 877285
            // / 2 ≈ 2270690 for the first row and 2709333 + 877285 / 2 ≈ 3147976 for this one.
            SetDefaultPropertiesForSubStepProcess(null, Syncfusion.Presentation.AutoShapeType.Line, 2244674, 3147976, 206199, 0, smartArt);
            SetDefaultPropertiesForSubStepProcess(null, Syncfusion.Presentation.AutoShapeType.Line, 3913016, 3147976, 206199, 0, smartArt);
            // The 1764109-wide ovals for nodes 1 and 2 touch exactly: 4595526 + 1764109 = 6359635.
            SetDefaultPropertiesForSubStepProcess(smartArt._nodeCollection[1], Syncfusion.Presentation.AutoShapeType.Oval, 4595526, 1827278, 1764109, 1764109, smartArt);
            SetDefaultPropertiesForSubStepProcess(smartArt._nodeCollection[2], Syncfusion.Presentation.AutoShapeType.Oval, 6359635, 1827278, 1764109, 1764109, smartArt);
            // Only node 0's two children get rectangles; the children of nodes 1 and 2 get no
            // shape in this layout.
            SetDefaultPropertiesForSubStepProcess(smartArt._nodeCollection[0].ChildNodes[0], Syncfusion.Presentation.AutoShapeType.Rectangle, 2450873, 1832047, 1462143, 877285, smartArt);
            SetDefaultPropertiesForSubStepProcess(smartArt._nodeCollection[0].ChildNodes[1], Syncfusion.Presentation.AutoShapeType.Rectangle, 2450873, 2709333, 1462143, 877285, smartArt);
        }
        /// <summary>
        /// Creates one sub-step shape. Rectangles clear both text flags, while ovals and lines keep
        /// them set, and only ovals pass true as the font helper's flag.
        /// </summary>
        private static void SetDefaultPropertiesForSubStepProcess(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);

            bool bold = true;
            bool italic = true;
            bool isOval = false;

            if (shapeType == Syncfusion.Presentation.AutoShapeType.Rectangle)
            {
                bold = false;
                italic = false;
            }
            else if (shapeType == Syncfusion.Presentation.AutoShapeType.Oval)
            {
                isOval = true;
            }

            // The local italic and bold flags always hold the same value here, so both simply
            // follow the shape type.
            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, italic, bold);

            // The returned Guid becomes the collection key; for the four lines the node argument
            // is null.
            Guid objectGuid = InitializeParagraphAndGenerateGuid(node, smartartshapedistributed);
            // Runs after the paragraphs are linked, so the text body it receives already holds the
            // node's text; every shape of this layout, lines included, gets the value 4300.
            InitializeDefaultFontColor(smartartshapedistributed.TextBody, HorizontalAlignment.Center, isOval, 4300);

            // Each call adds exactly one entry to the data model's shape collection.
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }

        /// <summary>
        /// Initialize the default properties on Chevron List
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForChevronList(SmartArt smartArt)
        {
            if(!_created)
            {
                return;
            }

            // Rows step down by 1534668 (501565, 2036233, 3570901). Each child row starts 114427
            // lower than its parent, which centres the 1117346-high children on the 1346199-high
            // parent: 501565 + 673100 ≈ 615992 + 558673.
            SetDefaultPropertiesForChevronList(smartArt._nodeCollection[0], Syncfusion.Presentation.AutoShapeType.Chevron, 2178, 501565 ,3365499 , 1346199, true, smartArt);
            SetDefaultPropertiesForChevronList(smartArt._nodeCollection[0].ChildNodes[0], Syncfusion.Presentation.AutoShapeType.Chevron, 2930163, 615992, 2793365, 1117346, false, smartArt);
            // The second child starts at 5332456, which is 2402293 right of the first, less than
            // the 2793365 width, so adjacent child chevrons overlap.
            SetDefaultPropertiesForChevronList(smartArt._nodeCollection[0].ChildNodes[1], Syncfusion.Presentation.AutoShapeType.Chevron, 5332456, 615992, 2793365, 1117346, false, smartArt);

            SetDefaultPropertiesForChevronList(smartArt._nodeCollection[1], Syncfusion.Presentation.AutoShapeType.Chevron, 2178, 2036233, 3365499, 1346199, true, smartArt);
            SetDefaultPropertiesForChevronList(smartArt._nodeCollection[1].ChildNodes[0], Syncfusion.Presentation.AutoShapeType.Chevron, 2930163, 2150660, 2793365, 1117346, false, smartArt);
            SetDefaultPropertiesForChevronList(smartArt._nodeCollection[1].ChildNodes[1], Syncfusion.Presentation.AutoShapeType.Chevron, 5332456, 2150660, 2793365, 1117346, false, smartArt);

            SetDefaultPropertiesForChevronList(smartArt._nodeCollection[2], Syncfusion.Presentation.AutoShapeType.Chevron, 2178, 3570901, 3365499, 1346199, true, smartArt);
            SetDefaultPropertiesForChevronList(smartArt._nodeCollection[2].ChildNodes[0], Syncfusion.Presentation.AutoShapeType.Chevron, 2930163, 3685328, 2793365, 1117346, false, smartArt);
            SetDefaultPropertiesForChevronList(smartArt._nodeCollection[2].ChildNodes[1], Syncfusion.Presentation.AutoShapeType.Chevron, 5332456, 3685328, 2793365, 1117346, false, smartArt);
        }
        /// <summary>
        /// isParent is forwarded to SetShapeProperties and also decides the font step: only parent
        /// chevrons get the centred default font with 6100, while child chevrons skip that call.
        /// </summary>
        private static void SetDefaultPropertiesForChevronList(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, bool isParent, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);

            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, true, true, isParent);
            Guid objectGuid = InitializeParagraphAndGenerateGuid(node, smartartshapedistributed);
            if(isParent)
            {
                InitializeDefaultFontColor(smartartshapedistributed.TextBody, HorizontalAlignment.Center, true, 6100);
            }
            
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }

        /// <summary>
        /// Initialize the default properties on Closed Chevron Process
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForClosedChevronProcess(SmartArt smartArt)
        {
            if(!_created)
            {
                return;
            }

            // The first step uses a Pentagon and the next two use Chevrons. Lefts advance by
            // 2498725 while each shape is 3123406 wide, so neighbours overlap by 624681.
            SetDefaultPropertiesForClosedChevronProcess(smartArt._nodeCollection[0], Syncfusion.Presentation.AutoShapeType.Pentagon, 3571, 2084652, 3123406, 1249362, smartArt);
            SetDefaultPropertiesForClosedChevronProcess(smartArt._nodeCollection[1], Syncfusion.Presentation.AutoShapeType.Chevron, 2502296, 2084652, 3123406, 1249362, smartArt);
            SetDefaultPropertiesForClosedChevronProcess(smartArt._nodeCollection[2], Syncfusion.Presentation.AutoShapeType.Chevron, 5001021, 2084652, 3123406, 1249362, smartArt);
        }
        /// <summary>
        /// Every shape of this layout carries node text, so the font helper always runs with true
        /// and 6400.
        /// </summary>
        private static void SetDefaultPropertiesForClosedChevronProcess(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);

            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, true, true);
            Guid objectGuid = InitializeParagraphAndGenerateGuid(node, smartartshapedistributed);
            InitializeDefaultFontColor(smartartshapedistributed.TextBody, HorizontalAlignment.Center, true, 6400);
            
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }
        /// <summary>
        /// Initialize the default properties on Basic Chevron Process
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForBasicChevronProcess(SmartArt smartArt)
        {
            if(!_created)
            {
                return;
            }

            // Lefts advance by 2611040 (2381, 2613421, 5224462) against a 2901156 width, so
            // neighbouring chevrons overlap by 290116.
            SetDefaultPropertiesForBasicChevronProcess(smartArt._nodeCollection[0], Syncfusion.Presentation.AutoShapeType.Chevron, 2381, 2129102, 2901156, 1160462, smartArt);
            SetDefaultPropertiesForBasicChevronProcess(smartArt._nodeCollection[1], Syncfusion.Presentation.AutoShapeType.Chevron, 2613421, 2129102, 2901156, 1160462, smartArt);
            SetDefaultPropertiesForBasicChevronProcess(smartArt._nodeCollection[2], Syncfusion.Presentation.AutoShapeType.Chevron, 5224462, 2129102, 2901156, 1160462, smartArt);
        }
        /// <summary>
        /// Same sequence as the closed chevron helper; it differs only in passing 5100 to the font
        /// helper.
        /// </summary>
        private static void SetDefaultPropertiesForBasicChevronProcess(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);

            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, true, true);
            Guid objectGuid = InitializeParagraphAndGenerateGuid(node, smartartshapedistributed);
            InitializeDefaultFontColor(smartartshapedistributed.TextBody, HorizontalAlignment.Center, true, 5100);
            
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }
        /// <summary>
        /// Initialize the default properties on Basic Timeline
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForBasicTimeLine(SmartArt smartArt)
        {
            if(!_created)
            {
                return;
            }

            // A single full-width NotchedRightArrow with no node is added first; its vertical
            // centre is 1625600 + 2167466 / 2 = 2709333.
            SetDefaultPropertiesForBasicTimeLine(null, Syncfusion.Presentation.AutoShapeType.NotchedRightArrow, 0, 1625600, 8128000, 2167466, smartArt);
            SetDefaultPropertiesForBasicTimeLine(smartArt._nodeCollection[0], Syncfusion.Presentation.AutoShapeType.Rectangle, 3571, 0, 2357437, 2167466, smartArt);
            // Node text boxes alternate above and below the arrow: nodes 0 and 2 sit at top 0, and
            // node 1 sits at 3251200.
            SetDefaultPropertiesForBasicTimeLine(smartArt._nodeCollection[1], Syncfusion.Presentation.AutoShapeType.Rectangle, 2478881, 3251200, 2357437, 2167466, smartArt);
            SetDefaultPropertiesForBasicTimeLine(smartArt._nodeCollection[2], Syncfusion.Presentation.AutoShapeType.Rectangle, 4954190, 0, 2357437, 2167466, smartArt);
            // The dots carry no node and sit on the arrow's centre line: 2438400 + 541866 / 2 =
            // 2709333. The first dot's centre x, 911357 + 270933 = 1182290, matches node 0's box
            // centre, 3571 + 2357437 / 2.
            SetDefaultPropertiesForBasicTimeLine(null, Syncfusion.Presentation.AutoShapeType.Oval, 911357, 2438400, 541866, 541866, smartArt);
            SetDefaultPropertiesForBasicTimeLine(null, Syncfusion.Presentation.AutoShapeType.Oval, 3386666, 2438400, 541866, 541866, smartArt);
            SetDefaultPropertiesForBasicTimeLine(null, Syncfusion.Presentation.AutoShapeType.Oval, 5861976, 2438400, 541866, 541866, smartArt);
        }
        /// <summary>
        /// Builds one timeline shape. Rectangles clear both text flags, while the arrow and dots
        /// keep them set, and unlike most helpers here no default font call is made.
        /// </summary>
        private static void SetDefaultPropertiesForBasicTimeLine(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);

            bool bold = true;
            bool italic = true;

            if (shapeType == Syncfusion.Presentation.AutoShapeType.Rectangle)
            {
                italic = false;
                bold = false;
            }
            if (shapeType == Syncfusion.Presentation.AutoShapeType.Donut)
            {
                smartartshapedistributed.GetGuideList().Add("adj", "val 20000");
            }

            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, italic, bold);
            Guid objectGuid = InitializeParagraphAndGenerateGuid(node, smartartshapedistributed);
            
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }
        /// <summary>
        /// Initialize the default properties on Circle Accent Timeline
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForCircleAccentTimeLine(SmartArt smartArt)
        {
            if(!_created)
            {
                return;
            }

            // Two donut-and-oval clusters are built. The ovals share the donuts' vertical centre:
            // 2210265 + 1627071 / 2 ≈ 2601524 + 844553 / 2 ≈ 3023801.
            SetDefaultPropertiesForCircleAccentTimeLine(null, Syncfusion.Presentation.AutoShapeType.Donut, 2841, 2210265, 1627071, 1627071, smartArt);
            SetDefaultPropertiesForCircleAccentTimeLine(null, Syncfusion.Presentation.AutoShapeType.Oval, 1752469, 2601524, 844553, 844553, smartArt);
            SetDefaultPropertiesForCircleAccentTimeLine(null, Syncfusion.Presentation.AutoShapeType.Oval, 2719450, 2601524, 844553, 844553, smartArt);
            SetDefaultPropertiesForCircleAccentTimeLine(null, Syncfusion.Presentation.AutoShapeType.Donut, 3686560, 2210265, 1627071, 1627071, smartArt);
            SetDefaultPropertiesForCircleAccentTimeLine(null, Syncfusion.Presentation.AutoShapeType.Oval, 5436189, 2601524, 844553, 844553, smartArt);
            SetDefaultPropertiesForCircleAccentTimeLine(null, Syncfusion.Presentation.AutoShapeType.Oval, 6403169, 2601524, 844553, 844553, smartArt);
            // Text shapes index the public Nodes collection rather than _nodeCollection; only
            // nodes 0 and 1 and their first two children are used, so both nodes need at least two
            // children.
            SetDefaultPropertiesForCircleAccentTimeLine(smartArt.Nodes[0], Syncfusion.Presentation.AutoShapeType.Rectangle, 576147, 883869, 2022631, 974751, smartArt);
            SetDefaultPropertiesForCircleAccentTimeLine(smartArt.Nodes[0].ChildNodes[0], Syncfusion.Presentation.AutoShapeType.Rectangle, 752212, 3777009, 1749671, 843625, smartArt);
            SetDefaultPropertiesForCircleAccentTimeLine(smartArt.Nodes[0].ChildNodes[1], Syncfusion.Presentation.AutoShapeType.Rectangle, 1719192, 3777009, 1749671, 843625, smartArt);
            SetDefaultPropertiesForCircleAccentTimeLine(smartArt.Nodes[1], Syncfusion.Presentation.AutoShapeType.Rectangle, 4259867, 883869, 2022631, 974751, smartArt);
            SetDefaultPropertiesForCircleAccentTimeLine(smartArt.Nodes[1].ChildNodes[0], Syncfusion.Presentation.AutoShapeType.Rectangle, 4435931, 3777009, 1749671, 843625, smartArt);
            SetDefaultPropertiesForCircleAccentTimeLine(smartArt.Nodes[1].ChildNodes[1], Syncfusion.Presentation.AutoShapeType.Rectangle, 5402911, 3777009, 1749671, 843625, smartArt);
        }
        /// <summary>
        /// Donuts get one adjust guide and rectangles clear both text flags; no font helper call is
        /// made for this layout.
        /// </summary>
        private static void SetDefaultPropertiesForCircleAccentTimeLine(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);

            bool bold = true;
            bool italic = true;

            if(shapeType == Syncfusion.Presentation.AutoShapeType.Rectangle)
            {
                bold = false;
                italic = false;
            }
            if(shapeType == Syncfusion.Presentation.AutoShapeType.Donut)
            {
                // The guide uses the name and "val" formula form of DrawingML adjust values and is
                // added before SetShapeProperties runs.
                smartartshapedistributed.GetGuideList().Add("adj", "val 20000");
            }

            // Both flags always hold the same value here, so their argument positions make no
            // difference to the result.
            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, bold, italic);
            Guid objectGuid = InitializeParagraphAndGenerateGuid(node, smartartshapedistributed);
            
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }
        /// <summary>
        /// Initialize the default properties on Process Arrows
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForProcessArrows(SmartArt smartArt)
        {
            if(!_created)
            {
                return;
            }

            // Each node gets two shapes: a RightArrow holding its two children's text and an Oval
            // holding its own text. Each arrow starts 523875 right of its oval (527843 - 3968),
            // and every node needs at least two children.
            SetDefaultPropertiesForProcessArrows(smartArt._nodeCollection[0], Syncfusion.Presentation.AutoShapeType.RightArrow, 527843, 1793468, 2095500, 1831730, smartArt);
            SetDefaultPropertiesForProcessArrows(smartArt._nodeCollection[0], Syncfusion.Presentation.AutoShapeType.Oval, 3968, 2185458, 1047750, 1047750, smartArt);
            SetDefaultPropertiesForProcessArrows(smartArt._nodeCollection[1], Syncfusion.Presentation.AutoShapeType.RightArrow, 3278187, 1793468, 2095500, 1831730, smartArt);
            SetDefaultPropertiesForProcessArrows(smartArt._nodeCollection[1], Syncfusion.Presentation.AutoShapeType.Oval, 2754312, 2185458, 1047750, 1047750, smartArt);
            SetDefaultPropertiesForProcessArrows(smartArt._nodeCollection[2], Syncfusion.Presentation.AutoShapeType.RightArrow, 6028531, 1793468, 2095500, 1831730, smartArt);
            SetDefaultPropertiesForProcessArrows(smartArt._nodeCollection[2], Syncfusion.Presentation.AutoShapeType.Oval, 5504656, 2185458, 1047750, 1047750, smartArt);
        }
        /// <summary>
        /// Builds paragraphs inline instead of calling InitializeParagraphAndGenerateGuid. An arrow
        /// is keyed by its first child's Id, with paragraphs 0 and 1 linked to children 0 and 1.
        /// Any other shape with a node is keyed by the node's Id, holds its text in paragraph 0 and
        /// passes true to the font call. A null node leaves a random Guid as key and links no text.
        /// </summary>
        private static void SetDefaultPropertiesForProcessArrows(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);

            // Default key, used only when no node is supplied; otherwise a node Id replaces it
            // below.
            Guid objectGuid = Guid.NewGuid();
            bool bold = false;

            if(node != null)
            {
                // The explicit cast requires the concrete SmartArtNode type; any other
                // ISmartArtNode implementation makes it throw InvalidCastException.
                SmartArtNode smartartnodedistributed = (SmartArtNode)node;

                if(shapeType == Syncfusion.Presentation.AutoShapeType.RightArrow)
                {
                    // The arrow is keyed by child 0's Id, not by the parent Id used for the oval,
                    // so the two shapes of one node get distinct keys.
                    SmartArtNode childNode = (SmartArtNode)smartartnodedistributed.ChildNodes[0];
                    objectGuid = childNode.Id;

                    // A child with no paragraphs gets one through its own collection's Add, and
                    // that paragraph is appended to the shape. Otherwise only the child's first
                    // paragraph is appended.
                    if(childNode.TextBody.Paragraphs.Count == 0)
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode.TextBody.Paragraphs[0]);
                    }
                    (smartartshapedistributed.TextBody.Paragraphs[0] as RichText.Paragraph).NodeId = objectGuid;

                    // The index 1 used below assumes the new shape's text body started empty, so
                    // child 0's paragraph sits at index 0 and this child's lands at index 1.
                    childNode = (SmartArtNode)smartartnodedistributed.ChildNodes[1];

                    if(childNode.TextBody.Paragraphs.Count == 0)
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode.TextBody.Paragraphs[0]);
                    }

                    (smartartshapedistributed.TextBody.Paragraphs[1] as RichText.Paragraph).NodeId = childNode.Id;
                }
                else
                {
                    // Oval branch: a single paragraph comes from the node itself and is tagged
                    // with the node Id, and bold is set for the font call.
                    objectGuid = smartartnodedistributed.Id;
                    if(smartartnodedistributed.TextBody.Paragraphs.Count == 0)
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(smartartnodedistributed.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(smartartnodedistributed.TextBody.Paragraphs[0]);
                    }
                    (smartartshapedistributed.TextBody.Paragraphs[0] as RichText.Paragraph).NodeId = objectGuid;

                    bold = true;
                }
            }

            // Arrow adjust guides are added before SetShapeProperties, the same order the other
            // guide-adding helpers use.
            if(shapeType == Syncfusion.Presentation.AutoShapeType.RightArrow)
            {
                smartartshapedistributed.GetGuideList().Add("adj1", "val 70000");
                smartartshapedistributed.GetGuideList().Add("adj2", "val 50000");
            }
            
            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, true, true);
            // Runs for every shape. bold is true only for shapes built from the node's own text,
            // so arrows get false with the same centred alignment and 2400.
            InitializeDefaultFontColor(smartartshapedistributed.TextBody, HorizontalAlignment.Center, bold, 2400);
            
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }
        /// <summary>
        /// Initialize the default properties on Continous Arrow Process
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForContinuousArrowProcess(SmartArt smartArt)
        {
            if(!_created)
            {
                return;
            }

            // The full-width background arrow has no node and is added first; the three node
            // rectangles follow in the order node 2, node 1, node 0.
            SetDefaultPropertiesForContinuousArrowProcess(null, Syncfusion.Presentation.AutoShapeType.RightArrow,  0, 369333, 8128000, 4680000, smartArt);
            SetDefaultPropertiesForContinuousArrowProcess(smartArt._nodeCollection[2], Syncfusion.Presentation.AutoShapeType.Rectangle, 5356621, 1539333, 1958578, 2340000, smartArt);
            SetDefaultPropertiesForContinuousArrowProcess(smartArt._nodeCollection[1], Syncfusion.Presentation.AutoShapeType.Rectangle, 3006328, 1539333, 1958578, 2340000, smartArt);
            // Rectangle lefts step by 2350294 (656034, 3006328, 5356621) with width 1958578,
            // leaving 391716 between boxes.
            SetDefaultPropertiesForContinuousArrowProcess(smartArt._nodeCollection[0], Syncfusion.Presentation.AutoShapeType.Rectangle, 656034, 1539333, 1958578, 2340000, smartArt);
        }
        /// <summary>
        /// Rectangles clear both text flags and the arrow keeps them; no font helper call is made
        /// for this layout.
        /// </summary>
        private static void SetDefaultPropertiesForContinuousArrowProcess(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);

            bool bold = true;
            bool italic = true;

            if(shapeType == Syncfusion.Presentation.AutoShapeType.Rectangle)
            {
                bold = false;
                italic = false;
            }
            
            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, italic, bold);
            Guid objectGuid = InitializeParagraphAndGenerateGuid(node, smartartshapedistributed);
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }
        /// <summary>
        /// Initialize the default properties on Increasing Arrow Process
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForIncreasingArrowProcess(SmartArt smartArt)
        {
            if(!_created)
            {
                return;
            }

            // Each node's arrow starts further right and lower, and its width shrinks so its right
            // edge stays near 8128000: 0 + 8128000, 2503423 + 5624576 = 8127999, 5006848 + 3121152
            // = 8128000. Tops step down by 394582.
            SetDefaultPropertiesForIncreasingArrowProcess(smartArt._nodeCollection[0], Syncfusion.Presentation.AutoShapeType.RightArrow, 0, 734852, 8128000, 1183746, smartArt);
            // Each node's first child gets a rectangle starting 912839 below its arrow's top
            // (734852 to 1647691); only child 0 of each node is indexed.
            SetDefaultPropertiesForIncreasingArrowProcess(smartArt._nodeCollection[0].ChildNodes[0], Syncfusion.Presentation.AutoShapeType.Rectangle, 0, 1647691, 2503424, 2280331, smartArt);
            SetDefaultPropertiesForIncreasingArrowProcess(smartArt._nodeCollection[1], Syncfusion.Presentation.AutoShapeType.RightArrow, 2503423, 1129434, 5624576, 1183746, smartArt);
            SetDefaultPropertiesForIncreasingArrowProcess(smartArt._nodeCollection[1].ChildNodes[0], Syncfusion.Presentation.AutoShapeType.Rectangle, 2503423, 2042273, 2503424, 2280331, smartArt);
            SetDefaultPropertiesForIncreasingArrowProcess(smartArt._nodeCollection[2], Syncfusion.Presentation.AutoShapeType.RightArrow, 5006848, 1524016, 3121152, 1183746, smartArt);
            SetDefaultPropertiesForIncreasingArrowProcess(smartArt._nodeCollection[2].ChildNodes[0], Syncfusion.Presentation.AutoShapeType.Rectangle, 5006848, 2436855, 2503424, 2246958, smartArt);
        }
        /// <summary>
        /// Arrows get two adjust guides and pass true to the font call, while child rectangles pass
        /// false. All shapes use left alignment and 2200.
        /// </summary>
        private static void SetDefaultPropertiesForIncreasingArrowProcess(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);

            bool bold = false;
            if (shapeType == Syncfusion.Presentation.AutoShapeType.RightArrow)
            {
                smartartshapedistributed.GetGuideList().Add("adj1", "val 50000");
                smartartshapedistributed.GetGuideList().Add("adj2", "val 50000");
                bold = true;
            }

            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, true, true);
            Guid objectGuid = InitializeParagraphAndGenerateGuid(node, smartartshapedistributed);
            InitializeDefaultFontColor(smartartshapedistributed.TextBody, HorizontalAlignment.Left, bold, 2200);
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }
        /// <summary>
        /// Initialize the default properties on Continuous Block Process
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForContinuousBlockProcess (SmartArt smartArt)
        {
            if(!_created)
            {
                return;
            }

            // This layout reuses SetDefaultPropertiesForContinuousProcess; the first call adds the
            // large background arrow, which has no node.
            SetDefaultPropertiesForContinuousProcess(null, Syncfusion.Presentation.AutoShapeType.RightArrow , 609599, 0, 6908800, 5418667, smartArt);
            // Rounded rectangles step by about 2844800 with width 2438400, leaving about 406400
            // between them.
            SetDefaultPropertiesForContinuousProcess(smartArt._nodeCollection[0], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 0, 1625600, 2438400, 2167466, smartArt);
            SetDefaultPropertiesForContinuousProcess(smartArt._nodeCollection[1], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 2844799, 1625600, 2438400, 2167466, smartArt);
            SetDefaultPropertiesForContinuousProcess(smartArt._nodeCollection[2], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 5689600, 1625600, 2438400, 2167466, smartArt);
        }
        /// <summary>
        /// The font helper is applied only to shapes that have a node, so the background arrow
        /// skips it.
        /// </summary>
        private static void SetDefaultPropertiesForContinuousProcess(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);

            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, true, true);
            Guid objectGuid = InitializeParagraphAndGenerateGuid(node, smartartshapedistributed);
            if(node != null)
            {
                InitializeDefaultFontColor(smartartshapedistributed.TextBody, HorizontalAlignment.Center, true, 6100);
            }
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }
        /// <summary>
        /// Initialize the default properties on Alternating Flow
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForAlternatingFlow(SmartArt smartArt)
        {
            if(!_created)
            {
                return;
            }

            // Each node yields a large "lt1" box holding its two children's text and a smaller
            // "accent1" box holding its own text. The small box sits lower for nodes 0 and 2 (top
            // 3243474) and higher for node 1 (top 1373981).
            SetDefaultPropertiesForAlternatingFlow(smartArt.Nodes[0], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 141, 1774586, 2266626, 1869493, "lt1" , smartArt);
            // The two CircularArrows have no node, so each keeps a new random key and gets no
            // linked paragraphs.
            SetDefaultPropertiesForAlternatingFlow(null, Syncfusion.Presentation.AutoShapeType.CircularArrow, 1300946, 2316885, 2356306, 2356306, "accent1", smartArt);
            SetDefaultPropertiesForAlternatingFlow(smartArt.Nodes[0], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 503836, 3243474, 2014779, 801211, "accent1", smartArt);
            SetDefaultPropertiesForAlternatingFlow(smartArt.Nodes[1], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 2804762, 1774586, 2266626, 1869493, "lt1", smartArt);
            SetDefaultPropertiesForAlternatingFlow(null, Syncfusion.Presentation.AutoShapeType.CircularArrow, 4086679, 672173, 2645930, 2645930, "accent1", smartArt);
            SetDefaultPropertiesForAlternatingFlow(smartArt.Nodes[1], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 3308457, 1373981, 2014779, 801211, "accent1", smartArt);
            SetDefaultPropertiesForAlternatingFlow(smartArt.Nodes[2], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 5609383, 1774586, 2266626, 1869493, "lt1", smartArt);
            SetDefaultPropertiesForAlternatingFlow(smartArt.Nodes[2], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 6113078, 3243474, 2014779, 801211, "accent1", smartArt);
        }
        /// <summary>
        /// The scheme colour string both selects the text branch and is forwarded to
        /// SetShapeProperties. "lt1" with a node takes children 0 and 1 and keys the shape by child
        /// 0's Id. Any other colour with a node takes the node's own text, keys the shape by the
        /// node Id and sets bold.
        /// </summary>
        private static void SetDefaultPropertiesForAlternatingFlow(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, string schemeColor, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);
            
            Guid objectGuid = Guid.NewGuid();
            bool bold = false;
            if(node != null)
            {
                SmartArtNode smartartnodedistributed = (SmartArtNode)node;
                
                // String equality in C# is ordinal and case-sensitive, so only the exact text
                // "lt1" selects the two-child branch.
                if(schemeColor == "lt1")
                {
                    SmartArtNode childNode = (SmartArtNode)smartartnodedistributed.ChildNodes[0];
                    objectGuid = childNode.Id;

                    if(childNode.TextBody.Paragraphs.Count == 0)
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode.TextBody.Paragraphs[0]);
                    }
                    (smartartshapedistributed.TextBody.Paragraphs[0] as RichText.Paragraph).NodeId = objectGuid;
                    
                    // Child 1's paragraph lands at index 1 because the new shape's text body holds
                    // only child 0's paragraph at this point.
                    childNode = (SmartArtNode)smartartnodedistributed.ChildNodes[1];
                    if(childNode.TextBody.Paragraphs.Count == 0)
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode.TextBody.Paragraphs[0]);
                    }

                    (smartartshapedistributed.TextBody.Paragraphs[1] as RichText.Paragraph).NodeId = childNode.Id;
                }
                else
                {
                    objectGuid = smartartnodedistributed.Id;
                    if(smartartnodedistributed.TextBody.Paragraphs.Count == 0)
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(smartartnodedistributed.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(smartartnodedistributed.TextBody.Paragraphs[0]);
                    }
                    (smartartshapedistributed.TextBody.Paragraphs[0] as RichText.Paragraph).NodeId = objectGuid;
                    
                    bold = true;
                }
            }

            // Rounded rectangles get one adjust guide; every other shape type, which here means
            // the CircularArrow, gets five.
            if(shapeType == Syncfusion.Presentation.AutoShapeType.RoundedRectangle)
            {
                smartartshapedistributed.GetGuideList().Add("adj", "val 10000");
            }
            else
            {
                smartartshapedistributed.GetGuideList().Add("adj1", "val 2271");
                smartartshapedistributed.GetGuideList().Add("adj2", "val 273786");
                smartartshapedistributed.GetGuideList().Add("adj3", "val 19550703");
                smartartshapedistributed.GetGuideList().Add("adj4", "val 12575511");
                smartartshapedistributed.GetGuideList().Add("adj5", "val 2650");
            }

            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, true, true, schemeColor);
            // Called for every shape, with bold true only for the node-title boxes and the value
            // 4500.
            InitializeDefaultFontColor(smartartshapedistributed.TextBody, HorizontalAlignment.Center, bold, 4500);
            
            // Keys stay distinct per node because the small box uses the node Id and the large box
            // uses child 0's Id.
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }        
        /// <summary>
        /// Initialize the default properties on Picture Accent Process
        /// </summary>
        /// <param name="smartArt">smart art</param>
        private static void InitializeDefaultPropertiesForPictureAccentProcess(SmartArt smartArt)
        {
            if(!_created)
            {
                return;
            }

            // Each node has a picture placeholder square with no node and a text square 310039
            // right of it and 1142714 lower (4042 → 314081, 1185714 → 2328428). A small arrow sits
            // between groups, and the groups repeat every 2952676.
            SetDefaultPropertiesForPictureAccentProcess(null, Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 4042, 1185714, 1904523, 1904523, true, smartArt);
            SetDefaultPropertiesForPictureAccentProcess(smartArt._nodeCollection[0], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 314081, 2328428, 1904523, 1904523, false, smartArt);
            // Arrows pass false as the placeholder flag, so they still get the font helper call
            // even though they carry no node text.
            SetDefaultPropertiesForPictureAccentProcess(null, Syncfusion.Presentation.AutoShapeType.RightArrow, 2275419, 1909161, 366853, 457630, false, smartArt);
            SetDefaultPropertiesForPictureAccentProcess(null, Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 2956718, 1185714, 1904523, 1904523, true, smartArt);
            SetDefaultPropertiesForPictureAccentProcess(smartArt._nodeCollection[1], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 3266757, 2328428, 1904523, 1904523, false, smartArt);
            SetDefaultPropertiesForPictureAccentProcess(null, Syncfusion.Presentation.AutoShapeType.RightArrow, 5228095, 1909161, 366853, 457630, false, smartArt);
            SetDefaultPropertiesForPictureAccentProcess(null, Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 5909394, 1185714, 1904523, 1904523, true, smartArt);
            SetDefaultPropertiesForPictureAccentProcess(smartArt._nodeCollection[2], Syncfusion.Presentation.AutoShapeType.RoundedRectangle, 6219433, 2328428, 1904523, 1904523, false, smartArt);
        }
        /// <summary>
        /// Builds one picture-accent shape. A non-placeholder shape with a node is keyed by the
        /// node Id and carries three paragraphs: the node's own at index 0, child 0's at index 1
        /// and child 1's at index 2. Shapes with a null node keep a new random Guid and get no
        /// linked text.
        /// </summary>
        private static void SetDefaultPropertiesForPictureAccentProcess(ISmartArtNode node, Syncfusion.Presentation.AutoShapeType shapeType, int left, int top, int width, int height, bool isPicturePlaceholder, SmartArt smartArt)
        {
            SmartArtShape smartartshapedistributed = new SmartArtShape(smartArt);

            Guid objectGuid = Guid.NewGuid(); 
            if(node != null)
            {
                SmartArtNode smartartnodedistributed = (SmartArtNode)node;
                // Text-square branch; the node must have at least two children.
                if(isPicturePlaceholder != true)
                {
                    objectGuid = smartartnodedistributed.Id;
                    if(smartartnodedistributed.TextBody.Paragraphs.Count == 0)
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(smartartnodedistributed.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(smartartnodedistributed.TextBody.Paragraphs[0]);
                    }
                    (smartartshapedistributed.TextBody.Paragraphs[0] as RichText.Paragraph).NodeId = objectGuid;
                    
                    // Child 0's paragraph follows the node's own, so its NodeId is set at index 1.
                    SmartArtNode childNode1 = (SmartArtNode)smartartnodedistributed.ChildNodes[0];
                    if(childNode1.TextBody.Paragraphs.Count == 0)
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode1.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode1.TextBody.Paragraphs[0]);
                    }
                    (smartartshapedistributed.TextBody.Paragraphs[1] as RichText.Paragraph).NodeId = childNode1.Id;

                    // The second child gets a new paragraph only when it has none. Its paragraph
                    // is linked at index 2.
                    SmartArtNode childNode2 = (SmartArtNode)smartartnodedistributed.ChildNodes[1];
                    if(childNode2.TextBody.Paragraphs.Count == 0)
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode2.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(childNode2.TextBody.Paragraphs[0]);
                    }
                    (smartartshapedistributed.TextBody.Paragraphs[2] as RichText.Paragraph).NodeId = childNode2.Id;
                }
                else
                {
                    objectGuid = smartartnodedistributed.Id;
                    if(smartartnodedistributed.TextBody.Paragraphs.Count == 0)
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(smartartnodedistributed.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((RichText.Paragraphs)smartartshapedistributed.TextBody.Paragraphs).Add(smartartnodedistributed.TextBody.Paragraphs[0]);
                    }
                    (smartartshapedistributed.TextBody.Paragraphs[0] as RichText.Paragraph).NodeId = objectGuid;
                }
            }

            // Squares get one adjust guide, and any other type, here the arrows, gets two.
            if(shapeType == Syncfusion.Presentation.AutoShapeType.RoundedRectangle)
            {
                smartartshapedistributed.GetGuideList().Add("adj", "val 10000");
            }
            else
            {
                smartartshapedistributed.GetGuideList().Add("adj1", "val 60000");
                smartartshapedistributed.GetGuideList().Add("adj2", "val 50000");
            }

            // isPicturePlaceholder is forwarded to SetShapeProperties as its final argument.
            SetShapeProperties(smartartshapedistributed, false, false, 0, left, top, width, height, shapeType, false, true, true, isPicturePlaceholder);
            // Placeholders skip the font call; text squares and arrows get left alignment, true
            // and 3500.
            if (!isPicturePlaceholder)
            {
                InitializeDefaultFontColor(smartartshapedistributed.TextBody, HorizontalAlignment.Left, true, 3500);
            }

            // Placeholders and arrows are stored under random keys, and text squares under their
            // node's Id.
            smartArt.DataModel.SmartArtShapeCollection.Add(objectGuid, smartartshapedistributed);
        }
        #endregion
    }    
}

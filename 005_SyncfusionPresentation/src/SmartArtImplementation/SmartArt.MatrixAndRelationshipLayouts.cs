using System;
using Syncfusion.OfficeChart;
using Syncfusion.Presentation.Drawing;
using Syncfusion.Presentation.RichText;

namespace Syncfusion.Presentation.SmartArtImplementation
{
    /// <summary>
    /// SmartArt class to implement AutoShape
    /// </summary>
    internal partial class SmartArt : Drawing.Shape, ISmartArt
    {
        #region Methods

        /// <summary>
        /// Initializes Default properties for CircularPictureCallOut
        /// </summary>
        private static void InitializeDefaultPropertiesForCircularPictureCallOut(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Defaults are built only while the diagram is being newly created. Otherwise the
                // early return leaves the shapes already in the data model as they are.
                return;
            }


            //line 1
            SetDefaultPropertiesForCircularPictureCallOut(null, AutoShapeType.Line, 2664764, 4131733, 4080256, 0, smartArt);

            //line 2
            SetDefaultPropertiesForCircularPictureCallOut(null, AutoShapeType.Line, 2664764, 2709333, 3495039, 0, smartArt);

            //line 3
            SetDefaultPropertiesForCircularPictureCallOut(null, AutoShapeType.Line, 2664764, 1286933, 4080256, 0, smartArt);

            //large circle
            SetDefaultPropertiesForCircularPictureCallOut(null, AutoShapeType.Oval, 632764, 677333, 4064000, 4064000, smartArt);

            //circle 1
            SetDefaultPropertiesForCircularPictureCallOut(null, AutoShapeType.Oval, 6135420, 677333, 1219200, 1219200, smartArt);

            //circle 2
            SetDefaultPropertiesForCircularPictureCallOut(null, AutoShapeType.Oval, 5550204, 2099733, 1219200, 1219200, smartArt);

            //circle 3 
            SetDefaultPropertiesForCircularPictureCallOut(null, AutoShapeType.Oval, 6135420, 3522133, 1219200, 1219200, smartArt);

            //rectangle 1
            SetDefaultPropertiesForCircularPictureCallOut(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 968806, 2835317, 2600960, 1341120, smartArt);

            //rectangle 2            
            SetDefaultPropertiesForCircularPictureCallOut(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 6959142, 677333, 931570, 1219200, smartArt);

            //rectangle 3            
            SetDefaultPropertiesForCircularPictureCallOut(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 6373926, 2099733, 983234, 1219200, smartArt);

            //rectangle 4
            SetDefaultPropertiesForCircularPictureCallOut(smartArt._nodeCollection[3], AutoShapeType.Rectangle, 6959142, 3522133, 931570, 1219200, smartArt);
        }

        /// <summary>
        /// To set default properties for CircularPictureCallOut
        /// </summary>
        private static void SetDefaultPropertiesForCircularPictureCallOut(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            // Each call builds exactly one shape and registers it under its own key at the end.
            // Calling it twice for the same node adds a second entry for that node.
            SmartArtShape shape = new SmartArtShape(smartArt);

            // Oval and Line shapes keep their style and fill so that they are drawn.
            bool hasStyle = true;
            bool hasFill = true;

            //To differentiate Pictures and shapes by using autoshape type
            if (shapeType == AutoShapeType.Rectangle)
            {
                // Rectangles with a node serve as text boxes beside the circles. With no style and
                // no fill, only their text shows.
                hasStyle = false;
                hasFill = false;
            }
            //To set all the properties
            SetShapeProperties(shape, false, false, 0, left, top, width, height, shapeType, false, hasFill, hasStyle);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            //Fill font color to the paragraph
            if (smartArt._nodeCollection.IndexOf(node) == 0)
            {
                // The first node's text gets the first font setting (6500). Every other shape gets
                // the second one (500).
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Left, true, 6500);
            }
            else
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Left, false, 500);
            }

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// The shape's own resources are released first, then its data model, then its node
        /// collection.
        /// </summary>
        internal override void Close()
        {
            // Shape-level cleanup runs before the diagram-specific collections are released.
            base.Close();
            _dataModel.Close();
            _nodeCollection.Close();
        }

        /// <summary>
        /// Initializes Default properties for AccentedPicture List
        /// </summary>
        private static void InitializeDefaultPropertiesForAccentedPicture(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            // The large rounded rectangle is the background and has no node. It is added first,
            // ahead of the text shape that sits on it.
            SetDefaultPropertiesForAccentedPicture(null, AutoShapeType.RoundedRectangle, 1620631, 369688, 3861645, 4925568, smartArt);
            // Nodes[0] is the text area over the lower part of the large frame. It is left
            // unfilled so that the frame behind it shows through.
            SetDefaultPropertiesForAccentedPicture(smartArt.Nodes[0], AutoShapeType.Rectangle, 1369939, 2142893, 2973467, 2955340, smartArt);

            // The three small circles share a left of 4817325 and a size of 1329903. Their tops
            // step by 1569286 (123410, 1692696, 3261982), giving a fixed gap of 1569286 - 1329903
            // = 239383 between circles.
            SetDefaultPropertiesForAccentedPicture(null, AutoShapeType.Oval, 4817325, 123410, 1329903, 1329903, smartArt);
            // Each caption rectangle starts at 5742070, which is 4817325 + 924745, so it overlaps
            // the right part of its circle. It uses the same top and height as that circle.
            SetDefaultPropertiesForAccentedPicture(smartArt.Nodes[1], AutoShapeType.Rectangle, 5742070, 123410, 1170455, 1329903, smartArt);

            SetDefaultPropertiesForAccentedPicture(null, AutoShapeType.Oval, 4817325, 1692696, 1329903, 1329903, smartArt);
            SetDefaultPropertiesForAccentedPicture(smartArt.Nodes[2], AutoShapeType.Rectangle, 5742070, 1692696, 1170455, 1329903, smartArt);

            SetDefaultPropertiesForAccentedPicture(null, AutoShapeType.Oval, 4817325, 3261982, 1329903, 1329903, smartArt);
            SetDefaultPropertiesForAccentedPicture(smartArt.Nodes[3], AutoShapeType.Rectangle, 5742070, 3261982, 1170455, 1329903, smartArt);
        }

        /// <summary>
        /// To set default properties for AccentedPicture
        /// </summary>
        private static void SetDefaultPropertiesForAccentedPicture(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {

            // This follows the same pattern as the CircularPictureCallOut builder: rectangles
            // become text-only, and every other type keeps its fill and style.
            SmartArtShape shape = new SmartArtShape(smartArt);

            bool hasStyle = true;
            bool hasFill = true;

            //To differentiate Pictures and shapes by using autoshape type
            if (shapeType == AutoShapeType.Rectangle)
            {
                hasStyle = false;
                hasFill = false;
            }

            //To set all the properties
            SetShapeProperties(shape, false, false, 0, left, top, width, height, shapeType, false, hasFill, hasStyle);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            //Fill font color to the paragraph
            if (smartArt._nodeCollection.IndexOf(node) == 0)
            {
                // Only the first node gets the 6500 setting. The other shapes all use 1000, and
                // both settings pass true.
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Left, true, 6500);
            }
            else
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Left, true, 1000);
            }

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for GridMatrix
        /// </summary>
        private static void InitializeDefaultPropertiesForGridMatrix(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            // The quad arrow is added first as the backdrop. It is a square of 5418667 at left
            // 1354666, so it spans 1354666 to 6773333.
            SetDefaultPropertiesForGridMatrix(null, AutoShapeType.QuadArrow, 1354666, 0, 5418667, 5418667, smartArt);

            // The four node squares have a side of 2167466. The column lefts 1706879 and 4253653
            // differ by 2546774, which leaves a gap of 379308. Rows 352213 and 2898986 use the
            // same step.
            SetDefaultPropertiesForGridMatrix(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 1706879, 352213, 2167466, 2167466, smartArt);

            SetDefaultPropertiesForGridMatrix(smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 4253653, 352213, 2167466, 2167466, smartArt);

            SetDefaultPropertiesForGridMatrix(smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 1706879, 2898986, 2167466, 2167466, smartArt);

            SetDefaultPropertiesForGridMatrix(smartArt._nodeCollection[3], AutoShapeType.RoundedRectangle, 4253653, 2898986, 2167466, 2167466, smartArt);
        }

        /// <summary>
        /// To set default properties for GridMatrix
        /// </summary>
        private static void SetDefaultPropertiesForGridMatrix(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {

            // Only the backdrop arrow receives adjustment guides. The node rectangles keep the
            // defaults of their shape type.
            SmartArtShape shape = new SmartArtShape(smartArt);

            if (shapeType == AutoShapeType.QuadArrow)
            {
                // These three guides shape the quad arrow's adjustment handles. They must be added
                // before SetShapeProperties runs.
                shape.GetGuideList().Add("adj1", "val 2000");
                shape.GetGuideList().Add("adj2", "val 4000");
                shape.GetGuideList().Add("adj3", "val 5000");
            }

            //To set all the properties
            SetShapeProperties(shape, false, false, 0, left, top, width, height, shapeType, false, true, true);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            // The arrow carries no node text, so only the rounded rectangles receive the centred
            // 5300 font setting.
            if (shapeType == AutoShapeType.RoundedRectangle)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 5300);
            }

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for TitledMatrix
        /// </summary>
        private static void InitializeDefaultPropertiesForTitledMatrix(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            //It creates rectangle with shape based paragraph which is placed in all four corners of given page clockwise

            SetDefaultPropertiesForTitleMatrix(smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.RoundSingleCornerRectangle, 677333, -677333, 2709333, 4064000, 16200000, smartArt);

            // This corner piece has no rotation. Its box is 4064000 by 2709333 at the top right.
            SetDefaultPropertiesForTitleMatrix(smartArt._nodeCollection[0].ChildNodes[1], AutoShapeType.RoundSingleCornerRectangle, 4064000, 0, 4064000, 2709333, 0, smartArt);

            // The rotation of 10800000 is 180 degrees, since the file format counts 60000 units
            // per degree. This turns the corner piece so its single rounded corner faces the
            // opposite way.
            SetDefaultPropertiesForTitleMatrix(smartArt._nodeCollection[0].ChildNodes[2], AutoShapeType.RoundSingleCornerRectangle, 0, 2709333, 4064000, 2709333, 10800000, smartArt);

            // The rotation of 5400000 is 90 degrees. The box is stored as 2709333 wide by 4064000
            // tall. Its unrotated centre (4741333 + 1354666, 2032000 + 2032000) = (6095999,
            // 4064000) stays put, so after rotation it fills the bottom-right quadrant as a
            // 4064000 by 2709333 area.
            SetDefaultPropertiesForTitleMatrix(smartArt._nodeCollection[0].ChildNodes[3], AutoShapeType.RoundSingleCornerRectangle, 4741333, 2032000, 2709333, 4064000, 5400000, smartArt);

            // The title shape for the parent node is added last, after the four child corner
            // pieces. It sits centred over the point where they meet.
            SetDefaultPropertiesForTitleMatrix(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 2844799, 2032000, 2438400, 1354666, 0, smartArt);
        }

        /// <summary>
        /// To set default properties for TitledMatrix
        /// </summary>
        private static void SetDefaultPropertiesForTitleMatrix(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, int rotation, SmartArt smartArt)
        {
            // Rotation is passed straight through. The left, top, width and height describe the
            // box before it is rotated.
            SmartArtShape shape = new SmartArtShape(smartArt);

            //To set all the properties
            SetShapeProperties(shape, false, false, rotation, left, top, width, height, shapeType, false, true, true);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            // The corner pieces carry the child text and use the 6500 setting. The central title
            // uses 5600 with the other flag set to false.
            if (shapeType == AutoShapeType.RoundSingleCornerRectangle)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 6500);
            }
            else
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, false, 5600);
            }

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for BasicMartix
        /// </summary>
        private static void InitializeDefaultPropertiesForBasicMartrix(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            // The diamond backdrop takes the same 5418667 square as the grid-matrix arrow. It has
            // no node and is added before the node shapes.
            SetDefaultPropertiesForBasicMatrix(null, AutoShapeType.Diamond, 1354666, 0, 5418667, 5418667, smartArt);

            // The node squares have a side of 2113280. The lefts 1869439 and 4145280 differ by
            // 2275841, which leaves a gap of about 162561 between the squares. Rows 514773 and
            // 2790613 follow the same step.
            SetDefaultPropertiesForBasicMatrix(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 1869439, 514773, 2113280, 2113280, smartArt);

            SetDefaultPropertiesForBasicMatrix(smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 4145280, 514773, 2113280, 2113280, smartArt);

            SetDefaultPropertiesForBasicMatrix(smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 1869439, 2790613, 2113280, 2113280, smartArt);

            SetDefaultPropertiesForBasicMatrix(smartArt._nodeCollection[3], AutoShapeType.RoundedRectangle, 4145280, 2790613, 2113280, 2113280, smartArt);
        }

        /// <summary>
        /// To set default properties for BasicMartix
        /// </summary>
        private static void SetDefaultPropertiesForBasicMatrix(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            // This builder adds no guides, so every shape keeps its preset adjustments.
            SmartArtShape shape = new SmartArtShape(smartArt);

            //To set all the properties
            SetShapeProperties(shape, false, false, 0, left, top, width, height, shapeType, false, true, true);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            // Only the rounded rectangles carry node text that needs the 5200 centred setting. The
            // diamond gets none.
            if (shapeType == AutoShapeType.RoundedRectangle)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 5200);
            }

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for StackedVenn
        /// </summary>
        private static void InitializeDefaultPropertiesForStackedVenn(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            // The circles are added from largest to smallest. Each one after the first lies on top
            // of the previous one, so adding them in another order would hide the smaller circles.
            SetDefaultPropertiesForStackedVenn(smartArt._nodeCollection[0], AutoShapeType.Oval, 1354666, 0, 5418667, 5418667, smartArt);

            // Each step shrinks the diameter by 1083734 and moves left by 541867, which is half of
            // that step, so the circles stay horizontally centred. Top moves down by 1083733, so
            // all circles share the bottom edge at about 5418667.
            SetDefaultPropertiesForStackedVenn(smartArt._nodeCollection[1], AutoShapeType.Oval, 1896533, 1083733, 4334933, 4334933, smartArt);

            SetDefaultPropertiesForStackedVenn(smartArt._nodeCollection[2], AutoShapeType.Oval, 2438399, 2167466, 3251200, 3251200, smartArt);

            SetDefaultPropertiesForStackedVenn(smartArt._nodeCollection[3], AutoShapeType.Oval, 2980266, 3251200, 2167466, 2167466, smartArt);
        }

        /// <summary>
        /// To set default properties for StackedVenn
        /// </summary>
        private static void SetDefaultPropertiesForStackedVenn(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {

            // Every stacked circle is tied to a node, so each one gets text formatting.
            SmartArtShape shape = new SmartArtShape(smartArt);


            //To set all the properties
            SetShapeProperties(shape, false, false, 0, left, top, width, height, shapeType, false, true, true);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            //Fill font color to the paragraph
            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 2800);

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for LinearVenn
        /// </summary>
        private static void InitializeDefaultPropertiesForLinearVenn(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            // The circles share a diameter of 2389187 and a top. Their lefts step by 1911350, so
            // neighbours overlap by 2389187 - 1911350 = 477837.
            SetDefaultPropertiesForLinearVenn(smartArt._nodeCollection[0], AutoShapeType.Oval, 2381, 1514739, 2389187, 2389187, smartArt);

            SetDefaultPropertiesForLinearVenn(smartArt._nodeCollection[1], AutoShapeType.Oval, 1913731, 1514739, 2389187, 2389187, smartArt);

            SetDefaultPropertiesForLinearVenn(smartArt._nodeCollection[2], AutoShapeType.Oval, 3825081, 1514739, 2389187, 2389187, smartArt);

            SetDefaultPropertiesForLinearVenn(smartArt._nodeCollection[3], AutoShapeType.Oval, 5736431, 1514739, 2389187, 2389187, smartArt);
        }

        /// <summary>
        /// To set default properties for LinearVenn
        /// </summary>
        private static void SetDefaultPropertiesForLinearVenn(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            // No font default is applied here, so the text keeps whatever the paragraph setup
            // gives it.
            SmartArtShape shape = new SmartArtShape(smartArt);


            //To set all the properties
            SetShapeProperties(shape, false, false, 0, left, top, width, height, shapeType, false, true, true);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for BasicVenn
        /// </summary>
        private static void InitializeDefaultPropertiesForBasicVenn(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            // Node 0 is the top circle. Nodes 1 and 2 are the lower-right and lower-left circles,
            // so node order does not follow left-to-right placement.
            SetDefaultPropertiesForBasicVenn(smartArt._nodeCollection[0], AutoShapeType.Oval, 2438399, 67733, 3251200, 3251200, smartArt);

            // The lower circles' lefts 1265258 and 3611541 sit 1173141 either side of the top
            // circle's left of 2438399, which keeps the three circles symmetric.
            SetDefaultPropertiesForBasicVenn(smartArt._nodeCollection[1], AutoShapeType.Oval, 3611541, 2099733, 3251200, 3251200, smartArt);

            SetDefaultPropertiesForBasicVenn(smartArt._nodeCollection[2], AutoShapeType.Oval, 1265258, 2099733, 3251200, 3251200, smartArt);
        }

        /// <summary>
        /// To set default properties for BasicVenn
        /// </summary>
        private static void SetDefaultPropertiesForBasicVenn(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            // No font default is applied for this layout.
            SmartArtShape shape = new SmartArtShape(smartArt);

            //To set all the properties
            SetShapeProperties(shape, false, false, 0, left, top, width, height, shapeType, false, true, true);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for BasicTarget
        /// </summary>
        private static void InitializeDefaultPropertiesForBasicTarget(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            // The rings are added largest first, so each smaller ring is drawn on top. Diameters
            // 4064000, 2438400 and 812800 shrink by 1625600, and each left/top moves by 812800,
            // which keeps all three centred on (2709333, 3386666).
            SetDefaultPropertiesForBasicTarget(null, AutoShapeType.Oval, 677333, 1354666, 4064000, 4064000, smartArt);

            SetDefaultPropertiesForBasicTarget(null, AutoShapeType.Oval, 1490133, 2167466, 2438400, 2438400, smartArt);

            SetDefaultPropertiesForBasicTarget(null, AutoShapeType.Oval, 2302933, 2980266, 812800, 812800, smartArt);

            // The three label rectangles are stacked at left 5418666 with a height of 1185333.
            // Each top equals the previous top plus that height, so they touch with no gap.
            SetDefaultPropertiesForBasicTarget(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 5418666, 0, 2032000, 1185333, smartArt);

            SetDefaultPropertiesForBasicTarget(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 5418666, 1185333, 2032000, 1185333, smartArt);

            SetDefaultPropertiesForBasicTarget(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 5418666, 2370666, 2032000, 1185333, smartArt);
        }

        /// <summary>
        /// To set default properties for BasicTarget
        /// </summary>
        private static void SetDefaultPropertiesForBasicTarget(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {

            // Rings keep their fill and style. The label rectangles are text-only.
            SmartArtShape shape = new SmartArtShape(smartArt);

            bool hasStyle = true;
            bool hasFill = true;

            if (shapeType == AutoShapeType.Rectangle)
            {
                hasStyle = false;
                hasFill = false;
            }

            //To set all the properties
            SetShapeProperties(shape, false, false, 0, left, top, width, height, shapeType, false, hasFill, hasStyle);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for RadialList
        /// </summary>
        private static void InitializeDefaultPropertiesForRadialList(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            //Sets properties for center circle(Oval) 
            SetDefaultPropertiesForRadialList(null, AutoShapeType.Oval, 469562, 1407583, 2603499, 2603499, smartArt);
            //Sets the circle one which is placed at top(Oval)
            SetDefaultPropertiesForRadialList(smartArt._nodeCollection[0], AutoShapeType.Oval, 3080318, 86, 1562100, 1562100, smartArt);

            //Sets the circle two which is placed at right(Oval)
            SetDefaultPropertiesForRadialList(smartArt._nodeCollection[1], AutoShapeType.Oval, 3596977, 1928283, 1562100, 1562100, smartArt);

            //Sets the circle three which is placed at bottom(Oval)
            SetDefaultPropertiesForRadialList(smartArt._nodeCollection[2], AutoShapeType.Oval, 3080318, 3856480, 1562100, 1562100, smartArt);

            //Sets the Rectangle one which is placed at top(Rectangle)
            SetDefaultPropertiesForRadialList(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 4798628, 86, 2343150, 1562100, smartArt);

            //Sets the Rectangle two which is placed at right(Rectangle)
            SetDefaultPropertiesForRadialList(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 5315287, 1928283, 2343150, 1562100, smartArt);

            //Sets the Rectangle three which is placed at bottom(Rectangle)
            SetDefaultPropertiesForRadialList(smartArt._nodeCollection[2], AutoShapeType.Rectangle, 4798628, 3856480, 2343150, 1562100, smartArt);
        }

        /// <summary>
        /// To set default properties for RadialList
        /// </summary>
        private static void SetDefaultPropertiesForRadialList(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, SmartArt smartArt)
        {
            // A fresh Guid is the key for the centre circle, which has no node. Node shapes
            // replace it with their node's Id below.
            SmartArtShape shape = new SmartArtShape(smartArt);

            Guid id = Guid.NewGuid();

            bool hasStyle = true;
            bool hasFill = true;

            // Shapes with a node take their paragraphs from that node's text bodies. When the node
            // text body is empty, a new paragraph is created there, so the shape and the node
            // share the same paragraph.
            if (node != null)
            {
                SmartArtNode smartArtNode = (node as SmartArtNode);
                if (shapeType == AutoShapeType.Rectangle)
                {
                    // A rectangle carries the text of both child nodes of its node. It requires at
                    // least two children, or indexing fails.
                    SmartArtNode childNode = smartArtNode.ChildNodes[0] as SmartArtNode;
                    // The rectangle is keyed by its first child's Id. This keeps it distinct from
                    // the circle keyed by the parent node's Id, so both can sit in the same shape
                    // collection.
                    id = childNode.Id;
                    if (childNode.TextBody.Paragraphs.Count == 0)
                    {
                        ((shape.TextBody.Paragraphs as RichText.Paragraphs)).Add((childNode.TextBody.Paragraphs as Paragraphs).Add());
                    }
                    else
                    {
                        ((shape.TextBody.Paragraphs as RichText.Paragraphs)).Add((childNode.TextBody.Paragraphs as Paragraphs)[0]);
                    }

                    ((shape.TextBody.Paragraphs[0]) as RichText.IParagraph as Paragraph).NodeId = id;

                    // The second paragraph comes from the second child. It is tagged with that
                    // child's own Id, not the key used for the shape.
                    childNode = smartArtNode.ChildNodes[1] as SmartArtNode;

                    if (childNode.TextBody.Paragraphs.Count == 0)
                    {
                        ((shape.TextBody.Paragraphs as RichText.Paragraphs)).Add((childNode.TextBody.Paragraphs as Paragraphs).Add());
                    }
                    else
                    {
                        ((shape.TextBody.Paragraphs as RichText.Paragraphs)).Add((childNode.TextBody.Paragraphs as Paragraphs)[0]);
                    }

                    ((shape.TextBody.Paragraphs[1]) as RichText.IParagraph as Paragraph).NodeId = childNode.Id;

                    //To differentiate Pictures and shapes by using autoshape type
                    hasStyle = false;
                    // Text-only rectangles are left unstyled and unfilled. The centre circle and
                    // the node circles keep both.
                    hasFill = false;
                }
                else
                {
                    // Circles are keyed by their own node's Id and show that node's first
                    // paragraph.
                    id = smartArtNode.Id;

                    if (smartArtNode.TextBody.Paragraphs.Count == 0)
                    {
                        ((shape.TextBody.Paragraphs as RichText.Paragraphs)).Add((smartArtNode.TextBody.Paragraphs as Paragraphs).Add());
                    }
                    else
                    {
                        ((shape.TextBody.Paragraphs as RichText.Paragraphs)).Add((smartArtNode.TextBody.Paragraphs as Paragraphs)[0]);
                    }

                    ((shape.TextBody.Paragraphs[0]) as RichText.IParagraph as Paragraph).NodeId = id;
                }
            }

            //To set all the properties
            SetShapeProperties(shape, false, false, 0, left, top, width, height, shapeType, false, hasFill, hasStyle);

            // Circles use the 3600 setting and rectangles use 5100. The centre circle has no node
            // paragraph, so its setting applies to an empty text body.
            if (shapeType == AutoShapeType.Oval)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 3600);
            }
            else
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 5100);
            }

            // The key is the node Id, the first child's Id or a new Guid. Using the same node
            // twice for the same shape type would collide on this key.
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for ConvergingRadial
        /// </summary>
        private static void InitializeDefaultPropertiesForConvergingRadial(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            //Sets properties for Circle in center
            SetDefaultPropertiesForConvergingRadial(smartArt._nodeCollection[0], AutoShapeType.Oval, 2874010, 3036805, 2379980, 2379980, 0, smartArt);

            //Sets properties for arrow at left(arrow pointing right)
            SetDefaultPropertiesForConvergingRadial(null, AutoShapeType.LeftArrow, 1161933, 2560481, 2013351, 678294, 12900000, smartArt);
            //Sets properties for rounded rectangle in left(arrow pointing right)
            SetDefaultPropertiesForConvergingRadial(smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.RoundedRectangle, 213498, 1417830, 2260981, 1808784, 0, smartArt);

            //Sets properties for arrow at center(arrow pointing upwards)
            SetDefaultPropertiesForConvergingRadial(null, AutoShapeType.LeftArrow, 3057324, 1573802, 2013351, 678294, 16200000, smartArt);
            //Sets properties for rounded rectangle in up(arrow pointing upwards)
            SetDefaultPropertiesForConvergingRadial(smartArt._nodeCollection[0].ChildNodes[1], AutoShapeType.RoundedRectangle, 2933509, 1881, 2260981, 1808784, 0, smartArt);

            //Sets properties for arrow at right(arrow pointing left)
            SetDefaultPropertiesForConvergingRadial(null, AutoShapeType.LeftArrow, 4952715, 2560481, 2013351, 678294, 19500000, smartArt);
            //Sets properties for rounded rectangle in right(arrow pointing left)           
            SetDefaultPropertiesForConvergingRadial(smartArt._nodeCollection[0].ChildNodes[2], AutoShapeType.RoundedRectangle, 5653520, 1417830, 2260981, 1808784, 0, smartArt);
        }

        /// <summary>
        /// To set default properties for ConvergingRadial
        /// </summary>
        private static void SetDefaultPropertiesForConvergingRadial(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, int rotation, SmartArt smartArt)
        {
            // Arrows and rounded rectangles get their adjustment guides before the properties are
            // set. Other types keep their presets.
            SmartArtShape shape = new SmartArtShape(smartArt);

            //Adding adjustment guides for arrows
            if (shapeType == AutoShapeType.LeftArrow)
            {
                // These values set the arrow's shaft thickness and head length handles for the
                // left arrow.
                shape.GetGuideList().Add("adj1", "val 60000");
                shape.GetGuideList().Add("adj2", "val 50000");
            }

            //Adding guides for setting 'adj' property for rounded rectangle
            else if (shapeType == AutoShapeType.RoundedRectangle)
            {
                // The corner rounding is smaller than the default, so the child boxes look nearly
                // square-cornered.
                shape.GetGuideList().Add("adj", "val 10000");
            }

            //To set all the properties
            SetShapeProperties(shape, false, false, rotation, left, top, width, height, shapeType, false, true, true);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            // Arrows have no node, so only the circle and the child boxes get the centred 5600
            // setting.
            if (shapeType != AutoShapeType.LeftArrow)
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 5600);
            }

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for NestedTarget
        /// </summary>
        private static void InitializeDefaultPropertiesForNestedTarget(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            //Sets properties for round rectangle in base
            SetDefaultPropertiesForNestedTarget(smartArt._nodeCollection[0], AutoShapeType.RoundedRectangle, 0, 0, 8128000, 5418667, "accent1", smartArt);

            //Sets properties for round rectangle above left
            SetDefaultPropertiesForNestedTarget(smartArt._nodeCollection[0].ChildNodes[0], AutoShapeType.RoundedRectangle, 203200, 1354666, 1219200, 1865048, "lt1", smartArt);

            //Sets properties for round rectangle below left
            SetDefaultPropertiesForNestedTarget(smartArt._nodeCollection[0].ChildNodes[1], AutoShapeType.RoundedRectangle, 203200, 3279662, 1219200, 1865048, "lt1", smartArt);

            //Sets properties for round rectangle in center
            SetDefaultPropertiesForNestedTarget(smartArt._nodeCollection[1], AutoShapeType.RoundedRectangle, 1625600, 1354666, 6299200, 3793066, "accent1", smartArt);

            //Sets properties for round rectangle above center
            SetDefaultPropertiesForNestedTarget(smartArt._nodeCollection[1].ChildNodes[0], AutoShapeType.RoundedRectangle, 1783080, 2682240, 1259840, 1060688, "lt1", smartArt);

            //Sets properties for round rectangle below center
            SetDefaultPropertiesForNestedTarget(smartArt._nodeCollection[1].ChildNodes[1], AutoShapeType.RoundedRectangle, 1783080, 3802221, 1259840, 1060688, "lt1", smartArt);

            //Sets properties for round rectangle in right
            SetDefaultPropertiesForNestedTarget(smartArt._nodeCollection[2], AutoShapeType.RoundedRectangle, 3210560, 2709333, 4511040, 2167466, "accent1", smartArt);

            //Sets properties for round rectangle above right
            SetDefaultPropertiesForNestedTarget(smartArt._nodeCollection[2].ChildNodes[0], AutoShapeType.RoundedRectangle, 3323336, 3684693, 2111356, 975360, "lt1", smartArt);

            //Sets properties for round rectangle below right
            SetDefaultPropertiesForNestedTarget(smartArt._nodeCollection[2].ChildNodes[1], AutoShapeType.RoundedRectangle, 5494759, 3684693, 2111356, 975360, "lt1", smartArt);
        }

        /// <summary>
        /// To set default properties for NestedTarget
        /// </summary>
        private static void SetDefaultPropertiesForNestedTarget(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, string schemeColor, SmartArt smartArt)
        {
            // The scheme colour decides both the corner rounding and the text setting. Outer
            // "accent1" frames and inner "lt1" boxes are handled differently.
            SmartArtShape shape = new SmartArtShape(smartArt);

            // Any colour other than these two adds no guide and keeps the preset rounding.
            if (schemeColor == "accent1")
            {
                // The outer frames get a slightly smaller rounding than the inner boxes (8500
                // against 10500).
                shape.GetGuideList().Add("adj", "val 8500");
            }
            else if (schemeColor == "lt1")
            {
                shape.GetGuideList().Add("adj", "val 10500");
            }

            //To set all the properties
            SetShapeProperties(shape, false, false, 0, left, top, width, height, shapeType, false, true, true, schemeColor);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            // The outer frames put the parent text on the left with the 5300 setting. The inner
            // boxes centre the child text with 3100.
            if (schemeColor == "accent1")
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Left, true, 5300);
            }
            else
            {
                InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, false, 3100);
            }

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for SegmentedPyramid
        /// </summary>
        private static void InitializeDefaultPropertiesForSegmentedPyramid(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            //Sets properties for triangle in top
            SetDefaultPropertiesForSegmentedPyramid(smartArt._nodeCollection[0], AutoShapeType.IsoscelesTriangle, 2709333, 0, 2709333, 2709333, 0, smartArt);

            //Sets properties for triangle in Left
            SetDefaultPropertiesForSegmentedPyramid(smartArt._nodeCollection[1], AutoShapeType.IsoscelesTriangle, 1354666, 2709333, 2709333, 2709333, 0, smartArt);

            //Sets properties for triangle in center  
            SetDefaultPropertiesForSegmentedPyramid(smartArt._nodeCollection[2], AutoShapeType.IsoscelesTriangle, 2709333, 2709333, 2709333, 2709333, 10800000, smartArt);

            //Sets properties for triangle inRight
            SetDefaultPropertiesForSegmentedPyramid(smartArt._nodeCollection[3], AutoShapeType.IsoscelesTriangle, 4064000, 2709333, 2709333, 2709333, 0, smartArt);
        }

        /// <summary>
        /// To set default properties for SegmentedPyramid
        /// </summary>
        private static void SetDefaultPropertiesForSegmentedPyramid(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, int rotation, SmartArt smartArt)
        {
            // Rotation is applied about the shape's centre. The box values are the unrotated
            // triangle.
            SmartArtShape shape = new SmartArtShape(smartArt);

            //To set all the properties
            SetShapeProperties(shape, false, false, rotation, left, top, width, height, shapeType, false, true, true);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);
            // Every triangle belongs to a node, so all of them get the same centred 3700 setting.
            InitializeDefaultFontColor(shape.TextBody, HorizontalAlignment.Center, true, 3700);

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initializes Default properties for CounterBalanceArrows
        /// </summary>
        private static void InitializeDefaultPropertiesForCounterBalanceArrows(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            //Sets properties for upper plus shaped line 
            SetDefaultPropertiesForCounterBalanceArrows(null, AutoShapeType.MathMinus, 24942, 2246800, 8078114, 925066, 21300000, smartArt);

            //Sets properties for down arrow in left at up
            SetDefaultPropertiesForCounterBalanceArrows(null, AutoShapeType.DownArrow, 975360, 270933, 2438400, 2167466, 0, smartArt);

            //Sets properties for up arrow in right at down
            SetDefaultPropertiesForCounterBalanceArrows(null, AutoShapeType.UpArrow, 4714239, 2980266, 2438400, 2167466, 0, smartArt);

            //Sets rectangle in left at up
            SetDefaultPropertiesForCounterBalanceArrows(smartArt._nodeCollection[0], AutoShapeType.Rectangle, 4307840, 0, 2600960, 2275840, 0, smartArt);

            //Sets rectangle in right at down
            SetDefaultPropertiesForCounterBalanceArrows(smartArt._nodeCollection[1], AutoShapeType.Rectangle, 1219200, 3142826, 2600960, 2275840, 0, smartArt);
        }

        /// <summary>
        /// To set default properties for CounterBalanceArrows
        /// </summary>
        private static void SetDefaultPropertiesForCounterBalanceArrows(ISmartArtNode node, AutoShapeType shapeType, int left, int top, int width, int height, int rotation, SmartArt smartArt)
        {
            // The bar and the arrows are filled decorations. The two node rectangles are
            // text-only.
            SmartArtShape shape = new SmartArtShape(smartArt);

            bool hasStyle = true;
            bool hasFill = true;

            if (shapeType == AutoShapeType.Rectangle)
            {
                // With no style and no fill, only the node text of the rectangle is shown.
                hasStyle = false;
                hasFill = false;
            }

            //To set all the properties
            SetShapeProperties(shape, false, false, rotation, left, top, width, height, shapeType, false, hasFill, hasStyle);

            //Create paragraph for every shape - need to generate a new
            //Guid that is both unique to the smartArt node and to this shape
            Guid id = InitializeParagraphAndGenerateGuid(node, shape);

            //To add shape uniquely in the hashtable
            smartArt.DataModel.SmartArtShapeCollection.Add(id, shape);
        }

        /// <summary>
        /// Initialize Default properties for ReverseList
        /// </summary>
        private static void InitializeDefaultPropertiesForReverseList(SmartArt smartArt)
        {
            //Condition cheking, whether to initialize default values
            if (!_created)
            {
                // Nothing is added unless the diagram is being freshly created.
                return;
            }

            // The rotation of 16200000 is 270 degrees and 5400000 is 90 degrees. The two node
            // panels are the same box turned in opposite directions, so they mirror each other.
            SetDefaultPropertiesForReverseList(smartArt._nodeCollection[0], AutoShapeType.RoundSameSideCornerRectangle, 1209392, 1645161, 3483661, 2128886, 16200000, smartArt);

            SetDefaultPropertiesForReverseList(smartArt._nodeCollection[1], AutoShapeType.RoundSameSideCornerRectangle, 3434946, 1645161, 3483661, 2128886, 5400000, smartArt);

            // The two circular arrows have no node and share one box. The second one is rotated
            // 10800000, which is 180 degrees, and placed below, giving arrows in opposing
            // directions.
            SetDefaultPropertiesForReverseList(null, AutoShapeType.CircularArrow, 2951004, 0, 2225554, 2225446, 0, smartArt);

            SetDefaultPropertiesForReverseList(null, AutoShapeType.CircularArrow, 2951004, 3193220, 2225554, 2225446, 10800000, smartArt);
        }

        #endregion
    }
}

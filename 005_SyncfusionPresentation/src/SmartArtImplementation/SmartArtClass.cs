/*
 * Builds a SmartArt graphic shape on a slide and fills in default settings for the chosen layout.
 * The constructor registers the shape as a graphic frame marked as SmartArt and gives it a node
 * collection and a data model, both holding a reference back to it. SetCategoryByType reads the
 * SmartArt type already stored on that data model. Through one large switch it writes three
 * settings: a pair of unsigned values passed to SetSmartArtNodeCount, a category string on the
 * data model, and the private _is2005Layout flag. The relation-id properties only accept values,
 * which stay in private fields for the rest of the class. Callers reach the nodes through Nodes
 * and the data model through DataModel.
 */
using System;
using System.Xml.XPath;
using System.ComponentModel;
using Syncfusion.Presentation;
using Syncfusion.Presentation.Drawing;
using Syncfusion.Presentation.SlideImplementation;
using Syncfusion.OfficeChart;


namespace Syncfusion.Presentation.SmartArtImplementation
{
    #region SmartArt
    /// <summary>
    /// Defines the <see cref="SmartArt" />
    /// </summary>
    internal partial class SmartArt : Shape, ISmartArt
    {
        #region Fields
        /// <summary>
        /// Defines the _nodeCollection
        /// </summary>
        private SmartArtNodes _nodeCollection;

        /// <summary>
        /// Defines the _dataModel
        /// </summary>
        private DataModel _dataModel;

        /// <summary>
        /// Defines the _created.
        /// </summary>
        [ThreadStatic]
        private static bool _created;

        /// <summary>
        /// Defines the _layoutRelationId
        /// </summary>
        private string _layoutRelationId;

        /// <summary>
        /// Defines the _colorsRelationId
        /// </summary>
        private string _colorsRelationId;

        /// <summary>
        /// Defines the _quickstyleRelationId
        /// </summary>
        private string _quickstyleRelationId;

        /// <summary>
        /// Written by SetCategoryByType, which assigns true or false for each SmartArt type it has
        /// a case for. As a bool field it starts as false, so on a new instance a type with no case
        /// leaves it false. After an earlier call, such a type leaves it at whatever that call set.
        /// The value cannot be worked out from the two counts: TableList and LinedList both pass 1
        /// and 3, but one sets it true and the other false.
        /// </summary>
        private bool _is2005Layout;



        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartArt"/> class.
        /// </summary>
        /// <param name="m">The m<see cref="BaseSlide"/>.</param>
        internal SmartArt(BaseSlide m) : base(ShapeType.GraphicFrame, m)
        {

            // The base constructor has already run with ShapeType.GraphicFrame before this body
            // starts. Setting DrawingType here marks that frame as one that holds SmartArt.
            DrawingType = DrawingType.SmartArt;
            // Both objects receive this instance, so they can reach the owning shape. Both fields
            // are non-null once construction finishes, so Nodes and DataModel return live objects
            // straight after the shape is built.
            _nodeCollection = new SmartArtNodes(this);
            // SetCategoryByType reads SmartArtType from this object and sets nothing on it
            // beforehand. So the data model must exist, and must already carry its type, before
            // that method is called.
            _dataModel = new DataModel(this);
        }

        #endregion

        #region Properties


        /// <summary>
        /// Gets a value indicating whether the SmartArt is created.
        /// </summary>
        internal bool CreatedSmartArt
        {
            get
            {
                // Returns the thread-static _created value rather than per-instance state. Each
                // thread has its own copy, shared by every SmartArt on that thread, and a thread
                // where it has never been assigned reads false.
                return _created;
            }
        }




        /// <summary>
        /// Exposes the data model built in the constructor. It carries the SmartArtType that
        /// SetCategoryByType switches on, and it receives the Category string and the two counts
        /// that method writes.
        /// </summary>
        internal DataModel DataModel
        {
            get
            {
                // The getter creates nothing; it hands back the stored field, so callers share one
                // data model with this shape.
                return _dataModel;
            }
        }

        /// <summary>
        /// Write-only: the value lands in a private field, so only code of the SmartArt class can
        /// read it back. No check is made, so a null or empty string is stored exactly as given.
        /// </summary>
        internal string LayoutRelationId
        {
            set
            {
                // A second assignment overwrites the first; only the latest layout relation id is
                // kept.
                _layoutRelationId = value;
            }
        }

        /// <summary>
        /// Write-only like LayoutRelationId: the colors relation id is stored unchecked in a
        /// private field, and a later set replaces an earlier one.
        /// </summary>
        internal string ColorsRelationId
        {
            set
            {
                _colorsRelationId = value;
            }
        }

        /// <summary>
        /// Write-only like the other relation ids: the quick-style relation id is stored unchecked,
        /// and the latest value wins.
        /// </summary>
        internal string QuickStyleRelationId
        {
            set
            {
                _quickstyleRelationId = value;
            }
        }
        #endregion

        #region ISmartArt Members

        /// <summary>
    /// Gets the <see cref="Nodes"/>
    /// </summary>
        public ISmartArtNodes Nodes
        {
            // Returns the collection built in the constructor, typed as the public ISmartArtNodes
            // interface, so outside callers see only that interface and not SmartArtNodes.
            get
            {
                  // Returns the stored field rather than building a collection, so every caller
                  // works on the same nodes that this shape owns.
                  return _nodeCollection;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Looks up defaults for the type stored on the data model. Each case passes two unsigned
        /// values to SetSmartArtNodeCount and sets Category to list, process, cycle, hierarchy,
        /// relationship, matrix, picture or pyramid. It also sets _is2005Layout. There is no
        /// default branch, so a type without a case changes none of the three. For example,
        /// BasicBlockList ends with SetSmartArtNodeCount(5, 0), Category "list" and the flag true.
        /// </summary>
        internal void SetCategoryByType()
        {
            // The type is read once from the data model. This method never assigns it, so it must
            // be set there first or the switch runs on whatever value the data model holds.
            switch (_dataModel.SmartArtType)
            {
                // List section. Most cases from here through TableHierarchy set Category to
                // "list". The category comes from the case a type falls into, not from the words
                // in its name.
                case SmartArtType.BasicBlockList:
                    // The (uint) casts turn small positive int literals into unsigned values at
                    // compile time, so they cannot overflow or throw. BasicBlockList passes 5 and
                    // 0.
                    _dataModel.SetSmartArtNodeCount((uint)5, (uint)0);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                // AlternatingHexagons passes 3 and 1 with the flag false. Compare
                // HorizontalBulletList, which passes 3 and 2 with the flag true.
                case SmartArtType.AlternatingHexagons:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)1);
                    _dataModel.Category = "list";
                    _is2005Layout = false;
                    break;
                // PictureCaptionList passes 4 and 0 and sets the flag true.
                case SmartArtType.PictureCaptionList:
                    _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                // LinedList passes a smaller first value than second (1 and 3) and sets the flag
                // false.
                case SmartArtType.LinedList:
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)3);
                    _dataModel.Category = "list";
                    _is2005Layout = false;
                    break;
                case SmartArtType.VerticalBulletList:
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)1);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                case SmartArtType.VerticalBoxList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                case SmartArtType.HorizontalBulletList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                case SmartArtType.SquareAccentList:
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)3);
                    _dataModel.Category = "list";
                    _is2005Layout = false;
                    break;
                // In this case Category is assigned before SetSmartArtNodeCount, while many other
                // cases call SetSmartArtNodeCount first. Either way both steps finish before
                // break: 3 and 2, "list", flag true.
                case SmartArtType.PictureAccentList:
                    _dataModel.Category = "list";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _is2005Layout = true;
                    break;
                case SmartArtType.BendingPictureAccentList:
                    _dataModel.Category = "list";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _is2005Layout = true;
                    break;
                case SmartArtType.StackedList:
                    _dataModel.Category = "list";
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)2);
                    _is2005Layout = true;
                    break;
                // Despite "Process" in its name, this case sets Category to "list": 3 and 1, flag
                // false.
                case SmartArtType.IncreasingCircleProcess:
                    _dataModel.Category = "list";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)1);
                    _is2005Layout = false;
                    break;
                // PieProcess is also grouped as "list", with 3 and 1 and the flag true.
                case SmartArtType.PieProcess:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)1);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                // DetailedProcess matches PieProcess exactly: 3 and 1, "list", flag true.
                case SmartArtType.DetailedProcess:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)1);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                case SmartArtType.GroupedList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                case SmartArtType.HorizontalPictureList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                case SmartArtType.ContinuousPictureList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                // PictureStrips passes 3 and 0 like the neighbouring picture lists, but sets the
                // flag false where HorizontalPictureList and ContinuousPictureList set it true.
                case SmartArtType.PictureStrips:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "list";
                    _is2005Layout = false;
                    break;
                case SmartArtType.VerticalPictureList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                case SmartArtType.AlternatingPictureBlocks:
                    _dataModel.Category = "list";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _is2005Layout = false;
                    break;
                case SmartArtType.VerticalPictureAccentList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                // TitledPictureAccentList passes 1 and 2 with the flag false.
                case SmartArtType.TitledPictureAccentList:
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)2);
                    _dataModel.Category = "list";
                    _is2005Layout = false;
                    break;
                case SmartArtType.VerticalBlockList:
                      _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                      _dataModel.Category = "list";
                      _is2005Layout = true;
                    break;
                case SmartArtType.VerticalChevronList:
                      _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                      _dataModel.Category = "list";
                      _is2005Layout = true;
                    break;
                // VerticalAccentList passes 3 and 1 with the flag false, unlike the vertical block
                // and chevron lists above, which set it true.
                case SmartArtType.VerticalAccentList:
                      _dataModel.Category = "list";
                      _dataModel.SetSmartArtNodeCount((uint)3, (uint)1);
                      _is2005Layout = false;
                    break;

                case SmartArtType.VerticalArrowList:
                      _dataModel.Category = "list";
                      _dataModel.SetSmartArtNodeCount((uint)2, (uint)2);
                      _is2005Layout = true;
                    break;

                case SmartArtType.TrapezoidList:
                      _dataModel.Category = "list";
                      _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                      _is2005Layout = true;
                    break;

                case SmartArtType.DescendingBlockList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;

                // TableList passes the same 1 and 3 as LinedList but sets the flag true, so equal
                // counts do not mean an equal flag.
                case SmartArtType.TableList:
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)3);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;

                // SegmentedProcess is grouped as "list" despite its name: 3 and 2, flag true.
                case SmartArtType.SegmentedProcess:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;

                case SmartArtType.VerticalCurvedList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "list";
                    _is2005Layout = false;
                    break;

                // PyramidList goes to "list", not "pyramid". Only BasicPyramid and InvertedPyramid
                // at the end set "pyramid".
                case SmartArtType.PyramidList:
                    _dataModel.Category = "list";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _is2005Layout = true;
                    break;

                case SmartArtType.TargetList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                // VerticalCircleList passes 2 and 2 with the flag false.
                case SmartArtType.VerticalCircleList:
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)2);
                    _dataModel.Category = "list";
                    _is2005Layout = false;
                    break;
                // TableHierarchy closes the list section. It sets "list" rather than "hierarchy":
                // 1 and 2, flag true.
                case SmartArtType.TableHierarchy:
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)2);
                    _dataModel.Category = "list";
                    _is2005Layout = true;
                    break;
                    
                    //Process

                case SmartArtType.BasicProcess:
                    // Process section: every case from BasicProcess through VerticalProcess sets
                    // Category to "process". Most of them set the flag true.
                    _dataModel.Category = "process";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _is2005Layout = true;
                    break;
                case SmartArtType.StepUpProcess:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "process";
                    _is2005Layout = true;
                    break;
                case SmartArtType.StepDownProcess:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)1);
                    _dataModel.Category = "process";
                    _is2005Layout = true;
                    break;
                case SmartArtType.AccentProcess:
                    _dataModel.Category = "process";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)1);
                    _is2005Layout = true;
                    break;
                case SmartArtType.AlternatingFlow:
                    _dataModel.Category = "process";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _is2005Layout = true;
                    break;
                case SmartArtType.ContinuousBlockProcess:
                    _dataModel.Category = "process";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _is2005Layout = true;
                    break;
                case SmartArtType.IncreasingArrowsProcess:
                    _dataModel.Category = "process";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)1);
                    _is2005Layout = true;
                    break;  
                case SmartArtType.ContinuousArrowProcess:
                    _dataModel.Category = "process";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _is2005Layout = true;
                    break;
                case SmartArtType.ProcessArrows:
                    _dataModel.Category = "process";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _is2005Layout = true;
                    break;
                // CircleAccentTimeLine passes 2 and 2 and sets the flag false. This differs from
                // BasicTimeLine, which passes 3 and 0 with the flag true.
                case SmartArtType.CircleAccentTimeLine:
                    _dataModel.Category = "process";
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)2);
                    _is2005Layout = false;
                    break;
                case SmartArtType.BasicTimeLine:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "process";
                    _is2005Layout = true;
                    break;
                case SmartArtType.BasicChevronProcess:
                    _dataModel.Category = "process";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _is2005Layout = true;
                    break;
                case SmartArtType.ClosedChevronProcess:
                    _dataModel.Category = "process";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _is2005Layout = true;
                    break;
                // ChevronList lands in "process" even though its name ends in List: 3 and 2, flag
                // true.
                case SmartArtType.ChevronList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _dataModel.Category = "process";
                    _is2005Layout = true;
                    break;
                case SmartArtType.SubStepProcess:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "process";
                    _is2005Layout = true;
                    break;
                case SmartArtType.PhasedProcess:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "process";
                    _is2005Layout = true;
                    break;
                // RandomToResultProcess passes 2 and 1, flag true.
                case SmartArtType.RandomToResultProcess:
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)1);
                    _dataModel.Category = "process";
                    _is2005Layout = true;
                    break;
                case SmartArtType.StaggeredProcess:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "process";
                    _is2005Layout = true;
                    break;

                // ProcessList sets "process" with 2 and 2, flag true.
                case SmartArtType.ProcessList:
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)2);
                    _dataModel.Category = "process";
                    _is2005Layout = true;
                    break;
                case SmartArtType.CircleArrowProcess:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "process";
                    _is2005Layout = true;
                    break;
                case SmartArtType.BasicBendingProcess:
                    // In this group the flag is set before the other two steps.
                    // BasicBendingProcess passes 5 and 0.
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)5, (uint)0);
                    _dataModel.Category = "process";
                    break;
                case SmartArtType.VerticalBendingProcess:
                    _is2005Layout = true;
                    // VerticalBendingProcess passes 9 and 0. Together with CircularBendingProcess,
                    // this is the largest first value anywhere in this method.
                    _dataModel.SetSmartArtNodeCount((uint)9, (uint)0);
                    _dataModel.Category = "process";
                    break;
                // AscendingPictureAccentprocess is one of the process cases that set the flag
                // false. It passes 2 and 0.
                case SmartArtType.AscendingPictureAccentprocess:
                    _is2005Layout = false;
                    _dataModel.Category = "process";
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)0);
                    break;
                case SmartArtType.UpwardArrow:
                      _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                      _dataModel.Category = "process";
                    break;
                case SmartArtType.DescendingProcess:
                      _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)5, (uint)0);
                      _dataModel.Category = "process";
                    break;
                case SmartArtType.CircularBendingProcess:
                      _is2005Layout = true;
                      // CircularBendingProcess passes 9 and 0, the same pair as
                      // VerticalBendingProcess.
                      _dataModel.SetSmartArtNodeCount((uint)9, (uint)0);
                      _dataModel.Category = "process";
                      break;
                case SmartArtType.Equation:
                      _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                      _dataModel.Category = "process";
                      break;
                case SmartArtType.VerticalEquation:
                      _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                      _dataModel.Category = "process";
                      break;
                // Funnel passes 4 and 0, flag true.
                case SmartArtType.Funnel:
                      _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                      _dataModel.Category = "process";
                      break;
                case SmartArtType.Gear:
                      _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                      _dataModel.Category = "process";
                      break;
                // ArrowRibbon, OpposingArrows, ConvergingArrows and DivergingArrows each pass 2
                // and 0 with the flag true, so they come out identical apart from their type.
                case SmartArtType.ArrowRibbon:
                      _is2005Layout = true;
                      _dataModel.Category = "process";
                      _dataModel.SetSmartArtNodeCount((uint)2, (uint)0);
                      break;
                case SmartArtType.OpposingArrows:
                      _dataModel.SetSmartArtNodeCount((uint)2, (uint)0);
                      _is2005Layout = true;
                      _dataModel.Category = "process";
                    break;
                case SmartArtType.ConvergingArrows:
                      _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)2, (uint)0);
                      _dataModel.Category = "process";
                    break;
                case SmartArtType.DivergingArrows:
                      _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)2, (uint)0);
                      _dataModel.Category = "process";
                    break;
                case SmartArtType.RepeatingBendingProcess:
                      _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)5, (uint)0);
                      _dataModel.Category = "process";
                    break;
                // VerticalProcess is the last "process" case: 3 and 0, flag true.
                case SmartArtType.VerticalProcess:
                      _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                      _dataModel.Category = "process";
                    break;


                    // Cycle
                case SmartArtType.BasicCycle:
                      // Cycle section: BasicCycle through RadialCluster set Category to "cycle".
                      // The first five, BasicCycle to ContinuousCycle, each pass 5 and 0 with the
                      // flag true.
                      _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)5, (uint)0);
                      _dataModel.Category = "cycle";
                    break;
                case SmartArtType.TextCycle:
                    _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)5, (uint)0);
                    _dataModel.Category = "cycle";
                    break;
                case SmartArtType.BlockCycle:
                    _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)5, (uint)0);
                    _dataModel.Category = "cycle";
                    break;
                case SmartArtType.NondirectionalCycle:
                    _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)5, (uint)0);
                    _dataModel.Category = "cycle";
                    break;
                case SmartArtType.ContinuousCycle:
                    _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)5, (uint)0);
                    _dataModel.Category = "cycle";
                    break;
                // MultiDirectionalCycle, SegmentedCycle and BasicPie each pass 3 and 0 with the
                // flag true.
                case SmartArtType.MultiDirectionalCycle:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "cycle";
                    break;
                case SmartArtType.SegmentedCycle:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "cycle";
                    break;
                case SmartArtType.BasicPie:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "cycle";
                    break;
                // RadialCycle, BasicRadial, DivergingRadial and RadialVenn each pass 1 and 4 with
                // the flag true.
                case SmartArtType.RadialCycle:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)4);
                    _dataModel.Category = "cycle";
                    break;
                case SmartArtType.BasicRadial:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)4);
                    _dataModel.Category = "cycle";
                    break;
                case SmartArtType.DivergingRadial:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)4);
                    _dataModel.Category = "cycle";
                    break;
                case SmartArtType.RadialVenn:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)4);
                    _dataModel.Category = "cycle";
                    break;
                // RadialCluster differs from the radial cases above: 1 and 3, with the flag false.
                case SmartArtType.RadialCluster:
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)3);
                    _dataModel.Category = "cycle";
                    break;

                    // Hierarchy
                case SmartArtType.OrganizationChart:
                      // Hierarchy section: OrganizationChart through HorizontalLabeledHierarchy
                      // set Category to "hierarchy". OrganizationChart passes 1 and 4 with the
                      // flag true.
                      _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)4);
                    _dataModel.Category = "hierarchy";
                    break;
                case SmartArtType.NameAndTitleOrganizationChart:
                    // NameAndTitleOrganizationChart passes the same 1 and 4 as OrganizationChart
                    // but sets the flag false. HalfCircleOrganizationChart below does the same.
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)4);
                    _dataModel.Category = "hierarchy";
                    break;
                case SmartArtType.HalfCircleOrganizationChart:
                      _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)4);
                    _dataModel.Category = "hierarchy";
                    break;
                case SmartArtType.CirclePictureHierarchy:
                    _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)1, (uint)2);
                      _dataModel.Category = "hierarchy";
                    break;
                case SmartArtType.Hierarchy:
                    _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)1, (uint)2);
                    _dataModel.Category = "hierarchy";
                    break;
                // LabeledHierarchy passes 4 and 0, unlike the 1-first pairs of the other hierarchy
                // cases. HorizontalLabeledHierarchy repeats it.
                case SmartArtType.LabeledHierarchy:
                    _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                    _dataModel.Category = "hierarchy";
                    break;
                case SmartArtType.HorizontalOrganizationChart:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)4);
                    _dataModel.Category = "hierarchy";
                    break;
                // HorizontalMulti_levelHierarchy passes 1 and 3 with the flag false.
                case SmartArtType.HorizontalMulti_levelHierarchy:
                    _is2005Layout = false;
                      _dataModel.SetSmartArtNodeCount((uint)1, (uint)3);
                      _dataModel.Category = "hierarchy";
                    break;
                case SmartArtType.HorizontalHierarchy:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)2);
                    _dataModel.Category = "hierarchy";
                    break;
                case SmartArtType.HorizontalLabeledHierarchy:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                    _dataModel.Category = "hierarchy";
                    break;

                    // relation

                case SmartArtType.Balance:
                    // Relationship section: Balance through HierarchyList set Category to
                    // "relationship". Balance passes 2 and 0, flag true.
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)0);
                    _dataModel.Category = "relationship";
                    break;
                case SmartArtType.CircleRelationship:
                      _dataModel.SetSmartArtNodeCount((uint)1, (uint)2);
                      _is2005Layout = true;
                      _dataModel.Category = "relationship";
                    break;
                // HexagonCluster is the one relationship case that sets the flag false. It passes
                // 3 and 0.
                case SmartArtType.HexagonCluster:
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "relationship";
                    break;
                case SmartArtType.OpposingIdeas:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)1);
                    _dataModel.Category = "relationship";
                    break;
                case SmartArtType.PlusAndMinus:
                    _is2005Layout = true;
                      _dataModel.SetSmartArtNodeCount((uint)2, (uint)0);
                    _dataModel.Category = "relationship";
                    break;
                // ReverseList is grouped as "relationship" despite its name: 2 and 0, flag true.
                case SmartArtType.ReverseList:
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)0);
                    _is2005Layout = true;
                    _dataModel.Category = "relationship";
                    break;
                case SmartArtType.CounterBalanceArrows:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)0);
                    _dataModel.Category = "relationship";
                    break;
                // SegmentedPyramid goes to "relationship", not "pyramid": 4 and 0, flag true.
                case SmartArtType.SegmentedPyramid:
                    _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                    _is2005Layout = true;
                    _dataModel.Category = "relationship";
                    break;
                case SmartArtType.NestedTarget:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _is2005Layout = true;
                    _dataModel.Category = "relationship";
                    break;
                // ConvergingRadial passes 1 and 3 with the flag true, while RadialCluster passes
                // the same pair with the flag false.
                case SmartArtType.ConvergingRadial:
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)3);
                    _is2005Layout = true;
                    _dataModel.Category = "relationship";
                    break;
                case SmartArtType.RadialList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    _is2005Layout = true;
                    _dataModel.Category = "relationship";
                    break;
                case SmartArtType.BasicTarget:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _is2005Layout = true;
                    _dataModel.Category = "relationship";
                    break;
                case SmartArtType.BasicVenn:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _is2005Layout = true;
                    _dataModel.Category = "relationship";
                    break;
                // LinearVenn and StackedVenn each pass 4 and 0, one more first value than
                // BasicVenn's 3 and 0.
                case SmartArtType.LinearVenn:
                    _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                    _is2005Layout = true;
                    _dataModel.Category = "relationship";
                    break;
                case SmartArtType.StackedVenn:
                    _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                    _is2005Layout = true;
                    _dataModel.Category = "relationship";
                    break;
                // HierarchyList is the last relationship case. It sets "relationship", not
                // "hierarchy": 2 and 2, flag true.
                case SmartArtType.HierarchyList:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)2);
                    _dataModel.Category = "relationship";
                    break;
                    // Matrix
                case SmartArtType.BasicMatrix:
                    // Matrix section: the four cases BasicMatrix, TitledMatrix, GridMatrix and
                    // CycleMatrix set Category to "matrix", and all four set the flag true.
                    _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                    _is2005Layout = true;
                    _dataModel.Category = "matrix";
                    break;
                case SmartArtType.TitledMatrix:
                    // TitledMatrix passes 1 and 4, while BasicMatrix and GridMatrix pass 4 and 0.
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)4);
                    _is2005Layout = true;
                    _dataModel.Category = "matrix";
                    break;
                case SmartArtType.GridMatrix:
                    _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                    _is2005Layout = true;
                    _dataModel.Category = "matrix";
                    break;
                case SmartArtType.CycleMatrix:
                    // CycleMatrix passes 4 and 1.
                    _dataModel.SetSmartArtNodeCount((uint)4, (uint)1);
                    _is2005Layout = true;
                    _dataModel.Category = "matrix";
                    break;

                    // Picture
                case SmartArtType.AccentedPicture:
                    // Picture section: AccentedPicture through PictureAccentProcess set Category
                    // to "picture". Most of these cases set the flag false.
                    _is2005Layout = false;
                    _dataModel.Category = "picture";
                    _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                    break;
                case SmartArtType.CircularPictureCallOut:
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                    _dataModel.Category = "picture";
                    break;
                // SnapshotPictureList is one of the picture cases that set the flag true. It
                // passes 1 and 1.
                case SmartArtType.SnapshotPictureList:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)1);
                    _dataModel.Category = "picture";
                    break;
                // SpiralPicture passes 5 and 0 with the flag true.
                case SmartArtType.SpiralPicture:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)5, (uint)0);
                    _dataModel.Category = "picture";
                       break;
                // CaptionedPictures passes 3 and 1 with the flag false. TitledPictureBlocks and
                // TitlePictureLineup below use the same pair and flag.
                case SmartArtType.CaptionedPictures:
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)1);
                    _dataModel.Category = "picture";
                    break;
                case SmartArtType.BendingPictureCaption:
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)2, (uint)0);
                    _dataModel.Category = "picture";
                    break;
                case SmartArtType.BendingPictureSemiTransparentText:
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "picture";
                    break;
                case SmartArtType.BendingPictureBlocks:
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "picture";
                    break;
                case SmartArtType.BendingPictureCaptionList:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _is2005Layout = false;
                    _dataModel.Category = "picture";
                    break;
                case SmartArtType.TitledPictureBlocks:
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)1);
                    _is2005Layout = false;
                    _dataModel.Category = "picture";
                    break;
                // PictureGrid passes 4 and 0 with the flag false.
                case SmartArtType.PictureGrid:
                    _dataModel.SetSmartArtNodeCount((uint)4, (uint)0);
                    _is2005Layout = false;
                    _dataModel.Category = "picture";
                    break;
                case SmartArtType.PictureAccentBlocks:
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "picture";
                    break;
                case SmartArtType.AlternatingPictureCircles:
                    _is2005Layout = false;
                    _dataModel.Category = "picture";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    break;
                case SmartArtType.TitlePictureLineup:
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)1);
                    _dataModel.Category = "picture";
                    break;
                case SmartArtType.PictureLineUp:
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "picture";
                    break;
                // FramedTextPicture passes 1 and 0, the smallest pair in this method, and sets the
                // flag true.
                case SmartArtType.FramedTextPicture:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)1, (uint)0);
                    _dataModel.Category = "picture";
                    break;
                case SmartArtType.BubblePictureList:
                    _is2005Layout = false;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "picture";
                    break;
                // PictureAccentProcess is filed under "picture" despite its name: 3 and 2, flag
                // true.
                case SmartArtType.PictureAccentProcess:
                    _is2005Layout = true;
                    _dataModel.Category = "picture";
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)2);
                    break;
                    // Pyramid
                case SmartArtType.BasicPyramid:
                    // Pyramid section: BasicPyramid and InvertedPyramid each pass 3 and 0, set
                    // Category to "pyramid" and set the flag true.
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "pyramid";
                    break;

                case SmartArtType.InvertedPyramid:
                    _is2005Layout = true;
                    _dataModel.SetSmartArtNodeCount((uint)3, (uint)0);
                    _dataModel.Category = "pyramid";
                    // This is the last case. A type matching none of the cases falls out of the
                    // switch with the counts, Category and _is2005Layout all left as they were.
                    break;
            }
        }


        #endregion
    }
    #endregion 
}

/*
 * Declares plain holders for a slide's animation timing and build data; none of them do more than
 * store assigned values and create their initial objects. InternaTimeLine is the per-slide root.
 * It keeps the slide it was built for and owns two lists created empty in its constructor: one of
 * time nodes typed as object, and one of Build entries. Condition points through TargetElement at
 * a shape, slide or ink target, while TimeAnimateValue, Values and the color classes carry
 * animated values. Many properties have only a setter, so a value assigned through them cannot be
 * read back through that property. Lists typed List<object> accept entries of any type, so readers
 * must test each entry's type.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Presentation.SlideImplementation;

namespace Syncfusion.Presentation.Animation.Internal
{
    /// <summary>
    /// Base build entry, with BuildOleChart and BuildDiagram derived from it. BuildElements starts
    /// null because nothing initializes it, so a caller must assign a list before adding to it.
    /// </summary>
    internal class Build
    {
        #region Fields
        private List<object> buildElements;
        #endregion

        #region Properties
        internal List<object> BuildElements
        {
            get
            {
                return buildElements;
            }
            set
            {
                buildElements = value;
            }
        }

        #endregion
    }
    /// <summary>
    /// Wraps one Template created in the constructor. The Template property has no setter and the
    /// field is assigned only there, so the property never returns null after construction.
    /// </summary>
    internal class TemplateEffects
    {
        #region Fields

        Template template;
        #endregion

        #region Constructors
        internal TemplateEffects()
        {
            template = new Template();
        }
        #endregion

        #region Properties
        internal Template Template
        {
            get
            {
                return template;
            }
        }

        #endregion

    }

    /// <summary>
    /// Holds a level and a time-node list. Unlike InternaTimeLine's list, TimeNodeList starts null,
    /// and callers can replace it or set it back to null.
    /// </summary>
    internal class Template
    {
        #region Fields

        private uint level;
        private List<object> timeNodeList;

        #endregion

        #region Properties

        internal uint Level
        {
            set
            {
                level = value;
            }
        }

        internal List<object> TimeNodeList
        {
            get
            {
                return timeNodeList;
            }
            set
            {
                timeNodeList = value;
            }
        }
        #endregion

    }    
    /// <summary>
    /// Build entry for a chart object, carrying its build type, group and shape ids and an expand
    /// flag. All four are set-only, and BuildElements is inherited from Build.
    /// </summary>
    internal class BuildOleChart : Build
    {

        #region Fields

        private OleChartBuildType build;
        private uint groupId;
        private uint shapeId;
        private bool uiExpand;

        #endregion

        #region Properties

        internal OleChartBuildType Build
        {
            set
            {
                build = value;
            }
        }

        internal uint GroupId
        {
            set
            {
                groupId = value;
            }
        }

        internal uint ShapeId
        {
            set
            {
                shapeId = value;
            }
        }

        internal bool UiExpand
        {
            set
            {
                uiExpand = value;
            }
        }


        #endregion

    }    
    /// <summary>
    /// Has the same shape as BuildOleChart, but its build type is a DiagramBuildType. The two
    /// classes share nothing beyond Build, so a change to one is not carried into the other.
    /// </summary>
    internal class BuildDiagram : Build
    {

        #region Fields

        private DiagramBuildType build;
        private uint groupId;
        private uint shapeId;
        private bool uiExpand;

        #endregion

        #region Properties

        internal DiagramBuildType Build
        {
            set
            {
                build = value;
            }
        }

        internal uint GroupId
        {
            set
            {
                groupId = value;
            }
        }

        internal uint ShapeId
        {
            set
            {
                shapeId = value;
            }
        }

        internal bool UiExpand
        {
            set
            {
                uiExpand = value;
            }
        }


        #endregion

    }
    /// <summary>
    /// Has no members, so an instance can be told apart only by its type.
    /// </summary>
    internal class BuildAsOne
    {
    }   
    /// <summary>
    /// Holds a diagram sub-element and a chart sub-element. Both start null, and nothing here
    /// requires exactly one of them to be set.
    /// </summary>
    internal class BuildSubElements
    {
        #region Fields

        private BuildSubElementDiagram diagram;
        private BuildSubElementChart chart;

        #endregion

        #region Properties

        internal BuildSubElementDiagram Diagram
        {
            get
            {
                return diagram;
            }
            set
            {
                diagram = value;
            }
        }

        internal BuildSubElementChart Chart
        {
            get
            {
                return chart;
            }
            set
            {
                chart = value;
            }
        }
        #endregion

    }    
    /// <summary>
    /// Diagram sub-element build settings. BuildType defaults to AnimationBuildType.None, the
    /// enum's zero member, and the reverse flag defaults to false until each is assigned.
    /// </summary>
    internal class BuildSubElementDiagram
    {
        #region Fields

        private AnimationBuildType buildType;
        private bool isReverseAnimation;

        #endregion

        #region Properties

        internal AnimationBuildType BuildType
        {
            set
            {
                buildType = value;
            }
        }

        internal bool IsReverseAnimation
        {
            set
            {
                isReverseAnimation = value;
            }
        }
        #endregion
    } 
    /// <summary>
    /// Chart sub-element build settings: a background flag and an OleChartBuildType, both set-only.
    /// </summary>
    internal class BuildSubElementChart
    {

        #region Fields

        private bool animateBackground;
        private OleChartBuildType build;

        #endregion

        #region Properties

        internal bool AnimateBackground
        {
            set
            {
                animateBackground = value;
            }
        }

        internal OleChartBuildType Build
        {
            set
            {
                build = value;
            }
        }
        #endregion
    }    
    /// <summary>
    /// Holds iteration settings with an absolute time and a percentage time. Nothing here stops
    /// both from being assigned at once, or both from staying null, so readers must decide which
    /// one to check first.
    /// </summary>
    internal class Iterate
    {

        #region Fields

        private TimeAbsolute timeAbsolute;
        private TimePercentage timePercantage;
        private bool backwards;
        private IterateType type;

        #endregion

        #region Properties

        internal TimeAbsolute TimeAbsolute
        {
            get
            {
                return timeAbsolute;
            }
            set
            {
                timeAbsolute = value;
            }
        }

        internal TimePercentage TimePercantage
        {
            get
            {
                return timePercantage;
            }
            set
            {
                timePercantage = value;
            }
        }

        internal bool Backwards
        {
            set
            {
                backwards = value;
            }
        }

        internal IterateType Type
        {
            set
            {
                type = value;
            }
        }
        #endregion

    }    
    /// <summary>
    /// Keeps its value as an int, while TimePercentage below keeps its value as an unparsed string,
    /// so no numeric check happens when a percentage is assigned.
    /// </summary>
    internal class TimeAbsolute
    {

        #region Fields

        private int absoluteValue;

        #endregion

        #region Properties

        internal int Value
        {
            set
            {
                absoluteValue = value;
            }
        }
        #endregion
    }    
    internal class TimePercentage
    {

        #region Fields

        private string percentageValue;

        #endregion

        #region Properties

        internal string Value
        {
            set
            {
                percentageValue = value;
            }
        }
        #endregion
    }    
    /// <summary>
    /// Links a trigger to what it applies to: a runtime-node trigger, a target element, a time-node
    /// id, a delay and an event. RunTimeNodeTrigger and TimeNode can be read back, but Target,
    /// Delay and Event are set-only.
    /// </summary>
    internal class Condition
    {

        #region Fields

        private RunTimeNodeTrigger runTimeNodeTrigger;
        private TargetElement target;
        private TimeNode timeNode;
        private int delay;
        private TriggerEvent triggerEvent;

        #endregion

        #region Properties

        internal RunTimeNodeTrigger RunTimeNodeTrigger
        {
            get
            {
                return runTimeNodeTrigger;
            }
            set
            {
                runTimeNodeTrigger = value;
            }
        }

        internal TargetElement Target
        {
            set
            {
                target = value;
            }
        }

        internal TimeNode TimeNode
        {
            get
            {
                return timeNode;
            }
            set
            {
                timeNode = value;
            }
        }

        internal int Delay
        {
            set
            {
                delay = value;
            }
        }

        internal TriggerEvent Event
        {
            set
            {
                triggerEvent = value;
            }
        }
        #endregion

    }    
    internal class RunTimeNodeTrigger
    {

        #region Fields

        private TriggerRuntimeNode val;

        #endregion

        #region Properties

        internal TriggerRuntimeNode Val
        {
            set
            {
                val = value;
            }
        }

        #endregion

    }    
    /// <summary>
    /// Holds an unsigned node id, which defaults to 0 and, as a uint, cannot be negative.
    /// </summary>
    internal class TimeNode
    {

        #region Fields

        private uint val;

        #endregion

        #region Properties

        internal uint Val
        {
            set
            {
                val = value;
            }
        }
        #endregion

    }    
    /// <summary>
    /// Points at one of three target kinds. Each field starts null, and nothing stops more than one
    /// from being set. SlideTarget is set-only, unlike the other two.
    /// </summary>
    internal class TargetElement
    {

        #region Fields

        private ShapeTarget shapeTarget;
        private SlideTarget slideTarget;
        private InkTarget inkTarget;

        #endregion

        #region Properties

        internal ShapeTarget ShapeTarget
        {
            get
            {
                return shapeTarget;
            }
            set
            {
                shapeTarget = value;
            }
        }

        internal SlideTarget SlideTarget
        {
            set
            {
                slideTarget = value;
            }
        }

        internal InkTarget InkTarget
        {
            get
            {
                return inkTarget;
            }
            set
            {
                inkTarget = value;
            }
        }
        #endregion

    }
    /// <summary>
    /// Has no members, so only its type carries information.
    /// </summary>
    internal class BackGround
    {
    }    
    /// <summary>
    /// Holds a chart part and a diagram part. Both can be read and written, and both are null until
    /// assigned.
    /// </summary>
    internal class GraphicElement
    {

        #region Fields

        private Chart graphicChart;
        private Diagram graphicDiagram;

        #endregion

        #region Properties

        internal Chart GraphicChart
        {
            get
            {
                return graphicChart;
            }
            set
            {
                graphicChart = value;
            }
        }

        internal Diagram GraphicDiagram
        {
            get
            {
                return graphicDiagram;
            }
            set
            {
                graphicDiagram = value;
            }
        }
        #endregion

    }    
    /// <summary>
    /// Chart part of a graphic element: a build step plus int category and series indices. The
    /// indices default to 0 and are not range-checked here.
    /// </summary>
    internal class Chart
    {

        #region Fields

        private AnimationBuildStep animationBuildStep;
        private int categoryIndex;
        private int seriesIndex;

        #endregion

        #region Properties

        internal AnimationBuildStep AnimationBuildStep
        {
            set
            {
                animationBuildStep = value;
            }
        }

        internal int CategoryIndex
        {
            set
            {
                categoryIndex = value;
            }
        }

        internal int SeriesIndex
        {
            set
            {
                seriesIndex = value;
            }
        }
        #endregion

    } 
    /// <summary>
    /// Diagram part of a graphic element: a diagram build step and a Guid id, both set-only.
    /// </summary>
    internal class Diagram
    {
        #region Fields

        private AnimationBuildStepDiagram animationBuildStepDiagram;
        private Guid id;

        #endregion

        #region Properties

        internal AnimationBuildStepDiagram AnimationBuildStepDiagram
        {
            set
            {
                animationBuildStepDiagram = value;
            }
        }

        internal Guid Id
        {
            set
            {
                id = value;
            }
        }

        #endregion
    }    
    /// <summary>
    /// Identifies a chart sub-element by a uint level and a ChartSubelementType, both set-only.
    /// </summary>
    internal class OleChartElement
    {

        #region Fields

        private uint level;
        private ChartSubelementType type;

        #endregion

        #region Properties

        internal uint Level
        {
            set
            {
                level = value;
            }
        }

        internal ChartSubelementType Type
        {
            set
            {
                type = value;
            }
        }
        #endregion

    }
    /// <summary>
    /// Refers to a shape by a string id, whereas TimeNode uses a uint.
    /// </summary>
    internal class SubShape
    {

        #region Fields

        private string shapeId;

        #endregion

        #region Properties

        internal string ShapeId
        {
            set
            {
                shapeId = value;
            }
        }
        #endregion

    }    
    /// <summary>
    /// Selects text by a character range and a paragraph range. Each is a RangeValues that starts
    /// null, and either, both or neither may be set.
    /// </summary>
    internal class TextElement
    {

        #region Fields

        private RangeValues characterRange;
        private RangeValues paragraphRange;

        #endregion

        #region Properties

        internal RangeValues CharacterRange
        {
            get
            {
                return characterRange;
            }
            set
            {
                characterRange = value;
            }
        }

        internal RangeValues ParagraphRange
        {
            get
            {
                return paragraphRange;
            }
            set
            {
                paragraphRange = value;
            }
        }
        #endregion

    }    
    /// <summary>
    /// Start and End are independent uints, so nothing here checks that Start is not greater than
    /// End; for example, Start 5 with End 2 is stored as given.
    /// </summary>
    internal class RangeValues
    {

        #region Fields

        private uint start;
        private uint end;

        #endregion

        #region Properties

        internal uint Start
        {
            set
            {
                start = value;
            }
        }

        internal uint End
        {
            set
            {
                end = value;
            }
        }
        #endregion

    }     
    internal class SlideTarget
    {
    }     
    /// <summary>
    /// Names the ink shape by a string id, the same form SubShape uses.
    /// </summary>
    internal class InkTarget
    {

        #region Fields

        private string shapeId;

        #endregion

        #region Properties

        internal string ShapeId
        {
            set
            {
                shapeId = value;
            }
        }
        #endregion
    }
    /// <summary>
    /// Per-slide timeline root. The constructor creates both lists, and neither list property has a
    /// setter, so callers add and remove entries in place rather than swapping lists.
    /// </summary>
    internal class InternaTimeLine
    {
        #region Fields

        /// <summary>
        /// Set only by the constructor; no property exposes it, so only this class can reach it.
        /// </summary>
        private BaseSlide _baseSlide;

        #endregion

        #region Fields

        private List<object> timeNodeList;
        private List<Build> buildList;
        #endregion

        #region Constructor

        internal InternaTimeLine(BaseSlide baseSlide)
        {
            _baseSlide = baseSlide;
            timeNodeList = new List<object>();
            buildList = new List<Build>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Typed as object, so entries of any type can be added, and readers must check each
        /// entry's type before casting.
        /// </summary>
        internal List<object> TimeNodeList
        {
            get
            {
                return timeNodeList; 
            }
        }

        /// <summary>
        /// Unlike TimeNodeList, this list is typed, so only Build and types derived from it can be
        /// added.
        /// </summary>
        internal List<Build> BuildList 
        { 
            get
            {
                return buildList;
            }
        }
        #endregion

    }    
    internal class ParallelTimeNode
    {

        #region Fields

        private CommonTimeNode commonTimeNode;

        #endregion

        #region Properties

        internal CommonTimeNode CommonTimeNode
        {
            set
            {
                commonTimeNode = value;
            }
        }
        #endregion

    }    
    internal class AttributeName
    {

        #region Fields

        private string name;

        #endregion

        #region Properties

        internal string Name
        {
            set
            {
                name = value;
            }
        }
        #endregion

    }    
    /// <summary>
    /// One animation value point: a formula string, a time and a Values payload.
    /// </summary>
    internal class TimeAnimateValue
    {

        #region Fields

        private string formula;
        /// <summary>
        /// Starts at -1 rather than the int default of 0, so an instance whose Time was never
        /// assigned holds -1, not 0.
        /// </summary>
        private int time = -1;
        private Values timeValue;

        #endregion

        #region Properties

        internal string Formula
        {
            set
            {
                formula = value;
            }
        }

        internal int Time
        {
            set
            {
                time = value;
            }
        }

        internal Values TimeValue
        {
            set
            {
                timeValue = value;
            }
        }
        #endregion
    }    
    /// <summary>
    /// Holds an animated value in one of several forms. Bool, float and int are nullable, so forms
    /// that were never assigned stay null instead of defaulting to false or 0. Nothing here limits
    /// an instance to a single form.
    /// </summary>
    internal class Values
    {

        #region Fields

        private bool? boolValue;
        private ColorValues color;
        private float? floatValue;
        private int? intValue;
        private string stringValue;

        #endregion

        #region Properties

        internal bool? Bool
        {
            set
            {
                boolValue = value;
            }
        }

        internal ColorValues Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        internal float? Float
        {
            set
            {
                floatValue = value;
            }
        }

        internal int? Int
        {
            set
            {
                intValue = value;
            }
        }

        internal string String
        {
            set
            {
                stringValue = value;
            }
        }
        #endregion

    }    
    /// <summary>
    /// Stores hue, saturation and luminance as floats, with no range checks.
    /// </summary>
    internal class HSLColor
    {

        #region Fields

        private float hue;
        private float saturation;
        private float luminance;

        #endregion

        #region Properties

        internal float Hue
        {
            set
            {
                hue = value;
            }
        }

        internal float Saturation
        {
            set
            {
                saturation = value;
            }
        }

        internal float Luminance
        {
            set
            {
                luminance = value;
            }
        }
        #endregion

    }    
    /// <summary>
    /// Keeps a preset color as an unparsed string.
    /// </summary>
    internal class PresetColor
    {

        #region Fields

        private string colorValue;

        #endregion

        #region Properties

        internal string Value
        {
            set
            {
                colorValue = value;
            }
        }
        #endregion

    }  
    /// <summary>
    /// Keeps each channel as a string rather than a number, so no range or format check happens
    /// when it is assigned.
    /// </summary>
    internal class RGBColors
    {

        #region Fields

        private string red;
        private string green;
        private string blue;

        #endregion

        #region Properties

        internal string Red
        {
            set
            {
                red = value;
            }
        }

        internal string Green
        {
            set
            {
                green = value;
            }
        }

        internal string Blue
        {
            set
            {
                blue = value;
            }
        }
        #endregion
    }

}

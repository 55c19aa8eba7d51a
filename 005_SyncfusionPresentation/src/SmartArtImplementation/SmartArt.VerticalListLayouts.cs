/*
 * Builds the default shapes for several vertical list SmartArt layouts. Each
 * InitializeDefaultPropertiesFor method returns at once when the static _created flag is false.
 * Otherwise it calls its SetDefaultProperties helper once per shape, passing a node or null, a
 * shape type, hard-coded offset and size values, and a color name. Each helper creates a
 * SmartArtShape, moves paragraphs from the node and its children into it and stamps them with node
 * ids, applies geometry through SetShapeProperties, then registers the shape in
 * DataModel.SmartArtShapeCollection. The key is a node id when text is taken and a fresh Guid
 * otherwise. The initializers index _nodeCollection and ChildNodes directly, so the expected nodes
 * and children must exist before they run.
 */
using System;
using System.Drawing;
using Syncfusion.Presentation.Drawing;
using Syncfusion.Presentation.RichText;
using Syncfusion.Presentation;
namespace Syncfusion.Presentation.SmartArtImplementation
{
    /// <summary>
    /// <para>
    /// Represents smartArt.</para>
    /// </summary>
    internal partial class SmartArt : Shape, ISmartArt
    {
        #region Static Methods
        /// <summary>
        /// To Set default properties for descending list.
        /// </summary>
        private static void SetDefaultPropertiesForDescendingBlockList(ISmartArtNode m, int n, int o, int p, int q, bool r, SmartArt s)
        {
            // Builds one rectangle for the descending block list. When r is false, the shape
            // carries the text of the node's first two children and is keyed by the first child's
            // id. When r is true, text and key come from InitializeParagraphAndGenerateGuid on the
            // node itself.
            SmartArtShape t = new SmartArtShape(s);
            // u and v start true and are cleared only on the children path; they are passed as the
            // last two flags before the color in SetShapeProperties.
            bool u = true;
            bool v = true;
            Guid w = Guid.NewGuid();
            if (r == false)
            {
                u = false;
                v = false;
                // The casts to SmartArtNode throw InvalidCastException if the node or child is
                // some other ISmartArtNode implementation.
                SmartArtNode y = (SmartArtNode)m;
                SmartArtNode x = (SmartArtNode)y.ChildNodes[0];
                w = x.Id;
                // A child with no paragraphs first gets one added to its own text body, so the
                // shape always receives a paragraph that the child also holds, and index 0 below
                // exists.
                if (x.TextBody.Paragraphs.Count == 0)
                {
                    ((Paragraphs)t.TextBody.Paragraphs).Add(x.TextBody.Paragraphs.Add());
                }
                else
                {
                    ((Paragraphs)t.TextBody.Paragraphs).Add(x.TextBody.Paragraphs[0]);
                }

                (t.TextBody.Paragraphs[0] as Paragraph).NodeId = w;
                // Reuses x for the second child, whose paragraph lands at index 1; ChildNodes must
                // hold at least two entries for this indexing to succeed.
                x = (SmartArtNode)y.ChildNodes[1];
                if (x.TextBody.Paragraphs.Count == 0)
                {
                    ((Paragraphs)t.TextBody.Paragraphs).Add(x.TextBody.Paragraphs.Add());
                }
                else
                {
                    ((Paragraphs)t.TextBody.Paragraphs).Add(x.TextBody.Paragraphs[0]);
                }

                (t.TextBody.Paragraphs[1] as Paragraph).NodeId = x.Id;
            }
            else
            {
                w = InitializeParagraphAndGenerateGuid(m, t);
            }

            // No rotation here, so n and o are the visible top-left corner and p and q the visible
            // size.
            SetShapeProperties(t, false, false, 0, n, o, p, q, AutoShapeType.Rectangle, false, v, u, "accent1");
            // Unlike the other helpers in this file, this layout aligns its text to the right.
            InitializeDefaultFontColor(t.TextBody, HorizontalAlignment.Right, true, 3600);
            // The key ties the shape to the node whose text it shows: the first child on the
            // children path, or whatever the helper returned on the other path.
            s.DataModel.SmartArtShapeCollection.Add(w, t);
        }
        /// <summary>
        /// To Initialize the properties of default trapezoid list.
        /// </summary>
        private static void InitializeDefaultPropertiesForTrapezoidList(SmartArt m)
        {
            // Without this flag, the initializer adds no shapes and never touches the node
            // collection.
            if (_created == false)
            {
                return;
            }

            // The three trapezoids share y 1419489 and size 5418667 by 2579687, with x stepping by
            // 2773163 and then 2773164. The box is stored unrotated and is turned 270 degrees
            // about its centre. For the first shape the centre is (1290836.5, 2709332.5), so it
            // shows x from about 993 to 2580680 and y from about -1 to 5418666. That is why its x
            // offset is negative.
            SetDefaultPropertiesForTrapezoidList(m._nodeCollection[0], -1418497, 1419489, 5418667, 2579687, m);
            SetDefaultPropertiesForTrapezoidList(m._nodeCollection[1], 1354666, 1419489, 5418667, 2579687, m);
            SetDefaultPropertiesForTrapezoidList(m._nodeCollection[2], 4127830, 1419489, 5418667, 2579687, m);
        }
        /// <summary>
        /// To Set default properties for trapezoid list.
        /// </summary>
        private static void SetDefaultPropertiesForTrapezoidList(ISmartArtNode m, int n, int o, int p, int q, SmartArt r)
        {
            // A null node leaves the shape with no paragraphs and keyed by the fresh Guid.
            // Otherwise the node's own text fills slot 0, its two children fill slots 1 and 2, and
            // the key is the node's id.
            SmartArtShape s = new SmartArtShape(r);
            Guid t = Guid.NewGuid();
            if (m != null)
            {
                SmartArtNode u = (SmartArtNode)m;
                t = u.Id;
                if (u.TextBody.Paragraphs.Count == 0)
                {
                    ((Paragraphs)s.TextBody.Paragraphs).Add(u.TextBody.Paragraphs.Add());
                }
                else
                {
                    ((Paragraphs)s.TextBody.Paragraphs).Add(u.TextBody.Paragraphs[0]);
                }

                (s.TextBody.Paragraphs[0] as Paragraph).NodeId = t;
                SmartArtNode v = (SmartArtNode)u.ChildNodes[0];
                if (v.TextBody.Paragraphs.Count == 0)
                {
                    ((Paragraphs)s.TextBody.Paragraphs).Add(v.TextBody.Paragraphs.Add());
                }
                else
                {
                    ((Paragraphs)s.TextBody.Paragraphs).Add(v.TextBody.Paragraphs[0]);
                }

                (s.TextBody.Paragraphs[1] as Paragraph).NodeId = v.Id;
                // The second child's paragraph takes that child's own id, as the first child's
                // paragraph above does.
                v = (SmartArtNode)u.ChildNodes[1];
                if (v.TextBody.Paragraphs.Count == 0)
                {
                    ((Paragraphs)s.TextBody.Paragraphs).Add(v.TextBody.Paragraphs.Add());
                }
                else
                {
                    ((Paragraphs)s.TextBody.Paragraphs).Add(v.TextBody.Paragraphs[0]);
                }

                (s.TextBody.Paragraphs[2] as Paragraph).NodeId = v.Id;
            }

            // 16200000 is 270 degrees in the 60000ths-of-a-degree unit that DrawingML uses, so
            // width and height swap on screen.
            SetShapeProperties(s, false, false, 16200000, n, o, p, q, AutoShapeType.FlowChartManualOperation, false, true, true, "accent1");
            // The boolean is passed as true whether or not a node supplied text.
            InitializeDefaultFontColor(s.TextBody, HorizontalAlignment.Center, true, 6200);
            r.DataModel.SmartArtShapeCollection.Add(t, s);
        }
        /// <summary>
        /// Initializes the default vertical arrow list shapes.
        /// </summary>
        private static void InitializeDefaultPropertiesForVerticalArrowList(SmartArt m)
        {
            if (_created == false)
            {
                return;
            }

            // Each of the two nodes gets a right arrow, keyed by its first child, and a rounded
            // rectangle, keyed by the node itself. In row 0 the rectangle spans x 0 to 3251200,
            // and the arrow starts at 3251199 and ends at 8127999, overlapping by one unit. Row 1
            // repeats this at y 2838317, which is 2837656 below row 0's 661.
            SetDefaultPropertiesForVerticalArrowList(m._nodeCollection[0], AutoShapeType.RightArrow, 3251199, 661, 4876800, 2579687, "accent1", m);
            SetDefaultPropertiesForVerticalArrowList(m._nodeCollection[0], AutoShapeType.RoundedRectangle, 0, 661, 3251200, 2579687, "accent1", m);
            SetDefaultPropertiesForVerticalArrowList(m._nodeCollection[1], AutoShapeType.RightArrow, 3251199, 2838317, 4876800, 2579687, "accent1", m);
            SetDefaultPropertiesForVerticalArrowList(m._nodeCollection[1], AutoShapeType.RoundedRectangle, 0, 2838317, 3251200, 2579687, "accent1", m);
        }
        /// <summary>
        /// To Set default properties for vertical arrow list.
        /// </summary>
        private static void SetDefaultPropertiesForVerticalArrowList(ISmartArtNode m, AutoShapeType n, int o, int p, int q, int r, string s, SmartArt t)
        {
            // For a right arrow, the text is the node's first two children and the key is the
            // first child's id. For any other type it is the node's own text and id. Only that
            // second case sets w, the flag later handed to InitializeDefaultFontColor.
            SmartArtShape u = new SmartArtShape(t);
            Guid v = Guid.NewGuid();
            bool w = false;
            if (m != null)
            {
                SmartArtNode x = (SmartArtNode)m;
                if (n == AutoShapeType.RightArrow)
                {
                    SmartArtNode y = (SmartArtNode)x.ChildNodes[0];
                    v = y.Id;
                    if (y.TextBody.Paragraphs.Count == 0)
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(y.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(y.TextBody.Paragraphs[0]);
                    }

                    (u.TextBody.Paragraphs[0] as Paragraph).NodeId = v;
                    y = (SmartArtNode)x.ChildNodes[1];
                    if (y.TextBody.Paragraphs.Count == 0)
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(y.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(y.TextBody.Paragraphs[0]);
                    }

                    (u.TextBody.Paragraphs[1] as Paragraph).NodeId = y.Id;
                }
                else
                {
                    v = x.Id;
                    if (x.TextBody.Paragraphs.Count == 0)
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(x.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(x.TextBody.Paragraphs[0]);
                    }

                    (u.TextBody.Paragraphs[0] as Paragraph).NodeId = v;
                    w = true;
                }
            }

            // The two adjust guides are added to every right arrow, even when no node was given.
            if (n == AutoShapeType.RightArrow)
            {
                u.GetGuideList().Add("adj1", "val 75000");
                u.GetGuideList().Add("adj2", "val 50000");
            }

            // The shape type and color come from the caller, unlike the helpers that fix them
            // inside.
            SetShapeProperties(u, false, false, 0, o, p, q, r, n, false, true, true, s);
            // With the calls above, the flag is true only for the rounded rectangles.
            InitializeDefaultFontColor(u.TextBody, HorizontalAlignment.Center, w, 6500);
            t.DataModel.SmartArtShapeCollection.Add(v, u);
        }
        /// <summary>
        /// Initializes the properties of default vertical accent list.
        /// </summary>
        /// <param name="m">SmartArt instance</param>
        private static void InitializeDefaultPropertiesForVerticalAccentList(SmartArt m)
        {
            if (_created == false)
            {
                return;
            }

            // Each row starts with a run of decorative chevrons at fixed x positions from 661227
            // to 5989045, stepping by about 888000. These are followed by an lt1 text rectangle
            // for that row's node's first child. The three title rectangles for the nodes
            // themselves are added after all the rows.
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 661227, 574540, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 1548845, 574540, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 2437166, 574540, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 3324785, 574540, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 4213105, 574540, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 5100724, 574540, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 5989045, 574540, 1477727, 1169458, "accent1", m);
            // This rectangle sits at y 691486 with height 935566, ending at 1627052. That is
            // inside the chevron band, which starts at 574540 and is 1169458 high, ending at
            // 1743998.
            SetDefaultPropertiesForVerticalAccentList(m._nodeCollection[0].ChildNodes[0], AutoShapeType.Rectangle, 661227, 691486, 6397170, 935566, "lt1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 661227, 2411653, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 1548845, 2411653, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 2437166, 2411653, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 3324785, 2411653, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 4213105, 2411653, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 5100724, 2411653, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 5989045, 2411653, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(m._nodeCollection[1].ChildNodes[0], AutoShapeType.Rectangle, 661227, 2528599, 6397170, 935566, "lt1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 661227, 4248765, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 1548845, 4248765, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 2437166, 4248765, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 3324785, 4248765, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 4213105, 4248765, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 5100724, 4248765, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 5989045, 4248765, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(AutoShapeType.Chevron, 661227, 4248765, 1477727, 1169458, "accent1", m);
            SetDefaultPropertiesForVerticalAccentList(m._nodeCollection[2].ChildNodes[0], AutoShapeType.Rectangle, 661227, 4365711, 6397170, 935566, "lt1", m);
            // Title rectangles pass a null color, which makes the node overload clear both flags.
            // With y 442 and height 574097, the first one ends at 574539, one unit above the first
            // chevron band.
            SetDefaultPropertiesForVerticalAccentList(m._nodeCollection[0], AutoShapeType.Rectangle, 661227, 442, 6315075, 574097, null, m);
            SetDefaultPropertiesForVerticalAccentList(m._nodeCollection[1], AutoShapeType.Rectangle, 661227, 1837555, 6315075, 574097, null, m);
            SetDefaultPropertiesForVerticalAccentList(m._nodeCollection[2], AutoShapeType.Rectangle, 661227, 3674668, 6315075, 574097, null, m);
        }
        /// <summary>
        /// To Set default properties for vertical accent list.
        /// </summary>
        private static void SetDefaultPropertiesForVerticalAccentList(AutoShapeType m, int n, int o, int p, int q, string r, SmartArt s)
        {
            SmartArtShape t = new SmartArtShape(s);
            // Only chevrons get the adj guide; a rectangle passed to this overload gets no guides.
            if (m == AutoShapeType.Chevron)
            {
                t.GetGuideList().Add("adj", "val 70610");
            }

            SetShapeProperties(t, false, false, 0, n, o, p, q, m, false, true, true, r);
            // No node is involved, so every shape from this overload has no text and a key that
            // matches no node.
            s.DataModel.SmartArtShapeCollection.Add(Guid.NewGuid(), t);
        }
        /// <summary>
        /// To Set default properties for vertical accent list.
        /// </summary>
        private static void SetDefaultPropertiesForVerticalAccentList(ISmartArtNode m, AutoShapeType n, int o, int p, int q, int r, string s, SmartArt t)
        {
            SmartArtShape u = new SmartArtShape(t);
            bool v = true;
            bool w = true;
            // Both flags go false only for a rectangle with a null color, which is the title case.
            // The lt1 text rectangles keep both flags true.
            if (s == null && n == AutoShapeType.Rectangle)
            {
                v = false;
                w = false;
            }

            SetShapeProperties(u, false, false, 0, o, p, q, r, n, false, w, v, s);
            // Geometry is applied before the paragraph step here, whereas the other text helpers
            // in this file fill paragraphs first. No font color call follows on this path.
            Guid x = InitializeParagraphAndGenerateGuid(m, u);
            t.DataModel.SmartArtShapeCollection.Add(x, u);
        }
        /// <summary>
        /// Initializes the properties of default vertical chevron list.
        /// </summary>
        private static void InitializeDefaultPropertiesForVerticalChevronList(SmartArt m)
        {
            // Same guard as the other initializers; no shapes are created while _created is false.
            if (_created == false)
            {
                return;
            }

            // The chevron box is rotated 90 degrees about its centre. That centre is (676011,
            // 968815), so on screen it spans x 0 to about 1352022 and is 1931458 high.
            SetDefaultPropertiesForVerticalChevronList(m._nodeCollection[0], AutoShapeType.Chevron, -289718, 292805, 1931458, 1352020, "accent1", m);
            // The rotated RoundSameSideCornerRectangle has its centre at (4740009.5, 630810.5).
            // Its 6775979 height becomes a width running from x 1352020 to 8128000, so it starts
            // where the chevron ends. Its 1255447 width becomes a band from y about 3087 to
            // 1258534.
            SetDefaultPropertiesForVerticalChevronList(m._nodeCollection[0], AutoShapeType.RoundSameSideCornerRectangle, 4112286, -2757179, 1255447, 6775979, "lt1", m);
            SetDefaultPropertiesForVerticalChevronList(m._nodeCollection[1], AutoShapeType.Chevron, -289718, 2033323, 1931458, 1352020, "accent1", m);
            SetDefaultPropertiesForVerticalChevronList(m._nodeCollection[1], AutoShapeType.RoundSameSideCornerRectangle, 4112286, -1016661, 1255447, 6775979, "lt1", m);
            SetDefaultPropertiesForVerticalChevronList(m._nodeCollection[2], AutoShapeType.Chevron, -289718, 3773840, 1931458, 1352020, "accent1", m);
            SetDefaultPropertiesForVerticalChevronList(m._nodeCollection[2], AutoShapeType.RoundSameSideCornerRectangle, 4112286, 723856, 1255447, 6775979, "lt1", m);
        }
        /// <summary>
        /// To Set default properties for vertical chevron list.
        /// </summary>
        private static void SetDefaultPropertiesForVerticalChevronList(ISmartArtNode m, AutoShapeType n, int o, int p, int q, int r, string s, SmartArt t)
        {
            SmartArtShape u = new SmartArtShape(t);
            bool v = false;
            Guid w = Guid.NewGuid();
            // For the rounded bar, the text comes from the node's first two children and the key
            // from the first child. For the chevron, the text and key come from the node itself,
            // and only that case sets v.
            if (m != null)
            {
                SmartArtNode x = (SmartArtNode)m;
                if (n == AutoShapeType.RoundSameSideCornerRectangle)
                {
                    SmartArtNode y = (SmartArtNode)x.ChildNodes[0];
                    w = y.Id;
                    if (y.TextBody.Paragraphs.Count == 0)
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(y.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(y.TextBody.Paragraphs[0]);
                    }

                    (u.TextBody.Paragraphs[0] as Paragraph).NodeId = w;
                    y = (SmartArtNode)x.ChildNodes[1];
                    if (y.TextBody.Paragraphs.Count == 0)
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(y.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(y.TextBody.Paragraphs[0]);
                    }

                    (u.TextBody.Paragraphs[1] as Paragraph).NodeId = y.Id;
                }
                else
                {
                    w = x.Id;
                    if (x.TextBody.Paragraphs.Count == 0)
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(x.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((Paragraphs)u.TextBody.Paragraphs).Add(x.TextBody.Paragraphs[0]);
                    }

                    (u.TextBody.Paragraphs[0] as Paragraph).NodeId = w;
                    v = true;
                }
            }
            // The 5400000 rotation, 90 degrees, applies to both shape types, which is why the
            // boxes above are given in unrotated form.
            SetShapeProperties(u, false, false, 5400000, o, p, q, r, n, false, true, true,s );
            // The flag passed here is true only for the chevron carrying the node's own text.
            InitializeDefaultFontColor(u.TextBody, HorizontalAlignment.Center, v, 3800);
            t.DataModel.SmartArtShapeCollection.Add(w, u);
        }
        /// <summary>
        /// Initializes the properties of default vertical block list.
        /// </summary>
        private static void InitializeDefaultPropertiesForVerticalBlockList(SmartArt m)
        {
            if (_created == false)
            {
                return;
            }

            // The RoundSameSideCornerRectangle is rotated 90 degrees about its centre (5527039,
            // 875771). On screen it spans x 2926079 to 8127999, starting right after the
            // 2926080-wide rounded rectangle. It covers y 177271 to 1574271, inside that
            // rectangle's band of 2645 to 1748895.
            SetDefaultPropertiesForVerticalBlockList(m._nodeCollection[0], AutoShapeType.RoundSameSideCornerRectangle, 4828539, -1725189, 1397000, 5201920, m);
            SetDefaultPropertiesForVerticalBlockList(m._nodeCollection[0], AutoShapeType.RoundedRectangle, 0, 2645, 2926080, 1746250, m);
            SetDefaultPropertiesForVerticalBlockList(m._nodeCollection[1], AutoShapeType.RoundSameSideCornerRectangle, 4828539, 108373, 1397000, 5201920, m);
            SetDefaultPropertiesForVerticalBlockList(m._nodeCollection[1], AutoShapeType.RoundedRectangle, 0, 1836208, 2926080, 1746250, m);
            SetDefaultPropertiesForVerticalBlockList(m._nodeCollection[2], AutoShapeType.RoundSameSideCornerRectangle, 4828539, 1941936, 1397000, 5201920, m);
            SetDefaultPropertiesForVerticalBlockList(m._nodeCollection[2], AutoShapeType.RoundedRectangle, 0, 3669771, 2926080, 1746250, m);
        }
        /// <summary>
        /// To Set default properties for vertical block list.
        /// </summary>
        private static void SetDefaultPropertiesForVerticalBlockList(ISmartArtNode m, AutoShapeType n, int o, int p, int q, int r, SmartArt s)
        {
            SmartArtShape t = new SmartArtShape(s);
            Guid u = Guid.NewGuid();
            bool v = false;
            int w;
            // A null node leaves the fresh Guid as key and v false. Otherwise the bar takes the
            // first two children, keyed by the first child, and the rounded rectangle takes the
            // node's own text and id.
            if (m != null)
            {
                SmartArtNode x = (SmartArtNode)m;
                if (n == AutoShapeType.RoundSameSideCornerRectangle)
                {
                    SmartArtNode y = (SmartArtNode)x.ChildNodes[0];
                    u = y.Id;
                    if (y.TextBody.Paragraphs.Count == 0)
                    {
                        ((Paragraphs)t.TextBody.Paragraphs).Add(y.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((Paragraphs)t.TextBody.Paragraphs).Add(y.TextBody.Paragraphs[0]);
                    }

                    (t.TextBody.Paragraphs[0] as Paragraph).NodeId = u;
                    y = (SmartArtNode)x.ChildNodes[1];
                    // As with the other text lookups here, a non-empty child takes its first
                    // paragraph.
                    if (y.TextBody.Paragraphs.Count > 0)
                    {
                        ((Paragraphs)t.TextBody.Paragraphs).Add(y.TextBody.Paragraphs[0]);
                    }
                    else
                    {
                        ((Paragraphs)t.TextBody.Paragraphs).Add(y.TextBody.Paragraphs.Add());
                    }

                    (t.TextBody.Paragraphs[1] as Paragraph).NodeId = y.Id;
                }
                else
                {
                    u = x.Id;
                    if (x.TextBody.Paragraphs.Count == 0)
                    {
                        ((Paragraphs)t.TextBody.Paragraphs).Add(x.TextBody.Paragraphs.Add());
                    }
                    else
                    {
                        ((Paragraphs)t.TextBody.Paragraphs).Add(x.TextBody.Paragraphs[0]);
                    }

                    (t.TextBody.Paragraphs[0] as Paragraph).NodeId = u;
                    v = true;
                }
            }

            // The rotation is chosen by shape type alone: 5400000 for the bar and 0 for everything
            // else.
            w = 0;
            if (n == AutoShapeType.RoundSameSideCornerRectangle)
            {
                w = 5400000;
            }

            SetShapeProperties(t, false, false, w, o, p, q, r, n, false, true, true, "accent1");
            // The flag is true only on the rounded rectangle path that used the node's own text.
            InitializeDefaultFontColor(t.TextBody, HorizontalAlignment.Center, v, 6500);
            s.DataModel.SmartArtShapeCollection.Add(u, t);
        }
        /// <summary>
        /// To Initialize the properties for default titled picture accent list.
        /// </summary>
        private static void InitializeDefaultPropertiesForTitledPictureAccentList(SmartArt m)
        {
            if (_created == false)
            {
                return;
            }

            // The first node's text fills a full-width 8128000 title bar. Two rows follow, each
            // with a 1354666-square picture placeholder at x 0, given no node, and a text box for
            // one child. The text box starts at x 1435946, leaving an 81280 gap after the square.
            SetDefaultPropertiesForTitledPictureAccentList(m.Nodes[0], 0, 474133, 8128000, 1354666, m);
            SetDefaultPropertiesForTitledPictureAccentList(null, 0, 2072640, 1354666, 1354666, m);
            // Uses the public Nodes collection, and both rows draw from the first node's two
            // children, so that node must have at least two children.
            SetDefaultPropertiesForTitledPictureAccentList(m.Nodes[0].ChildNodes[0], 1435946, 2072640, 6692053, 1354666, m);
            SetDefaultPropertiesForTitledPictureAccentList(null, 0, 3589866, 1354666, 1354666, m);
            SetDefaultPropertiesForTitledPictureAccentList(m.Nodes[0].ChildNodes[1], 1435946, 3589866, 6692053, 1354666, m);
        }
        /// <summary>
        /// To Set default properties for titled picture accent list.
        /// </summary>
        private static void SetDefaultPropertiesForTitledPictureAccentList(ISmartArtNode m, int n, int o, int p, int q, SmartArt r)
        {
            SmartArtShape s = new SmartArtShape(r);
            int t = 0;
            // t is always 0, so these rounded rectangles are never rotated.
            SetShapeProperties(s, false, false, t, n, o, p, q, AutoShapeType.RoundedRectangle, false, true, true, "accent1");
            // Placeholder calls pass the null node straight to InitializeParagraphAndGenerateGuid,
            // and its returned Guid is still used as the collection key.
            Guid u = InitializeParagraphAndGenerateGuid(m, s);
            // Only shapes backed by a node get the default font color; picture placeholders skip
            // it.
            if (m != null)
            {
                InitializeDefaultFontColor(s.TextBody, HorizontalAlignment.Center, true, 6500);
            }
            r.DataModel.SmartArtShapeCollection.Add(u, s);
        }
        /// <summary>
        /// Initializes the default vertical picture accent list smart art shapes.
        /// </summary>
        private static void InitializeDefaultPropertiesForVerticalPictureAccentList(SmartArt m)
        {
            if (_created == false)
            {
                return;
            }

            // Each row pairs a node's pentagon with a node-less oval. The oval runs from x 985182
            // to 2490211, and the pentagon starts at 1737697. The overlap is 752514, about half
            // the oval's width, and both share the row's y and 1505029 height.
            SetDefaultPropertiesForVerticalPictureAccentList(m._nodeCollection[0], AutoShapeType.Pentagon, 1737697, 2526, 5405120, 1505029, m);
            SetDefaultPropertiesForVerticalPictureAccentList(null, AutoShapeType.Oval, 985182, 2526, 1505029, 1505029, m);
            SetDefaultPropertiesForVerticalPictureAccentList(m._nodeCollection[1], AutoShapeType.Pentagon, 1737697, 1956818, 5405120, 1505029, m);
            SetDefaultPropertiesForVerticalPictureAccentList(null, AutoShapeType.Oval, 985182, 1956818, 1505029, 1505029, m);
            SetDefaultPropertiesForVerticalPictureAccentList(m._nodeCollection[2], AutoShapeType.Pentagon, 1737697, 3911110, 5405120, 1505029, m);
            SetDefaultPropertiesForVerticalPictureAccentList(null, AutoShapeType.Oval, 985182, 3911110, 1505029, 1505029, m);
        }

        /// <summary>
        /// To Set default properties for vertical picture accent list.
        /// </summary>
        private static void SetDefaultPropertiesForVerticalPictureAccentList(ISmartArtNode m, AutoShapeType n, int o, int p, int q, int r, SmartArt s)
        {
            SmartArtShape t = new SmartArtShape(s);
            int u = 0;
            // Only pentagons turn 180 degrees (10800000); ovals stay at 0.
            if (n == AutoShapeType.Pentagon)
            {
                u = 10800000;
            }

            SetShapeProperties(t, false, false, u, o, p, q, r, n, false, true, true, "accent1");
            Guid v = InitializeParagraphAndGenerateGuid(m, t);
            // Ovals are passed a null node, so they get no font color step.
            if (m != null)
            {
                InitializeDefaultFontColor(t.TextBody, HorizontalAlignment.Center, true, 6500);
            }

            s.DataModel.SmartArtShapeCollection.Add(v, t);
        }
        /// <summary>
        /// Initializes the default alternating picture blocks smart art shapes.
        /// </summary>
        private static void InitializeDefaultPropertiesForAlternatingPictureBlocks(SmartArt m)
        {
            if (_created == false)
            {
                return;
            }

            // Text block and picture swap sides from row to row. In row 0 the picture spans
            // 1381124 to 2990849 and the text 3151822 to 6746874. In row 1 the text spans 1381124
            // to 4976176 and the picture 5137150 to 6746875. Each row has a gap of about 160973.
            SetDefaultPropertiesForAlternatingPictureBlocks(m._nodeCollection[0], 3151822, 2068, 3595052, 1625984, m);
            SetDefaultPropertiesForAlternatingPictureBlocks(null, 1381124, 2068, 1609725, 1625984, m);
            SetDefaultPropertiesForAlternatingPictureBlocks(m._nodeCollection[1], 1381124, 1896341, 3595052, 1625984, m);
            SetDefaultPropertiesForAlternatingPictureBlocks(null, 5137150, 1896341, 1609725, 1625984, m);
            SetDefaultPropertiesForAlternatingPictureBlocks(m._nodeCollection[2], 3151822, 3790613, 3595052, 1625984, m);
            SetDefaultPropertiesForAlternatingPictureBlocks(null, 1381124, 3790613, 1609725, 1625984, m);
        }
        /// <summary>
        /// To Set default properties for alternating picture blocks.
        /// </summary>
        private static void SetDefaultPropertiesForAlternatingPictureBlocks(ISmartArtNode m, int n, int o, int p, int q, SmartArt r)
        {
            SmartArtShape s = new SmartArtShape(r);
            // Every block, text or picture, receives the same adj guide.
            s.GetGuideList().Add("adj", "val 10000");
            SetShapeProperties(s, false, false, 0, n, o, p, q, AutoShapeType.Rectangle, false, true, true, "accent1");
            Guid t = InitializeParagraphAndGenerateGuid(m, s);
            if (m != null)
            {
                InitializeDefaultFontColor(s.TextBody, HorizontalAlignment.Center, true, 6500);
            }

            // Keyed by whatever InitializeParagraphAndGenerateGuid returned, including for the
            // null picture blocks.
            r.DataModel.SmartArtShapeCollection.Add(t, s);
        }
        /// <summary>
        /// Initializes the default vertical picture list shapes.
        /// </summary>
        private static void InitializeDefaultPropertiesForVerticalPictureList(SmartArt m)
        {
            if (_created == false)
            {
                return;
            }

            // Each parent bar is 8128000 by 1693333. Its picture sits inset 169333 in both x and
            // y; for example, row 1 is at 1862666 + 169333 = 2032000. The picture height of
            // 1354666 leaves about 169333 of margin below as well.
            SetDefaultPropertiesForVerticalPictureList(m._nodeCollection[0], 0, 0, 8128000, 1693333, "ParentShape", m);
            SetDefaultPropertiesForVerticalPictureList(null, 169333, 169333, 1625600, 1354666, "PictureShape", m);
            SetDefaultPropertiesForVerticalPictureList(m._nodeCollection[1], 0, 1862666, 8128000, 1693333, "ParentShape", m);
            SetDefaultPropertiesForVerticalPictureList(null, 169333, 2032000, 1625600, 1354666, "PictureShape", m);
            SetDefaultPropertiesForVerticalPictureList(m._nodeCollection[2], 0, 3725333, 8128000, 1693333, "ParentShape", m);
            SetDefaultPropertiesForVerticalPictureList(null, 169333, 3894666, 1625600, 1354666, "PictureShape", m);
        }
        /// <summary>
        /// To Set default properties for vertical picture list.
        /// </summary>
        private static void SetDefaultPropertiesForVerticalPictureList(ISmartArtNode m, int n, int o, int p, int q, string r, SmartArt s)
        {
            SmartArtShape t = new SmartArtShape(s);
            Guid u = Guid.NewGuid();
            bool v = false;
            // With a node, the bar holds three paragraphs, from the node and its first two
            // children, and is keyed by the node's id. A null node, the picture case, leaves it
            // empty with a fresh key and v false.
            if (m != null)
            {
                SmartArtNode w = (SmartArtNode)m;
                u = w.Id;
                if (w.TextBody.Paragraphs.Count == 0)
                {
                    ((Paragraphs)t.TextBody.Paragraphs).Add(w.TextBody.Paragraphs.Add());
                }
                else
                {
                    ((Paragraphs)t.TextBody.Paragraphs).Add(w.TextBody.Paragraphs[0]);
                }

                (t.TextBody.Paragraphs[0] as Paragraph).NodeId = u;
                SmartArtNode x = (SmartArtNode)w.ChildNodes[0];
                // Same pattern as the block list: any non-empty first child yields its first
                // paragraph.
                if (x.TextBody.Paragraphs.Count > 0)
                {
                    ((Paragraphs)t.TextBody.Paragraphs).Add(x.TextBody.Paragraphs[0]);
                }
                else
                {
                    ((Paragraphs)t.TextBody.Paragraphs).Add(x.TextBody.Paragraphs.Add());
                }

                (t.TextBody.Paragraphs[1] as Paragraph).NodeId = x.Id;
                x = (SmartArtNode)w.ChildNodes[1];
                // A non-empty second child yields its first paragraph.
                if (x.TextBody.Paragraphs.Count > 0)
                {
                    ((Paragraphs)t.TextBody.Paragraphs).Add(x.TextBody.Paragraphs[0]);
                }
                else
                {
                    ((Paragraphs)t.TextBody.Paragraphs).Add(x.TextBody.Paragraphs.Add());
                }

                (t.TextBody.Paragraphs[2] as Paragraph).NodeId = x.Id;
                v = true;
            }
            // The guide is added to both parent bars and picture shapes.
            t.GetGuideList().Add("adj", "val 10000");
            // This SetShapeProperties call takes an extra trailing argument, r, which is
            // "ParentShape" or "PictureShape" in the initializer.
            SetShapeProperties(t, false, false, 0, n, o, p, q, AutoShapeType.RoundedRectangle, false, true, true, "accent1", r);
            // Text is left-aligned, and the flag is true only for bars built from a node.
            InitializeDefaultFontColor(t.TextBody, HorizontalAlignment.Left, v, 3300);
            s.DataModel.SmartArtShapeCollection.Add(u, t);
        }
        #endregion
        }
}

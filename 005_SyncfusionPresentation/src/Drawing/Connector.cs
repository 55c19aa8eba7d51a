using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Presentation.SlideImplementation;
using System.Text.RegularExpressions;
using System.Linq;

namespace Syncfusion.Presentation.Drawing
{
    /// <summary>
    /// Represents the connector shapes in Slides
    /// </summary>
    internal partial class Connector : Shape, ISlideItem, IShape
    {
        #region Private Fields

        ConnectorType _type;
        int _beginConnectedShapeId = -1;
        int _beginConnectionSiteIndex = -1;
        int _endConnectedShapeId = -1;
        int _endConnectionSiteIndex = -1;
        bool _isChanged = false;
        PointF _runPoint;

        #endregion

        #region Constructor

        internal Connector(Drawing.ShapeType m, BaseSlide slide)
            : base(Syncfusion.Presentation.ShapeType.CxnSp, slide)
        {
        }
        #endregion

        #region Properties

        #region Internal Properties

        internal PointF RunPoint
        {
            get { return _runPoint; }
            set { _runPoint = value; }
        }

        /// <summary>
        /// This is true only while the stored begin id resolves to a shape on this slide.
        /// </summary>
        internal bool BeginConnected
        {
            get { return ((BeginConnectedShape != null) ? true : false); }
        }

        public IShape BeginConnectedShape
        {
            get
            {
                // An id of -1 means no shape is attached. The shape is looked up by id on every
                // call, so if no shape with this id is on the slide, the end counts as
                // unconnected.
                if (_beginConnectedShapeId != -1)
                    return BaseSlide.GetShapeWithId(BaseSlide.Shapes as Shapes, _beginConnectedShapeId);
                else
                    return null;
            }
        }

        internal int BeginConnectionSiteIndex
        {
            set
            {
                _beginConnectionSiteIndex = value;
            }
        }

        /// <summary>
        /// This is true only while the stored end id resolves to a shape on this slide.
        /// </summary>
        internal bool EndConnected
        {
            get { return ((EndConnectedShape != null) ? true : false); }
        }

        public IShape EndConnectedShape
        {
            get
            {
                if (_endConnectedShapeId != -1)
                    return BaseSlide.GetShapeWithId(BaseSlide.Shapes as Shapes, _endConnectedShapeId);
                else
                    return null;
            }
        }

        internal int EndConnectionSiteIndex
        {
            set
            {
                _endConnectionSiteIndex = value;
            }
        }

        public ConnectorType Type
        {
            get
            {
                return _type;
            }
        }

        internal bool IsChanged
        {
            get { return _isChanged; }
            set { _isChanged = value; }
        }
        #endregion

        #endregion

        #region Methods

        public void Update()
        {
            // A connector with neither end attached is left as it is, and IsChanged is not reset
            // for it.
            if (BeginConnected || EndConnected)
            {
                // If Connector is connected to any other shapes, the X,Y,CX,and CY properties of the connector will be updated with the connected shape's new X,Y coordinates.
                // During this process the connection site will be considerd as anchor reference and shift the anchor point based on connector top and left properties.
                ShapeGuide.Clear();

                PointF anchorA = new PointF();
                PointF anchorB = new PointF();

                if (BeginConnected && EndConnected)
                {
                    /* If both begin and end shape are added then retrieve the anchor point */
                    anchorA = GetPositionsWithConnectionSite(BeginConnectedShape, _beginConnectionSiteIndex);
                    anchorB = GetPositionsWithConnectionSite(this.EndConnectedShape, _endConnectionSiteIndex);
                }
                else
                {
                    //When only one of the shapes is connected, the other end is taken from the connector bounds.
                    GetXYFromBounds(this, ref anchorA, ref anchorB);
                    // The bounds supply both ends first. Only the attached end is then
                    // overwritten, so the free end stays where the connector currently places it.
                    if (BeginConnected)
                    {
                        anchorA = GetPositionsWithConnectionSite(BeginConnectedShape, _beginConnectionSiteIndex);
                    }

                    if (EndConnected)
                    {
                        anchorB = GetPositionsWithConnectionSite(this.EndConnectedShape, _endConnectionSiteIndex);
                    }
                }

                // Rotation and flip are applied after the connection-site position is taken. The
                // site position is computed on the unrotated shape frame, and this step moves it
                // to where the shape is actually drawn.
                if (BeginConnected)
                {
                    UpdateRotationAndFlip(BeginConnectedShape as Shape, ref anchorA);
                }

                if (EndConnected)
                {
                    UpdateRotationAndFlip(this.EndConnectedShape as Shape, ref anchorB);
                }

                /// Straight connector, we are updating start(X, Y) and size (CX, CY) of the connector directly. 
                if (_type == ConnectorType.Straight)
                {
                    // A straight connector needs only its two end points. The bounding box and
                    // flips fully describe the line.
                    UpdateConnectorBounds(this, anchorA.X, anchorA.Y, anchorB.X, anchorB.Y);
                }
                /// Elbow/Curve connector if shape has more than 2 anchor points, we are creating bends points and update the connector. 
                else if (_type == ConnectorType.Elbow || _type == ConnectorType.Curve)
                {
                    // This is called before the count check because the number of bend points
                    // decides which bounds update applies.
                    List<PointF> endPoints = GetBentPoints(anchorA, anchorB);

                    /// Elbow/Curve connector if shape has 2 anchor points, we are updating start(X, Y) and size (CX, CY) of the connector directly. 
                    if (endPoints.Count == 2 || endPoints.Count == 1 || (BeginConnected && !EndConnected || !BeginConnected && EndConnected))
                    {
                        UpdateConnectorBounds(this, anchorA.X, anchorA.Y, anchorB.X, anchorB.Y);
                    }
                    else
                    {
                        /// Bends points of the connector will be set here, and the connector bounds is updated
                        /// based on the bends points.
                        UpdateElbowConnectorBounds(this, anchorA.X, anchorA.Y, anchorB.X, anchorB.Y, endPoints);
                    }
                }
                // The flag is cleared only after the bounds have been rewritten from the attached
                // shapes.
                IsChanged = false;
            }
        }

        /// <summary>
        /// Sets the ID of the connectable shape at the start of the connector.
        /// </summary>
        /// <param name="beginShapeId">The ID of the shape to be set at the start.</param>
        internal void SetBeginShapeId(int beginShapeId)
        {
            _beginConnectedShapeId = beginShapeId;
        }
        /// <summary>
        /// Sets the ID of the connectable shape at the end of the connector.
        /// </summary>
        /// <param name="endShapeId">The ID of the shape to be set at the end.</param>
        internal void SetEndShapeId(int endShapeId)
        {
            _endConnectedShapeId = endShapeId;
        }

        /// <summary>
        /// Update connector bounds by Rotation and Flip
        /// </summary>
        internal void UpdateRotationAndFlip(Shape shape, ref PointF anchorA)
        {
            // This only runs when the shape itself or one of its groups is rotated or flipped.
            // Otherwise the site position is already final, and the anchor is returned unchanged.
            if (shape.Rotation != 0 || shape.ShapeFrame.FlipHorizontal || shape.ShapeFrame.FlipVertical ||
                (shape.Group != null && (shape.IsGroupFlipV(shape.Group) || shape.IsGroupFlipH(shape.Group))))                                                                                                                                                              
            {
                double shapeRotation = shape.Rotation;
                float left = (float)shape.Left;
                float top = (float)shape.Top;
                float width = (float)shape.Width;
                float height = (float)shape.Height;

                PointF shapeCenter = new PointF(left + width / 2, top + height / 2);
                // The anchor is turned into polar form around the shape centre. The angle is in
                // degrees from Atan2, and the length is the distance to the centre. The flips then
                // mirror this angle, the shape rotation is added, and the point is rebuilt at the
                // same distance. For example, an anchor 50 to the right of centre has angle 0. A
                // horizontal flip makes it 180, and a rotation of 90 brings it to 270, still 50
                // from the centre.
                double angle = Math.Atan2(anchorA.Y - shapeCenter.Y, anchorA.X - shapeCenter.X) * 180 / Math.PI;
                double length = Math.Sqrt(Math.Pow((anchorA.X - shapeCenter.X), 2) + Math.Pow((anchorA.Y - shapeCenter.Y), 2));

                if (shape.Group == null)
                {
                    /// If the shape is not grouped, update rotation based on shape rotation and flip type.
                    if (shape.ShapeFrame.FlipVertical)
                        angle = 360 - angle;
                    if (shape.ShapeFrame.FlipHorizontal)
                        angle = 180 - angle;
                }
                else
                {
                    /// If the shape is grouped, calculate shape group flip count, and calculate the rotation based on the count
                    int flipVCount = shape.GetFlipVCount(shape.Group, (shape.ShapeFrame.FlipVertical) ? 1 : 0);
                    int flipHCount = shape.GetFlipHCount(shape.Group, (shape.ShapeFrame.FlipHorizontal) ? 1 : 0);
                    // Only the parity of the flip counts matters. Two vertical flips, one on the
                    // shape and one on its group, cancel out and leave the angle unchanged.
                    bool isFlipV = flipVCount % 2 != 0;
                    bool isFlipH = flipHCount % 2 != 0;
                    if (isFlipV)
                        angle = 360 - angle;
                    if (isFlipH)
                        angle = 180 - angle;
                }
                shapeRotation = shapeRotation + angle;
                /// Update the anchor point with the rotated value
                PointF anchor = Transform(shapeCenter, length, shapeRotation);
                anchorA = anchor;
            }
        }

        /// <summary>
        /// Get X, Y from Connector bounds
        /// </summary>
        internal void GetXYFromBounds(Connector connector, ref PointF PointA, ref PointF PointB)
        {
            float left = (float)connector.Left;
            float top = (float)connector.Top;
            float width = (float)connector.Width;
            float height = (float)connector.Height;

            bool flipV = connector.ShapeFrame.FlipVertical;
            // This is the inverse of UpdateConnectorBounds. A horizontal flip means the begin
            // point sits on the right edge, and a vertical flip means it sits on the bottom edge.
            if (connector.ShapeFrame.FlipHorizontal)
            {
                PointB.X = left;
                PointA.X = width + PointB.X;
            }
            else
            {
                PointA.X = left;
                PointB.X = width + PointA.X;
            }
            if (flipV)
            {
                PointB.Y = top;
                PointA.Y = height + PointB.Y;
            }
            else
            {
                PointA.Y = top;
                PointB.Y = height + PointA.Y;
            }
        }

        /// <summary>
        /// Set Connector bounds related properties from the left, top, width, and height
        /// </summary>
        internal void UpdateConnectorBounds(Connector connector, float x1, float y1, float x2, float y2)
        {
            float x = 0f, y = 0f, cx = 0f, cy = 0f;
            bool flipV = false, flipH = false;
            int X = -1;

            /// Update X property for the connector
            if (x1 <= x2)
            {
                x = x1;
                cx = x2 - x1;
            }
            else
            {
                x = x2;
                cx = x1 - x2;
                flipH = true;
            }
            /// Update Y property for the connector
            if (y1 <= y2)
            {
                y = y1;
                cy = y2 - y1;
            }
            else
            {
                y = y2;
                cy = y1 - y2;
                flipV = true;
            }

            /// Update the left, top , width , height based on the above properties.
            long left = Helper.PointToEmuLong(x);
            long top = Helper.PointToEmuLong(y);
            long width = Helper.PointToEmuLong(cx);
            long height = Helper.PointToEmuLong(cy);
            connector.ShapeFrame.SetAnchor(flipV, flipH, X, left, top, width, height);
        }
        #endregion
    }
}

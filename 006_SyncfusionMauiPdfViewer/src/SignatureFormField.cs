using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Parsing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Class for maintaining the Signature form fields
    /// </summary>
    public class SignatureFormField : FormField
    {
        #region Fields
        
        /// <summary>
        /// Backing value for Signature; SetSignature assigns it without raising a change event.
        /// </summary>
        object? signature;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the associated annotation of the signature field, which may have a value even after setting the signature to <c>null</c>.
        /// </summary>
        internal object? AssociatedSignature { get; private set; }

        /// <summary>
        /// Gets or sets the signature object for the signature field.
        /// </summary>
        /// <remarks>
        ///  It can be either an ink annotation or a stamp annotation.
        /// </remarks>
        /// <example>
        /// This example shows how to set the signature annotation to the signature field.
        /// <code lang="XAML">
        /// <![CDATA[
        /// <syncfusion:SfPdfViewer x:Name="pdfViewer"
        ///                         DocumentLoaded="OnPdfViewer_DocumentLoaded">                          
        /// </syncfusion:SfPdfViewer>
        /// 
        /// ]]>
        /// </code>                        
        /// </example>
        public object? Signature
        {
            get
            {
                return signature;
            }
            set
            {
                // Read only fields ignore assignment, including clearing it to null.
                if (signature != value && ReadOnly == false)
                {
                    var oldValue = signature;
                    //Setting signature null to reset the signature field
                    if (value == null)
                    {
                        // Clearing the signature drops the form field flag on the old annotation
                        // so it stops being tied to this field.
                        if (signature is InkAnnotation inkAnnotation)
                            inkAnnotation.IsFormFieldSignature = false;
                        else if (signature is StampAnnotation stampAnnotation)
                            stampAnnotation.IsFormFieldSignature = false;
                    }

                    signature = value;
                    if (signature != null)
                    {
                        //Holding the recently assigned signature value, even if the signature is set to null.
                        AssociatedSignature = value;
                        if (signature is InkAnnotation inkAnnotation)
                        {
                            inkAnnotation.IsSignature = true;
                            inkAnnotation.IsFormFieldSignature = true;
                            // Ink points are rewritten in place when assigned to fit the first
                            // widget's box.
                            ScalePointsToFitSignatureField();
                        }
                        else if (signature is StampAnnotation stampAnnotation)
                        {
                            stampAnnotation.IsSignature = true;
                            stampAnnotation.IsCustomStamp = true;
                            stampAnnotation.IsFormFieldSignature = true;
                            // A stamp is scaled once its view gets a size, since its bounding box
                            // may not be known yet.
                            if (stampAnnotation.View != null)
                                stampAnnotation.View.SizeChanged += StampView_SizeChanged;
                        }


                    }
                    OnPropertyChanged(nameof(Signature), oldValue, signature);
                }
            }
        }

        private void StampView_SizeChanged(object? sender, EventArgs e)
        {
            var stampAnnotation = (signature as StampAnnotation);

            // Only a stamp still at the origin is scaled, so a stamp already placed keeps its
            // position.
            if (stampAnnotation != null && stampAnnotation.Bounds.Location.IsEmpty)
                ScaleStampSignatureToFitSiagntureField();

        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Set the signature object for both the main and associated signature.
        /// </summary>
        /// <param name="annotation">The annotation added to the signature field.</param>
        internal void SetSignature(Annotation annotation)
        {
            // Sets both values directly, with no flags, scaling or change event, unlike the
            // Signature setter.
            signature = annotation;
            AssociatedSignature = annotation;
        }
        #endregion

        #region Constructor
        internal SignatureFormField(PdfLoadedSignatureField field, int index) : base(field, index)
        {
            // A field with no item entries gets one widget from the field bounds and the
            // constructor's page index.
            if (field.Items.Count == 0)
            {
                var bounds = new RectF(field.Bounds.X, field.Bounds.Y, field.Bounds.Width, field.Bounds.Height);
                bounds = (RectF)ConversionUtil.AdjustForRotation(field.Page!.Size.Width, field.Page.Size.Height, field.Page.Rotation, bounds);
                FormWidget formWidget = new FormWidget(this, bounds, index)
                {
                    BorderColor = new Color(field.BorderColor.R, field.BorderColor.G, field.BorderColor.B, field.BorderColor.A),
                    BorderWidth = field.BorderWidth,
                };
                FormWidgets.Add(formWidget);
            }
            else
            {
                foreach (PdfLoadedSignatureItem item in field.Items)
                {
                    var bounds = new RectF(item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height);
                    bounds = (RectF)ConversionUtil.AdjustForRotation(item.Page!.Size.Width, item.Page.Size.Height, item.Page.Rotation, bounds);
                    FormWidget formWidget = new FormWidget(this, bounds, item.PageIndex)
                    {
                        BorderColor = new Color(field.BorderColor.R, field.BorderColor.G, field.BorderColor.B, field.BorderColor.A),
                        BorderWidth = item.BorderWidth,
                    };
                    FormWidgets.Add(formWidget);
                }
            }
            // Listens to its own change events to pass read only state to the attached annotation.
            PropertyChanged += SignatureFormField_PropertyChanged;
        }

        private void SignatureFormField_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // ReadOnly has no setter in these classes and nothing here raises this name, so the
            // branch runs only if another path raises it.
            if(e.PropertyName == nameof(ReadOnly))
            {
                var inkAnnotation = Signature as InkAnnotation;
                if(inkAnnotation != null)
                {
                    inkAnnotation.IsOnReadOnlySignatureField = ReadOnly;
                }
                else
                {
                    var stamp = Signature as StampAnnotation;

                    if(stamp != null)
                    {
                        stamp.IsOnReadOnlySignatureField = ReadOnly;
                    }
                }
            }
        }

        #endregion

        #region Reset
        internal override void Reset()
        {
            base.Reset();

            //reset signature field
            Signature = null;
        }
        #endregion

        #region Signature

        /// <summary>
        /// Fits the ink strokes inside the first widget, keeping the aspect ratio and centring on
        /// the spare axis.
        /// </summary>
        private void ScalePointsToFitSignatureField()
        {
            var inkAnnotation = Signature as InkAnnotation;

            if (inkAnnotation != null)
            {
                // Create a new list to store the scaled points
                List<List<float>> scaledPoints = new List<List<float>>();

                // Calculate the minimum and maximum values for X and Y coordinates
                float minX = inkAnnotation.PointsCollection.SelectMany(list => list.Where((x, index) => index % 2 == 0)).Min();
                // Points are stored as x,y pairs, so even positions are X and odd positions are Y.
                // An empty collection throws here.
                float minY = inkAnnotation.PointsCollection.SelectMany(list => list.Where((y, index) => index % 2 != 0)).Min();
                float maxX = inkAnnotation.PointsCollection.SelectMany(list => list.Where((x, index) => index % 2 == 0)).Max();
                float maxY = inkAnnotation.PointsCollection.SelectMany(list => list.Where((y, index) => index % 2 != 0)).Max();

                // Subtract to normalize the x and y co-ordinates
                foreach (List<float> list in inkAnnotation.PointsCollection)
                {
                    for (int i = 0; i < list.Count; i += 2)
                    {
                        // Moves the drawing so its top left sits at 0,0; contentRect below depends
                        // on this.
                        list[i] -= minX;
                        list[i + 1] -= minY;
                    }
                }

                // Create a Rect object with the dimensions of the scaled content
                Rect contentRect = new Rect(0.0f, 0.0f, maxX - minX, maxY - minY);
                Rect rect = (Rect)FormWidgets[0].Bounds;

                // Despite the names, this is the field's ratio and the next is the drawing's. A
                // single point or a straight line gives a zero size and a zero or infinite ratio.
                float contentAspectRatio = (float)(rect.Width / rect.Height);
                float drawingAspectRatio = (float)(contentRect.Width / contentRect.Height);
                double x = 0, y = 0;
                double scaledWidth = 0, scaledHeight = 0;

                // A field wider than the drawing fits by height. For example, a 200x50 field (4.0)
                // and a 100x50 drawing (2.0) give 100x50 centred at X+50.
                if (contentAspectRatio > drawingAspectRatio)
                {
                    scaledHeight = rect.Height;
                    scaledWidth = rect.Height * drawingAspectRatio;
                    y = rect.Y;
                    x = rect.X + (rect.Width - scaledWidth) / 2;
                }
                else
                {
                    scaledWidth = rect.Width;
                    scaledHeight = rect.Width / drawingAspectRatio;
                    x = rect.X;
                    y = rect.Y + (rect.Height - scaledHeight) / 2;
                }

                // Create a Rect object with the dimensions of the destination rectangle
                Rect destinationRect = new Rect(x + 0.5, y + 0.5, scaledWidth - 1, scaledHeight - 1);

                // Calculate the scaling factor to apply to the X and Y coordinates
                float xScale = (float)(destinationRect.Width / contentRect.Width);
                // Both scales come out equal because the box keeps the drawing's aspect ratio.
                float yScale = (float)(destinationRect.Height / contentRect.Height);

                for (int points = 0; points < inkAnnotation.PointsCollection.Count; points++)
                {
                    List<float> list = inkAnnotation.PointsCollection[points];
                    List<float> adjustedList = new List<float>();

                    for (int i = 0; i < list.Count; i += 2)
                    {
                        // Scale the X and Y coordinates
                        float xCoordinate = (float)((list[i] - contentRect.X) * xScale + destinationRect.X);
                        float yCoordinate = (float)((list[i + 1] - contentRect.Y) * yScale + destinationRect.Y);

                        // Add the scaled points to the list
                        adjustedList.Add(xCoordinate);
                        adjustedList.Add(yCoordinate);
                    }

                    scaledPoints.Add(adjustedList);
                }

                // Update the points collection with the new scaled points
                inkAnnotation.PointsCollection = scaledPoints;
            }
        }

        private void ScaleStampSignatureToFitSiagntureField()
        {
            var stampAnnotation = Signature as StampAnnotation;

            if (stampAnnotation != null)
            {
                // Create a Rect object with the dimensions of the scaled content
                Rect contentRect = new Rect(0.0f, 0.0f, stampAnnotation.BoundingBox.Width, stampAnnotation.BoundingBox.Height);


                Rect rect = (Rect)FormWidgets[0].Bounds;

                float contentAspectRatio = (float)(rect.Width / rect.Height);
                float drawingAspectRatio = (float)(contentRect.Width / contentRect.Height);
                double x = 0, y = 0;
                double scaledWidth = 0;
                double scaledHeight = 0;

                if (contentAspectRatio > drawingAspectRatio)
                {
                    scaledHeight = rect.Height;
                    scaledWidth = rect.Height * drawingAspectRatio;
                    y = rect.Y;
                    x = rect.X + (rect.Width - scaledWidth) / 2;
                }
                else
                {
                    scaledWidth = rect.Width;
                    scaledHeight = rect.Width / drawingAspectRatio;
                    x = rect.X;
                    y = rect.Y + (rect.Height - scaledHeight) / 2;
                }
                // Uses the same fit as ink strokes; for example a 60x60 stamp in a 120x40 field
                // fills 40x40 centred at X+40, then the half point inset gives 39x39.
                stampAnnotation.SignatureBounds = new RectF((float)(x + 0.5), (float)(y + 0.5), (float)(scaledWidth - 1), (float)(scaledHeight - 1));
            }
        }
        #endregion
    }
}

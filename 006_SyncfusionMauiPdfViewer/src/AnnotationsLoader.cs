/*
 * Turns the annotations, form fields, links and custom bookmarks of a loaded PDF document into
 * viewer models, and writes edits to those models back into the document when it is saved, printed
 * or exported. Pages are parsed lazily: RenderAnnotations calls LoadAnnotations, which uses
 * CreateExistingAnnotation to build Annotation objects. Two page-number lists record which pages
 * are being parsed and which are done. A dictionary from each Annotation to its PdfAnnotation lets
 * SaveAnnotations update the annotations already in the file, lets deleted ones be removed, and
 * lets imports skip annotations that are already known. The save, print and export paths first
 * write form fields and annotations into either the manager's document or a reloaded in-memory
 * copy, then serialize the result. SetDocumentManager has to run before most operations do
 * anything. Unload empties the state so it can be reused, while Dispose also drops the collections
 * and event subscribers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Annotations;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer.Helpers;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Parsing;
using Syncfusion.Pdf.Primitives;
using Syncfusion.Pdf.Security;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// This class represents the loading of the annotations.
    /// </summary>
    internal class AnnotationsLoader : INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Set only through SetDocumentManager, which ignores null, and cleared only by Dispose. It
        /// supplies the loaded document, password, page count and page size multiplier. While it is
        /// null, saving, exporting, importing and lazy page parsing quietly do nothing.
        /// </summary>
        private PdfDocumentManager? documentManager;
        private AnnotationMode annotationMode;
        private PageLayoutMode pageLayoutMode;
        /// <summary>
        /// True only while SaveDocumentForPrinting runs SaveAnnotations. It makes SaveAnnotations
        /// write into the copy held in pdfLoadedDocument, and it is passed to SaveToPage as the
        /// printing argument.
        /// </summary>
        private bool isPrinting = false;
        /// <summary>
        /// Set by Save when any annotation or form field asks to be flattened. While it is true,
        /// SaveAnnotations writes into the pdfLoadedDocument copy instead of the manager's
        /// document. Save resets it at the end, and so do Unload and Dispose.
        /// </summary>
        private bool isFlattenRequiredOnSave = false;
        /// <summary>
        /// PDF annotations queued for deletion by UpdateRemovedAnnotationCollection. They are taken
        /// off their pages at the end of SaveAnnotations, and the list is then emptied.
        /// </summary>
        private List<PdfAnnotation>? removedPdfAnnotations;
        /// <summary>
        /// PDF annotations that CreateExistingAnnotation met but could not turn into a model type.
        /// They are not shown in the viewer, but each save gives them the print flag and an
        /// appearance.
        /// </summary>
        private List<PdfAnnotation>? unsupportedPdfAnnotations;
        /// <summary>
        /// Temporary copy of the document, reloaded from memory for flattening saves and for
        /// printing, so those changes never reach the document the viewer keeps open.
        /// </summary>
        private PdfLoadedDocument? pdfLoadedDocument;
        private bool setDocumentLinkNavigation;
        private bool setHyperlinkNavigation;
        /// <summary>
        /// Maps each model annotation to the PDF annotation it was read from, or to the one its
        /// first save created. Later saves update that PDF annotation instead of adding another.
        /// Deletions look up their page through it by value. Imports compare against its
        /// dictionaries to skip annotations that are already known.
        /// </summary>
        private Dictionary<Annotation, PdfAnnotation>? PdfAnnotationMap = new Dictionary<Annotation, PdfAnnotation>();
        /// <summary>
        /// A page number sits in the parsing list only while LoadAnnotations works on that page,
        /// and then moves to this list. When this list holds every page, RenderAnnotations switches
        /// to its filtered path.
        /// </summary>
        private List<int>? parsedAnnotationPageNumbers = new List<int>();
        /// <summary>
        /// Pages whose annotations are being read right now. LoadAnnotations skips these pages, and
        /// RenderAnnotations waits on them instead of parsing them a second time.
        /// </summary>
        private List<int>? parsingAnnotationPageNumbers = new List<int>();
        #endregion

        #region Constructor

        internal AnnotationsLoader()
        {
            // Both lists exist from construction, so the save and delete paths can add to them
            // before any page has been parsed.
            removedPdfAnnotations = new List<PdfAnnotation>();
            unsupportedPdfAnnotations = new List<PdfAnnotation>();
        }

        #endregion

        #region Internal Properties

        internal bool EnableDocumentLinkNavigation
        {
            set { setDocumentLinkNavigation = value; }
        }

        internal bool EnableHyperlinkNavigation
        {
            set { setHyperlinkNavigation = value; }
        }

        internal AnnotationSettings? Settings
        {
            get;
            set;
        }

        internal bool IsPolylineOrPolygonStarted { get; set; } = false;

        internal int PreviouslyTappedPageNumber { get; set; } = 0;

        internal bool TappedOnSamePage { get; set; } = false;

        /// <summary>
        /// Every model annotation known to the viewer: those parsed from pages, those added through
        /// OnAnnotationAdded, and those restored from BackupAnnotation. SaveAnnotations walks this
        /// collection, and RenderAnnotations filters it by page. It becomes null after Dispose.
        /// </summary>
        internal ObservableCollection<Annotation> Annotations { get; private set; } = new ObservableCollection<Annotation>();

        /// <summary>
        /// Filled by LoadFormFields. SaveForm writes each field's value back into the document
        /// before a save or an export.
        /// </summary>
        internal ObservableCollection<FormField> FormFields { get; private set; } = new ObservableCollection<FormField>();

        internal ObservableCollection<Bookmark> CustomBookmarks { get; private set; } = new ObservableCollection<Bookmark>();

        /// <summary>
        /// Cleared together with the other collections by Unload and Dispose.
        /// </summary>
        internal List<Bookmark> Bookmarks { get; private set; } = new List<Bookmark>();

        /// <summary>
        /// Widgets of the loaded form fields, except those of signature fields that are already
        /// signed. LoadAnnotations counts the widgets on a page so that annotation z-order starts
        /// after them.
        /// </summary>
        internal ObservableCollection<FormWidget> FormWidgets { get; private set; } = new ObservableCollection<FormWidget>();

        /// <summary>
        /// Ink strokes added while stroke aggregation is on. EndInkSession reports them, and
        /// RenderAnnotations draws them while ink mode is active. Only Unload and Dispose empty
        /// this list here.
        /// </summary>
        internal List<InkAnnotation> UnconfirmedInks { get; set; } = new List<InkAnnotation>();

        /// <summary>
        /// Annotations that LoadAnnotations adds to Annotations when their page is parsed. They
        /// come after the page's own PDF annotations, and their z-order continues from those.
        /// </summary>
        internal List<Annotation> BackupAnnotation { get; set; } = new List<Annotation>();

        #endregion

        #region Events      

        /// <summary>
        /// Event notifires, whenever an file hyperlink navigation happen.
        /// </summary>
        internal event EventHandler<LinkTappedEventArgs>? LinkTapped;

        /// <summary>
        /// Event notifires, whenever a container annotation is tapped.
        /// </summary>
        internal event EventHandler? AnnotationContainerTapped;

        /// <summary>
        /// Event notifires, whenever an form field is tapped.
        /// </summary>
        internal event EventHandler<FormFieldEventArgs>? FormFieldTapped;

        /// <summary>
        /// Hepls to notify specified propert value when it's changed.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        #endregion

        #region Internal Events

        /// <summary>
        /// Event notifires, whenever a pan mode change is requested.
        /// </summary>
        internal event EventHandler<PanModeChangeRequestedEventArgs>? PanModeChangeRequested;

        /// <summary>
        /// Event notifires, whenever an annotation is selected.
        /// </summary>
        internal event EventHandler<AnnotationEventArgs>? AnnotationSelected;

        /// <summary>
        /// Event notifires, whenever an annotation is deselected.
        /// </summary>
        internal event EventHandler<AnnotationEventArgs>? AnnotationDeselected;

        /// <summary>
        /// Event notifires, whenever an annotation is added.
        /// </summary>
        internal event EventHandler<AnnotationEventArgs>? AnnotationAdded;

        /// <summary>
        /// Event notifires, whenever an ink session is ended.
        /// </summary>
        internal event EventHandler<InkSessionEndedEventArgs>? InkSessionEnded;

        /// <summary>
        /// Event notifires, whenever an annotation property is changing.
        /// </summary>
        internal event EventHandler<AnnotationPropertyChangingEventArgs>? AnnotationPropertyChanging;

        /// <summary>
        /// Event notifires, whenever an annotation property is changed.
        /// </summary>
        internal event EventHandler<PropertyChangedEventArgs>? AnnotationPropertyChanged;

        /// <summary>
        /// Event notifires, whenever an form field property is changed.
        /// </summary>
        internal event EventHandler<PropertyChangedEventArgs>? FormFieldPropertyChanged;

        /// <summary>
        /// Event notifires, whenever the focus in form field is changed.
        /// </summary>
        internal event EventHandler<FormFieldFocusChangedEvenArgs>? FormFieldFocusChanged;

        /// <summary>
        /// Event notifires, whenever an ink is erased.
        /// </summary>
        internal event EventHandler<Core.Annotations.InkErasedEventArgs>? InkErased;

        /// <summary>
        /// Event notifires, whenever a page is tapped.
        /// </summary>
        internal event EventHandler? PageTapped;

        /// <summary>
        /// Event notifires, whenever a page is tapped to add signature.
        /// </summary>
        internal event EventHandler<AnnotationEventArgs>? PageTappedToAddSignature;

        /// <summary>
        /// Event notifires, whenever a sticky note is double tapped.
        /// </summary>
        internal event EventHandler<AnnotationEventArgs>? StickyNoteDoubleTapped;

        /// <summary>
        /// Event notifires, whenever a sticky note is selected.
        /// </summary>
        internal event EventHandler<AnnotationEventArgs>? StickyNoteSelected;

        /// <summary>
        /// Event notifires, whenever a pointer is entered to sticky note.
        /// </summary>
        internal event EventHandler<AnnotationEventArgs>? StickyNotePointerEntered;

        /// <summary>
        /// Event notifires, whenever a pointer is exited from sticky note.
        /// </summary>
        internal event EventHandler<AnnotationEventArgs>? StickyNotePointerExited;

        /// <summary>
        /// Event notifires, whenever a free text annotation is double tapped.
        /// </summary>
        internal event EventHandler<AnnotationEventArgs>? FreeTextAnnotationDoubleTapped;

        #endregion

        #region Internal Method

        /// <summary>
        /// Waits until the annotations of the given page are parsed.
        /// </summary>
        /// <param name="pageNumber">pageNumber</param>
        private void WaitForParsingPageAnnotations(int pageNumber)
        {
            // Re-checks the parsed list over and over, without sleeping, until a LoadAnnotations
            // call on another path records the page. The calling thread is held until then.
            bool isParsed = false;
            while (!isParsed)
            {
                if (this.parsedAnnotationPageNumbers != null)
                    isParsed = this.parsedAnnotationPageNumbers.Contains(pageNumber);
            }
        }

        /// <summary>
        /// Request pan mode change
        /// </summary>
        /// <param name="panEnabled">panEnabled</param>
        /// <param name="pointerType">pointerType</param>
        internal void RequestPanModeChange(bool panEnabled, PointerDeviceType pointerType)
        {
            PanModeChangeRequested?.Invoke(this, new PanModeChangeRequestedEventArgs(panEnabled, pointerType));
        }

        /// <summary>
        /// Occurs when an annotation is selected
        /// </summary>
        /// <param name="e"></param>
        internal void OnAnnotationSelected(AnnotationEventArgs e)
        {
            AnnotationSelected?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when an annotation is deselected
        /// </summary>
        /// <param name="e"></param>
        internal void OnAnnotationDeselected(AnnotationEventArgs e)
        {
            AnnotationDeselected?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when an ink is erased.
        /// </summary>
        /// <param name="e"></param>
        internal void OnInkErased(Core.Annotations.InkErasedEventArgs e)
        {
            InkErased?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when a page is tapped
        /// </summary>
        /// <param name="e"></param>
        internal void OnPageTapped(PdfPageView? e)
        {
            // The page view is passed as the sender instead of this loader, so handlers learn
            // which page was tapped from the sender.
            PageTapped?.Invoke(e, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when a page is tapped to add signature
        /// </summary>
        /// <param name="pageNumber">pageNumber</param>
        /// <param name="point">point</param>
        internal void OnTapToAddSignature(int pageNumber, Syncfusion.Drawing.PointF point)
        {
            // Builds a new annotation for the pending signature item at the tapped page point, or
            // moves the annotation the item already carries there. The annotation stays null when
            // there is no item, when the attached annotation has an unexpected type, or when an
            // image item has no stream. The event is still raised in those cases.
            Annotation? annotation = null;
            if (SignatureHelper.CurrentSignatureItem is DrawSignatureItem drawSignature)
            {
                // Scales the drawn strokes and centres them on the tapped point before they are
                // used.
                var inkPoints = ConvertInkPointOriginToTappedPoint(drawSignature.InkPoints, point);
                if (SignatureHelper.CurrentSignatureItem.Annotation != null)
                {
                    // When the item already carries an ink annotation, only its page and points
                    // are replaced, so its colour, thickness and other settings stay as they were.
                    if (SignatureHelper.CurrentSignatureItem.Annotation is InkAnnotation ink)
                    {
                        ink.PageNumber = pageNumber;
                        ink.PointsCollection = inkPoints;
                        annotation = ink;
                    }
                }
                else
                {
                    // A new ink signature is marked as a signature and takes the item's colour and
                    // the fixed signature stroke size.
                    var ink = new InkAnnotation(inkPoints, pageNumber);
                    ink.IsSignature = true;
                    ink.Color = drawSignature.Color;
                    ink.BorderWidth = AnnotationConstants.SignatureInkStrokeSize;
                    annotation = ink;
                }
            }
            else if (SignatureHelper.CurrentSignatureItem is TypeSignatureItem typeSignature)
            {
                if (SignatureHelper.CurrentSignatureItem.Annotation != null)
                {
                    if (SignatureHelper.CurrentSignatureItem.Annotation is StampAnnotation stamp)
                    {
                        stamp.PageNumber = pageNumber;
                        // A typed signature uses the tapped point directly as its position, unlike
                        // image signatures, which are centred on the point.
                        stamp.Position = new Microsoft.Maui.Graphics.Point(point.X, point.Y);
                        annotation = stamp;
                    }
                }
                else
                {
                    var typphenAnnotation = new StampAnnotation(pageNumber, new Microsoft.Maui.Graphics.Point(point.X, point.Y), typeSignature.Text, typeSignature.FontFamily, typeSignature.TextColor);
                    annotation = typphenAnnotation;
                }
            }
            else if (SignatureHelper.CurrentSignatureItem is ImageSignatureItem imageSignature)
            {
                if (imageSignature.ImageStream != null)
                {
                    // The image is centred on the tapped point. For example, a 200×100 image
                    // tapped at (300,400) gets the bounds (200,350,200,100).
                    double x = point.X - (imageSignature.ImageSize.Width / 2);
                    double y = point.Y - (imageSignature.ImageSize.Height / 2);
                    if (SignatureHelper.CurrentSignatureItem.Annotation != null)
                    {
                        if (SignatureHelper.CurrentSignatureItem.Annotation is StampAnnotation stamp)
                        {
                            stamp.PageNumber = pageNumber;
                            stamp.SetBounds(new Rect(x, y, imageSignature.ImageSize.Width, imageSignature.ImageSize.Height));
                            annotation = stamp;
                        }
                    }
                    else
                    {
                        var imageAnnotation = new StampAnnotation(imageSignature.ImageStream, pageNumber, new Rect(x, y, imageSignature.ImageSize.Width, imageSignature.ImageSize.Height));
                        imageAnnotation.IsSignature = true;
                        annotation = imageAnnotation;
                    }
                }
            }

            // Clears the item's annotation link and the pending item itself, so the next tap needs
            // a new signature selection. The event below fires in every case, with whatever
            // annotation was produced.
            if (SignatureHelper.CurrentSignatureItem != null)
            {
                SignatureHelper.CurrentSignatureItem.Annotation = null;
            }

            SignatureHelper.CurrentSignatureItem = null;
            PageTappedToAddSignature?.Invoke(this, new AnnotationEventArgs(annotation));
        }

        /// <summary>
        /// Each inner list is one stroke of alternating x,y values. The method finds the bounding
        /// box of all strokes and limits the box's smaller side to
        /// MaximumFreeHandSignatureDimension, keeping the aspect ratio. It then moves every point
        /// so that the box is centred on the tapped point. An empty outer list returns an empty
        /// result.
        /// </summary>
        List<List<float>> ConvertInkPointOriginToTappedPoint(List<List<float>> inkPoints, Syncfusion.Drawing.PointF point)
        {
            var convertedPoints = new List<List<float>>();
            if (inkPoints.Count > 0)
            {
                // Within each stroke, even indexes are x and odd indexes are y, and SelectMany
                // gathers them across all strokes. At least one coordinate must exist, because Min
                // and Max throw on an empty sequence.
                var xCoordinatesMinvalue = inkPoints.SelectMany(list => list.Where((x, index) => index % 2 == 0)).Min();
                var yCoordinatesMinvalue = inkPoints.SelectMany(list => list.Where((y, index) => index % 2 != 0)).Min();
                var xCoordinatesMaxValue = inkPoints.SelectMany(list => list.Where((x, index) => index % 2 == 0)).Max();
                var yCoordinatesMaxvalue = inkPoints.SelectMany(list => list.Where((y, index) => index % 2 != 0)).Max();
                var width = xCoordinatesMaxValue - xCoordinatesMinvalue;
                var height = yCoordinatesMaxvalue - yCoordinatesMinvalue;
                var w = width;
                var h = height;
                // For example, a 50×200 box whose width exceeds the maximum M becomes M wide and
                // 4M tall. A 300×60 box whose height exceeds M becomes 5M wide and M tall. A box
                // whose smaller side is within M keeps its size.
                if (width < height)
                {
                    if (width > AnnotationConstants.MaximumFreeHandSignatureDimension)
                    {
                        h = AnnotationConstants.MaximumFreeHandSignatureDimension * (h / width);
                        w = AnnotationConstants.MaximumFreeHandSignatureDimension;
                    }
                }
                else
                {
                    if (h > AnnotationConstants.MaximumFreeHandSignatureDimension)
                    {
                        w = AnnotationConstants.MaximumFreeHandSignatureDimension * (w / h);
                        h = AnnotationConstants.MaximumFreeHandSignatureDimension;
                    }
                }

                // Both factors are equal when the box was shrunk, and 1 otherwise. A zero width or
                // height, such as a single dot or a straight line, keeps the factor 1 so there is
                // no division by zero.
                var scalingX = width > 0 ? w / width : 1;
                var scalingY = height > 0 ? h / height : 1;
                foreach (var inkPoint in inkPoints)
                {
                    var newInkPoints = new List<float>();
                    for (int i = 0; i < inkPoint.Count; i += 2)
                    {
                        // Example: tapped at (100,100), box minimum (10,20), size 60×40, no
                        // scaling. The box centre (40,40) maps to x = 100+30−30 = 100 and y =
                        // 100+20−20 = 100, which is the tapped point. Each stroke must hold an
                        // even number of values, because i+1 is read.
                        var temp = point.X + ((inkPoint[i] - xCoordinatesMinvalue) * scalingX);
                        var temp1 = point.Y + ((inkPoint[i + 1] - yCoordinatesMinvalue) * scalingY);
                        temp = temp - (w / 2);
                        temp1 = temp1 - (h / 2);
                        newInkPoints.Add(temp);
                        newInkPoints.Add(temp1);
                    }

                    convertedPoints.Add(newInkPoints);
                }
            }

            return convertedPoints;
        }

        /// <summary>
        /// Occurs when the annotation is added.
        /// </summary>
        /// <param name="e"></param>
        internal void OnAnnotationAdded(Annotation e)
        {
            // Subscribes to the annotation's change events so they are passed on through
            // AnnotationPropertyChanging and AnnotationPropertyChanged. CreateExistingAnnotation
            // subscribes parsed annotations the same way.
            e.PropertyChanging += Annotation_PropertyChanging;
            e.PropertyChanged += Annotation_PropertyChanged;

            // With aggregation on, a new ink stroke is also kept in UnconfirmedInks, so
            // EndInkSession can report all strokes of the session together. The stroke is still
            // added to Annotations as well.
            if (e is InkAnnotation inkAnnotation && Settings != null && Settings.Ink.AggregateInkStrokes)
            {
                this.UnconfirmedInks?.Add(inkAnnotation);
            }

            this.Annotations?.Add(e);
            AnnotationEventArgs eventArgs = new AnnotationEventArgs(e);
            AnnotationAdded?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Triggered when an annotation property is changing.
        /// </summary>
        void Annotation_PropertyChanging(object? sender, AnnotationPropertyChangingEventArgs e)
        {
            // The annotation that is changing is passed on as the sender.
            this.AnnotationPropertyChanging?.Invoke(sender, e);
        }

        /// <summary>
        /// Gets or sets the annotation mode that indicates whether the specified annotation can be rendered.
        /// </summary>
        internal AnnotationMode AnnotationMode
        {
            get
            {
                return this.annotationMode;
            }

            set
            {
                if (this.annotationMode != value)
                {
                    AnnotationMode previousMode = this.annotationMode;
                    this.annotationMode = value;
                    // Leaving ink mode ends the session before PropertyChanged is raised, so
                    // InkSessionEnded handlers receive the strokes before listeners react to the
                    // new mode.
                    if (previousMode == AnnotationMode.Ink)
                        EndInkSession();

                    OnPropertyChanged("AnnotationMode");
                }
            }
        }

        /// <summary>
        /// Gets or sets the page layout mode of the PDF document as single page or continuous.
        /// </summary>
        internal PageLayoutMode PageLayoutMode
        {
            get
            {
                return this.pageLayoutMode;
            }

            set
            {
                if (this.pageLayoutMode != value)
                {
                    this.pageLayoutMode = value;
                    OnPropertyChanged("PageLayoutMode");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether current annotation mode is text markup.
        /// </summary>
        internal bool IsTextMarkupAnnotationMode
        {
            get
            {
                return annotationMode == AnnotationMode.Highlight || annotationMode == AnnotationMode.StrikeOut || annotationMode == AnnotationMode.Underline
                    || annotationMode == AnnotationMode.Squiggly;
            }
        }

        /// <summary>
        /// Gets a value indicating whether current annotation mode is ink with stylus input.
        /// </summary>
        internal bool IsInkModeWithStylus
        {
            get
            {
                // False whenever Settings has not been assigned, whatever the current mode is.
                if (Settings != null)
                    return annotationMode == AnnotationMode.Ink && Settings.Ink.TouchScreenInputMode == TouchScreenInputMode.Stylus;

                return false;
            }
        }

        /// <summary>
        /// Occurs when annotation session is ended.
        /// </summary>
        internal void EndInkSession(int pageNumber = -1)
        {
            // Reports UnconfirmedInks and the page number; the default −1 stands for no particular
            // page. This method does not empty the list. UnconfirmedInks is null only after
            // Dispose, and then no event is raised.
            if (UnconfirmedInks != null)
            {
                InkSessionEndedEventArgs eventArgs = new InkSessionEndedEventArgs(this.UnconfirmedInks!, pageNumber);
                InkSessionEnded?.Invoke(this, eventArgs);
            }
        }

        /// <summary>
        /// Hepls to notify specified propert value when it's changed.
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Saves the annotations asynchronous
        /// </summary>
        /// <param name="ct"></param>
        internal void Save(Stream stream, CancellationToken ct = new CancellationToken())
        {
            // Waits for background annotation loading so that Annotations is complete, then writes
            // form field values into the document before anything is serialized.
            documentManager?.AwaitAnnotationsLoadingTaskCompletion();
            SaveForm();
            if (Annotations != null && FormFields != null)
                isFlattenRequiredOnSave = this.Annotations.Any(annotation => annotation.FlattenOnSave) || this.FormFields.Any(formField => formField.FlattenOnSave);

            // Flattening is done on a copy reloaded from the current bytes, so the document the
            // viewer has open is not flattened. From here on, SaveAnnotations writes into that
            // copy.
            if (isFlattenRequiredOnSave)
            {
                var memoryStream = new MemoryStream();
                documentManager?.LoadedDocument?.Save(memoryStream);
                memoryStream.Position = 0;
                pdfLoadedDocument = new PdfLoadedDocument(memoryStream);
            }

            // The order matters: annotations are written, custom bookmarks are stored, unsupported
            // annotations get printable appearances, and only then are the copy's fields marked
            // for flattening.
            this.SaveAnnotations(ct);
            this.SaveCustomBookmarks();
            this.PreserveUnsupportedAnnotations();
            if (isFlattenRequiredOnSave)
                this.FlattenRelevantFormFieldsOnSave();

            // Writes the copy when flattening and the manager's document otherwise.
            if (isFlattenRequiredOnSave)
                pdfLoadedDocument?.Save(stream);
            else
            {
                if (documentManager != null)
                    documentManager.LoadedDocument?.Save(stream);
            }

            // Rewinds the output so the caller can read it from the start; the stream must
            // therefore support seeking. The copy is disposed afterwards; in the path without
            // flattening it is already null.
            isFlattenRequiredOnSave = false;
            stream.Position = 0;

            pdfLoadedDocument?.Dispose();
            pdfLoadedDocument = null;
        }

        /// <summary>
        /// A field's position in the original document's field list is used as the index into the
        /// copy's field list. This works because the copy was saved from the original, so both
        /// lists have the same order.
        /// </summary>
        internal void FlattenRelevantFormFieldsOnSave()
        {
            if (FormFields != null)
            {
                foreach (FormField formField in this.FormFields)
                {
                    var currentField = formField.LoadedField;
                    if (documentManager != null && documentManager.LoadedDocument != null && pdfLoadedDocument != null)
                    {
                        var index = documentManager.LoadedDocument!.Form.Fields.IndexOf(currentField);
                        if (formField.FlattenOnSave)
                            (pdfLoadedDocument!.Form.Fields[index]).Flatten = true;
                    }
                }
            }
        }

        /// <summary>
        /// Stores each bookmark as name/page followed by a comma, under the CustomBookmarks key of
        /// the catalog's Names dictionary. For example, ("Intro",1) and ("End",5) become
        /// "Intro/1,End/5,". GetLoadedCustomBookmarks reads the string back. An empty collection
        /// writes nothing, so any earlier entry stays in place.
        /// </summary>
        private void SaveCustomBookmarks()
        {
            string bookmarksData = string.Empty;
            if (CustomBookmarks != null && CustomBookmarks.Count > 0)
            {
                for (int i = 0; i < CustomBookmarks.Count; i++)
                {
                    string name = string.Join("/", new object[] { CustomBookmarks[i].Name, CustomBookmarks[i].PageNumber });
                    bookmarksData += name + ",";
                }

                if (documentManager?.LoadedDocument?.Catalog is PdfCatalog catalog)
                {
                    if (catalog.Names == null)
                    {
                        // Creates the Names dictionary when the catalog has none, so the entry
                        // below has somewhere to go.
                        catalog.CreateNamesIfNone();
                    }

                    catalog.Names.m_dictionary["CustomBookmarks"] = new PdfReferenceHolder(new PdfString(bookmarksData));
                }
            }
        }

        /// <summary>
        /// Saves the annotations with document.
        /// </summary>
        internal void SaveDocumentForPrinting(Stream stream, CancellationToken ct = new CancellationToken())
        {
            // Serializes the current document, reloads it as a copy, writes annotations in
            // printing mode, flattens every form field in the copy and writes the copy to the
            // stream. The document the viewer has open is not flattened. Nothing is written when
            // no document is loaded.
            if (documentManager?.LoadedDocument != null)
            {
                this.SaveForm();
                var stream1 = new MemoryStream();
                documentManager.LoadedDocument.Save(stream1);
                stream1.Position = 0;
                // A password-protected copy is reopened with the stored password. Its permissions
                // are then reset and its passwords cleared, so the printed output opens without a
                // password.
                if (documentManager.Password == null)
                {
                    pdfLoadedDocument = new PdfLoadedDocument(stream1);
                }
                else
                {
                    pdfLoadedDocument = new PdfLoadedDocument(stream1, documentManager.Password);
                    pdfLoadedDocument.Security.Permissions = PdfPermissionsFlags.Default;
                    pdfLoadedDocument.Security.UserPassword = string.Empty;
                    pdfLoadedDocument.Security.OwnerPassword = string.Empty;
                }

                // While the flag is set, SaveAnnotations writes into the copy and saves in
                // printing mode. The flag is cleared before the copy is serialized.
                this.isPrinting = true;
                this.SaveAnnotations(ct);
                this.PreserveUnsupportedAnnotations();
                if (pdfLoadedDocument.Form != null)
                {
                    pdfLoadedDocument.Form.FlattenFields();
                }

                this.isPrinting = false;
                pdfLoadedDocument.Save(stream);
                stream.Position = 0;

                pdfLoadedDocument.Dispose();
                stream1.Dispose();
            }
        }

        /// <summary>
        /// Each field writes its current value back into its loaded PDF field. Every save and form
        /// export calls this first, so the serialized bytes carry the user's edits.
        /// </summary>
        private void SaveForm()
        {
            if (FormFields != null)
            {
                foreach (FormField formField in FormFields)
                {
                    formField.Save();
                }
            }
        }

        private void PreserveUnsupportedAnnotations()
        {
            if (this.unsupportedPdfAnnotations != null)
            {
                foreach (var pdfAnnotation in this.unsupportedPdfAnnotations)
                {
                    ////Annotation flag - 0x00000004 for printable
                    pdfAnnotation.AnnotationFlags = PdfAnnotationFlags.Print;

                    // The assignment above replaces every existing flag with Print alone, so
                    // hidden or no-view flags on these annotations are gone from the saved output.
                    // This line then asks for an appearance to be generated.
                    pdfAnnotation.SetAppearance(true);
                }
            }
        }

        /// <summary>
        /// Ends any pending ink session so the strokes are reported first. For each annotation it
        /// picks the target page in the copy or in the original, finds the mapped PDF annotation
        /// and calls SaveToPage. Cancellation returns at once, which also skips removing deleted
        /// annotations.
        /// </summary>
        internal void SaveAnnotations(CancellationToken ct)
        {
            if (this.annotationMode == AnnotationMode.Ink)
                EndInkSession();

            if (this.Annotations != null)
            {
                foreach (var annotation in this.Annotations)
                {
                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }

                    // PageNumber is 1-based and the Pages collection is 0-based.
                    int pageIndex = annotation.PageNumber - 1;
                    PdfLoadedPage? loadedPage = null;
                    if (this.isFlattenRequiredOnSave || this.isPrinting)
                        loadedPage = pdfLoadedDocument?.Pages[pageIndex] as PdfLoadedPage;
                    else
                    {
                        if (documentManager != null)
                            loadedPage = documentManager.LoadedDocument?.Pages[pageIndex] as PdfLoadedPage;
                    }

                    PdfAnnotation? loadedAnnotation = null;
                    if (PdfAnnotationMap != null && PdfAnnotationMap.ContainsKey(annotation))
                        loadedAnnotation = PdfAnnotationMap[annotation];

                    // When the target is the copy, the mapped annotation belongs to the original
                    // document. Its index on the original page is used to fetch the matching
                    // annotation on the copy's page. When it is not found there, the original
                    // object is kept.
                    if ((annotation.FlattenOnSave || this.isPrinting) && loadedAnnotation != null && loadedPage != null && documentManager != null && documentManager.LoadedDocument != null)
                    {
                        int index = -1;
                        if (documentManager.LoadedDocument!.Pages[pageIndex] is PdfLoadedPage loadedPageDocument)
                            index = loadedPageDocument.Annotations.IndexOf(loadedAnnotation);
                        if (index >= 0)
                            loadedAnnotation = loadedPage.Annotations[index];
                    }

                    // Only annotations read from the file are passed for updating. Anything else
                    // is passed as null.
                    if (loadedAnnotation is not PdfLoadedAnnotation)
                        loadedAnnotation = null;

                    if (loadedPage != null)
                    {
                        var pdfAnnotation = annotation.SaveToPage(loadedPage, loadedAnnotation, this.isPrinting);
                        // Records what the first save of an annotation returned. An entry that
                        // already exists is never replaced here, so later saves keep updating the
                        // same PDF annotation.
                        if (this.PdfAnnotationMap != null && !this.PdfAnnotationMap.ContainsKey(annotation) && pdfAnnotation != null)
                            this.PdfAnnotationMap.Add(annotation, pdfAnnotation);
                    }
                }
            }

            RemoveDeletedAnnotationsFromDocument();
        }

        private void RemoveDeletedAnnotationsFromDocument()
        {
            // Each queued PDF annotation is looked up in the map by value to find its model, whose
            // page number tells which page to edit. Removal always happens in the manager's
            // document, even during flattening or printing. Queued items that have no map entry
            // are simply discarded when the list is cleared.
            if (removedPdfAnnotations != null && removedPdfAnnotations.Any())
            {
                foreach (var annotationToRemove in removedPdfAnnotations)
                {
                    if (PdfAnnotationMap != null)
                    {
                        var annotation = PdfAnnotationMap.FirstOrDefault(x => x.Value == annotationToRemove).Key;
                        if (annotation != null)
                        {
                            int pageIndex = annotation.PageNumber - 1;
                            if (documentManager?.LoadedDocument?.Pages[pageIndex] is PdfLoadedPage loadedPage)
                            {
                                // An exact object match is removed directly. Otherwise the page is
                                // searched for an annotation with the same underlying dictionary,
                                // which covers a different wrapper around the same PDF object.
                                // Only the first match is removed.
                                if (loadedPage.Annotations.Contains(annotationToRemove))
                                    loadedPage?.Annotations?.Remove(annotationToRemove);
                                else
                                {
                                    foreach (PdfLoadedAnnotation item in loadedPage.Annotations)
                                    {
                                        if (item.Dictionary == annotationToRemove.Dictionary)
                                        {
                                            loadedPage.Annotations.Remove(item);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                removedPdfAnnotations.Clear();
            }
        }

        /// <summary>
        /// Deleting queues the mapped PDF annotation for removal once, and restoring takes it off
        /// the queue. Annotations that were never mapped are ignored, because there is nothing in
        /// the file to remove.
        /// </summary>
        internal void UpdateRemovedAnnotationCollection(Annotation annotation, bool isDeleted)
        {
            if (this.PdfAnnotationMap != null && this.PdfAnnotationMap.ContainsKey(annotation))
            {
                var pdfAnnotation = this.PdfAnnotationMap[annotation];
                if (isDeleted)
                {
                    if (this.removedPdfAnnotations != null && !this.removedPdfAnnotations.Contains(pdfAnnotation))
                        this.removedPdfAnnotations?.Add(pdfAnnotation);
                }
                else
                {
                    if (this.removedPdfAnnotations != null && this.removedPdfAnnotations.Contains(pdfAnnotation))
                        this.removedPdfAnnotations?.Remove(pdfAnnotation);
                }
            }
        }

        /// <summary>
        /// Exports the annotations.
        /// </summary>
        /// <param name="stream">The Stream.</param>
        /// <param name="format">The data format.</param>
        /// <param name="ct">The CancellationToken.</param>
        internal void ExportAnnotations(Stream stream, AnnotationDataFormat format, CancellationToken ct, List<Annotation>? annotations)
        {
            // Has two modes. With a list, a copy of the document is built, every page of the copy
            // is stripped of annotations, only the listed annotations are written, and the export
            // comes from that copy. With null, all annotations are saved into the live document
            // and the export comes from a reload. Cancellation returns early without rewinding the
            // stream.
            using (var outputStream = new MemoryStream())
            {
                documentManager?.AwaitAnnotationsLoadingTaskCompletion();
                if (annotations != null)
                {
                    // An empty list returns before anything is written to the stream or the stream
                    // is rewound.
                    if (!annotations.Any()) return;
                    var stream1 = new MemoryStream();
                    documentManager?.LoadedDocument?.Save(stream1);
                    stream1.Position = 0;
                    using (PdfLoadedDocument pdfLoadedDocument = new PdfLoadedDocument(stream1))
                    {
                        foreach (PdfLoadedPage page in pdfLoadedDocument.Pages)
                        {
                            if (ct.IsCancellationRequested)
                            {
                                return;
                            }

                            // Clearing the copy's pages, links included, means the export holds
                            // exactly the given annotations, with no link to the PDF annotations
                            // they came from. The live document is not touched.
                            page.Annotations.Clear();
                        }

                        foreach (var annotation in annotations)
                        {
                            if (ct.IsCancellationRequested)
                            {
                                return;
                            }

                            if (pdfLoadedDocument.Pages[annotation.PageNumber - 1] is PdfLoadedPage loadedPage)
                                annotation.SaveToPage(loadedPage, null);
                        }

                        pdfLoadedDocument.Save(outputStream);
                    }
                }
                else
                {
                    // This path changes the live document as a side effect: annotations are
                    // written and deleted ones are removed, just as in a normal save.
                    this.SaveAnnotations(ct);
                    documentManager?.LoadedDocument?.Save(outputStream);
                }

                if (outputStream.Length > 0)
                {
                    outputStream.Position = 0;
                    // The export reads from a freshly parsed copy of the bytes just serialized.
                    // Nothing is written when no document was saved.
                    using (PdfLoadedDocument pdfLoadedDocument = new PdfLoadedDocument(outputStream))
                    {
                        if (ct.IsCancellationRequested)
                        {
                            return;
                        }

                        pdfLoadedDocument.ExportAnnotations(stream, format);
                    }
                }
            }

            stream.Position = 0;
        }

        /// <summary>
        /// Exports the data of the form fields in the PDF document.
        /// </summary>
        /// <param name="stream">The Stream.</param>
        /// <param name="format">The data format.</param>
        /// <param name="ct">The CancellationToken.</param>
        internal void ExportFormData(Stream stream, DataFormat format, CancellationToken ct)
        {
            // Runs only when the document has a form. Field values are flushed and the document
            // serialized, then the export is taken from a reload. Without a form the memory stream
            // stays empty, and only the target stream is rewound.
            using (var outputStream = new MemoryStream())
            {
                if (documentManager?.LoadedDocument?.Form != null)
                {
                    this.SaveForm();
                    documentManager?.LoadedDocument?.Save(outputStream);
                }

                if (outputStream.Length > 0)
                {
                    outputStream.Position = 0;
                    using (PdfLoadedDocument pdfLoadedDocument = new PdfLoadedDocument(outputStream))
                    {
                        if (ct.IsCancellationRequested)
                        {
                            return;
                        }

                        pdfLoadedDocument.Form.ExportData(stream, format, "");
                    }
                }
            }

            stream.Position = 0;
        }

        /// <summary>
        /// Import data to form fields from a source.
        /// </summary>
        /// <param name="stream">The Stream.</param>
        /// <param name="format">The data format.</param>
        /// <param name="ignoreFieldNames">The IgnoreFieldNames.</param>
        /// <param name="ct">The CancellationToken.</param>
        internal void ImportFormData(Stream stream, DataFormat format, bool ignoreFieldNames, CancellationToken ct)
        {
            // Rewinds the source stream before reading it, passes ignoreFieldNames on as
            // IgnoreErrors, and imports into the live document. Each FormField then refreshes its
            // value from its loaded field so the viewer shows the imported data.
            stream.Position = 0;
            var importSettings = new ImportFormSettings();
            importSettings.DataFormat = format;
            importSettings.IgnoreErrors = ignoreFieldNames;
            documentManager?.LoadedDocument?.Form.ImportData(stream, importSettings);
            if (FormFields != null)
            {
                foreach (var formField in this.FormFields)
                    formField.UpdateImportedValue();
            }
        }

        /// <summary>
        /// Imports annotations from a source.
        /// </summary>
        /// <param name="stream">The Stream.</param>
        /// <param name="format">The data format.</param>
        /// <param name="ct">The CancellationToken.</param>
        /// <returns>The annotations imported.</returns>
        internal List<Annotation> ImportAndGetAnnotations(Stream stream, AnnotationDataFormat format, CancellationToken ct)
        {
            // Imports into the live document, then rescans every page for annotations that are not
            // yet in the map, and returns them as new models without adding them to Annotations.
            // Because CreateExistingAnnotation maps each one, a later rescan will not return them
            // again. Cancellation returns what has been collected so far.
            var annotations = new List<Annotation>();
            documentManager?.LoadedDocument?.ImportAnnotations(stream, format);
            var pages = documentManager?.LoadedDocument?.Pages;
            for (int i = 0; i < pages?.Count; i++)
            {
                PdfPageBase? page = pages?[i];
                if (page != null)
                {
                    var pageAnnotations = this.GetImportedAnnotationsFromPage(page, i + 1, ct);
                    if (ct.IsCancellationRequested)
                    {
                        return annotations;
                    }

                    if (pageAnnotations.Count > 0)
                        annotations.AddRange(pageAnnotations);
                }
            }

            return annotations;
        }

        /// <summary>
        /// Gets the annotations from the page.
        /// </summary>
        /// <param name="page">The Page.</param>
        /// <param name="pageNumber">The PageNumber.</param>
        /// <param name="ct">The CancellationToken.</param>
        internal List<Annotation> GetImportedAnnotationsFromPage(PdfPageBase page, int pageNumber, CancellationToken ct)
        {
            var annotations = new List<Annotation>();
            var loadedAnnotations = page.Annotations;
            foreach (PdfAnnotation pdfAnnotation in loadedAnnotations)
            {
                // Skips links, and anything whose dictionary matches a mapped annotation, which
                // covers annotations that were present before the import.
                if (!this.IsLinkAnnotation(pdfAnnotation) && !IsExistentBeforeImporting(pdfAnnotation))
                {
                    var annotation = this.CreateExistingAnnotation(pdfAnnotation, pageNumber);
                    if (ct.IsCancellationRequested)
                    {
                        return annotations;
                    }

                    // Hidden annotations are left out of the result, although
                    // CreateExistingAnnotation has already mapped them.
                    if (annotation != null && !annotation.Hidden)
                    {
                        annotations.Add(annotation);
                    }
                }
            }

            return annotations;
        }

        /// <summary>
        /// Matches on the underlying dictionary instead of on object identity, so a different
        /// wrapper around the same PDF object still counts as existing. Every call scans the whole
        /// map.
        /// </summary>
        bool IsExistentBeforeImporting(PdfAnnotation pdfAnnotation)
        {
            if (this.PdfAnnotationMap != null)
            {
                foreach (var kvp in this.PdfAnnotationMap)
                {
                    if (kvp.Value.Dictionary == pdfAnnotation.Dictionary)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates the FormField type that matches the loaded field's type. A field is shown only
        /// when it is neither marked Hidden nor has Visible set to false. Field types not listed
        /// here return null, and the caller skips them.
        /// </summary>
        private FormField? GetFormField(PdfLoadedField field, int pageIndex)
        {
            FormField? formField = null;
            if (field is PdfLoadedTextBoxField textBoxField)
            {
                formField = new TextFormField(textBoxField, pageIndex);
                formField.IsVisible = (textBoxField.Visibility == PdfFormFieldVisibility.Hidden || !textBoxField.Visible) ? false : true;
            }
            else if (field is PdfLoadedComboBoxField comboBoxField)
            {
                formField = new ComboBoxFormField(comboBoxField, pageIndex);
                formField.IsVisible = (comboBoxField.Visibility == PdfFormFieldVisibility.Hidden || !comboBoxField.Visible) ? false : true;
            }
            else if (field is PdfLoadedRadioButtonListField radioButtonField)
            {
                formField = new RadioButtonFormField(radioButtonField, pageIndex);
                formField.IsVisible = (radioButtonField.Visibility == PdfFormFieldVisibility.Hidden || !radioButtonField.Visible) ? false : true;
            }
            else if (field is PdfLoadedCheckBoxField checkBoxField)
            {
                formField = new CheckboxFormField(checkBoxField, pageIndex);
                formField.IsVisible = (checkBoxField.Visibility == PdfFormFieldVisibility.Hidden || !checkBoxField.Visible) ? false : true;
            }
            else if (field is PdfLoadedListBoxField listBoxField)
            {
                formField = new ListBoxFormField(listBoxField, pageIndex);
                formField.IsVisible = (listBoxField.Visibility == PdfFormFieldVisibility.Hidden || !listBoxField.Visible) ? false : true;
            }
            else if (field is PdfLoadedSignatureField signatureField)
            {
                formField = new SignatureFormField(signatureField, pageIndex);
                formField.IsVisible = (signatureField.Visibility == PdfFormFieldVisibility.Hidden || !signatureField.Visible) ? false : true;
            }
            else if (field is PdfLoadedButtonField buttonField)
            {
                formField = new ButtonFormField(buttonField, pageIndex);
                formField.IsVisible = (buttonField.Visibility == PdfFormFieldVisibility.Hidden || !buttonField.Visible) ? false : true;
            }

            return formField;
        }

        /// <summary>
        /// For each field it finds the index of the field's page, stops when the manager asks for
        /// cancellation, creates the model, subscribes to its change and focus events, copies any
        /// CustomData, and adds its widgets. Fields are added in the form's order.
        /// </summary>
        internal void LoadFormFields(PdfLoadedDocument loadedDocument)
        {
            if (loadedDocument.Form != null)
            {
                foreach (PdfLoadedField field in loadedDocument.Form.Fields)
                {
                    var pageIndex = loadedDocument.Pages.IndexOf(field.Page!);
                    if (documentManager != null && documentManager.CancelFormFieldLoadingTask)
                    {
                        break;
                    }

                    FormField? formField = this.GetFormField(field, pageIndex);
                    if (formField != null)
                    {
                        formField.PropertyChanged += FormField_PropertyChanged;
                        formField.FormFieldFocusChanged += FormField_FormFieldFocusChanged;
                        if (field.Dictionary!.ContainsKey("CustomData"))
                        {
                            formField.CustomData = field.GetValue("CustomData");
                        }

                        this.FormFields?.Add(formField);
                        // The condition is true for every field that is not a signature field, and
                        // for signature fields only while they are unsigned. Signed signatures
                        // therefore add no widgets.
                        if (field is PdfLoadedSignatureField loadedField ? loadedField != null && !loadedField.IsSigned : true)
                        {
                            foreach (var widget in formField.FormWidgets)
                            {
                                this.FormWidgets?.Add(widget);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shrinks the annotation's bounding box by 5 on every side, then attaches the annotation
        /// as the signature of each signature field on the same page whose first widget contains
        /// the shrunk box. Example: box (100,100,200,50) becomes (105,105,190,40), which a widget
        /// at (90,90,250,80) contains. The margin allows a small overhang.
        /// </summary>
        void CheckInkOverlapsSignatureField(Annotation annotation)
        {
            if (this.FormFields != null)
            {
                var signatureFields = this.FormFields.Where(x => x is SignatureFormField && x.PageNumber == annotation.PageNumber);

                foreach (var item in signatureFields)
                {
                    var rect = annotation.BoundingBox;
                    var inkbounds = new RectF(rect.X + 5, rect.Y + 5, rect.Width - 10, rect.Height - 10);

                    if (item is SignatureFormField signatureField)
                    {
                        if (signatureField.FormWidgets[0].Bounds.Contains(inkbounds))
                        {
                            signatureField.SetSignature(annotation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to load the annotation
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pageNumber"></param>
        internal void LoadAnnotations(PdfPageBase page, int pageNumber)
        {
            // Returns at once for pages already parsed or being parsed, so repeated calls do not
            // add a page's annotations twice.
            if ((this.parsedAnnotationPageNumbers != null && this.parsedAnnotationPageNumbers.Contains(pageNumber)) ||
                (this.parsingAnnotationPageNumbers != null && this.parsingAnnotationPageNumbers.Contains(pageNumber)))
                return;

            this.parsingAnnotationPageNumbers?.Add(pageNumber);

            if (this.FormWidgets != null)
            {
                // Widget PageIndex is zero-based. Annotation z-order starts after the widget
                // count, so with 3 widgets on the page the first annotation gets ZOrder 3 and the
                // next 4.
                var formWidgetCount = this.FormWidgets.Where(x => x.PageIndex == pageNumber - 1).Count();
                var loadedAnnotations = page.Annotations;
                foreach (PdfAnnotation pdfAnnotation in loadedAnnotations)
                {
                    if (!this.IsLinkAnnotation(pdfAnnotation))
                    {
                        Annotation? existingAnnotation;
                        // Link annotations are skipped here and rendered as LinkView overlays
                        // instead. Ink and stamp annotations may become the signature of a
                        // signature field they lie inside. Hidden annotations still receive a
                        // z-order and a map entry but are not shown.
                        if ((existingAnnotation = this.CreateExistingAnnotation(pdfAnnotation, pageNumber)) != null)
                        {
                            //// Creating the order for the annotation.
                            existingAnnotation.ZOrder = formWidgetCount++;
                            if (existingAnnotation is InkAnnotation || existingAnnotation is StampAnnotation)
                            {
                                this.CheckInkOverlapsSignatureField(existingAnnotation);
                            }

                            if (!existingAnnotation.Hidden) this.Annotations?.Add(existingAnnotation);
                        }
                    }
                }

                if (this.BackupAnnotation != null)
                {
                    foreach (var item in this.BackupAnnotation)
                    {
                        // Backup annotations for this page come after the parsed ones and continue
                        // the same z-order counter.
                        if (item.PageNumber == pageNumber)
                        {
                            if (item != null)
                            {
                                item.ZOrder = formWidgetCount++;
                                if (item is InkAnnotation || item is StampAnnotation)
                                {
                                    CheckInkOverlapsSignatureField(item);
                                }

                                if (!item.Hidden) this.Annotations?.Add(item);
                            }
                        }
                    }
                }
            }

            // The page is recorded as parsed before it leaves the parsing list, so a waiting
            // RenderAnnotations always finds it in at least one of the two lists. After Dispose
            // the lists are null, and neither step runs.
            this.parsedAnnotationPageNumbers?.Add(pageNumber);
            this.parsingAnnotationPageNumbers?.Remove(pageNumber);
        }

        /// <summary>
        /// Reads the string written by SaveCustomBookmarks, splitting first on commas and then on
        /// slashes. For example, "Intro/1,End/5," gives ("Intro",1) and ("End",5); the empty piece
        /// after the last comma is skipped by the empty-name check. Results are added to
        /// CustomBookmarks without clearing it first. The entry must be a reference to a string
        /// with numeric page parts, or the casts and int.Parse throw.
        /// </summary>
        internal void GetLoadedCustomBookmarks()
        {
            if (documentManager != null && documentManager.LoadedDocument != null)
            {
                var catalog = documentManager.LoadedDocument.Catalog;
                if (catalog != null)
                {
                    if (catalog.Names != null)
                    {
                        foreach (var kvp in catalog.Names.m_dictionary.Items)
                        {
                            if (kvp.Key.Value == "CustomBookmarks")
                            {
                                PdfReferenceHolder holder = (PdfReferenceHolder)kvp.Value;
                                PdfString str = (PdfString)holder.Object;
                                string value = str.Value;
                                List<string> bookmarkItems = value.Split(',').ToList();
                                foreach (var item in bookmarkItems)
                                {
                                    List<string> bookmarkNames = item.Split("/").ToList();
                                    if (bookmarkNames[0] != string.Empty)
                                    {
                                        string pageName = bookmarkNames[0];
                                        string pageNumber = bookmarkNames[1];
                                        CustomBookmarks?.Add(new Bookmark(pageName, int.Parse(pageNumber)));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dictionary.Add throws when the annotation is already mapped, so each model can be mapped
        /// only once.
        /// </summary>
        internal void MapAnnotationToPdfAnnotation(Annotation annotation, PdfAnnotation pdfAnnotation)
        {
            PdfAnnotationMap?.Add(annotation, pdfAnnotation);
        }

        /// <summary>
        /// These types never become model annotations. GetLinkViews builds link overlays for only
        /// some of them: URI, text web link and document link annotations.
        /// </summary>
        private bool IsLinkAnnotation(PdfAnnotation pdfAnnotation)
        {
            return (pdfAnnotation is PdfLoadedDocumentLinkAnnotation || pdfAnnotation is PdfLoadedWebLinkAnnotation ||
                pdfAnnotation is PdfLoadedTextWebLinkAnnotation || pdfAnnotation is PdfLoadedFileLinkAnnotation || pdfAnnotation is PdfUriAnnotation
                || pdfAnnotation is PdfLoadedUriAnnotation);
        }

        /// <summary>
        /// Chooses a model type from the loaded annotation's concrete type and converts its
        /// geometry into rotation-adjusted viewer coordinates. It then copies the shared properties
        /// and flags and records the mapping. Annotations not read from the file return null.
        /// Unrecognized loaded types are recorded as unsupported. Stamps without an image or a
        /// recognized name return null without being recorded.
        /// </summary>
        private Annotation? CreateExistingAnnotation(PdfAnnotation pdfAnnotation, int pageNumber)
        {
            Annotation? annotation = null;
            if (pdfAnnotation is PdfLoadedAnnotation loadedAnnotation)
            {
                Microsoft.Maui.Graphics.RectF bounds = new Microsoft.Maui.Graphics.RectF(loadedAnnotation.Bounds.X, loadedAnnotation.Bounds.Y, loadedAnnotation.Bounds.Width, loadedAnnotation.Bounds.Height);
                // Styled annotations take their bounds from ObtainBounds instead of Bounds. The
                // popup and free-text branches below recompute their bounds with their own
                // rotation helpers.
                if (pdfAnnotation is PdfLoadedStyledAnnotation styledAnnotation)
                {
                    bounds = new Microsoft.Maui.Graphics.RectF(styledAnnotation.ObtainBounds().X, styledAnnotation.ObtainBounds().Y, styledAnnotation.ObtainBounds().Width, styledAnnotation.ObtainBounds().Height);
                }

                bounds = (Microsoft.Maui.Graphics.RectF)ConversionUtil.AdjustForRotation(loadedAnnotation.Page.Size.Width, (double)loadedAnnotation.Page.Size.Height, loadedAnnotation.Page.Rotation, bounds);
                if (pdfAnnotation is PdfLoadedRectangleAnnotation || pdfAnnotation is PdfLoadedSquareAnnotation)
                {
                    annotation = new SquareAnnotation(bounds, pageNumber);
                }
                else if (pdfAnnotation is PdfLoadedCircleAnnotation || pdfAnnotation is PdfLoadedEllipseAnnotation)
                {
                    annotation = new CircleAnnotation(bounds, pageNumber);
                }
                else if (pdfAnnotation is PdfLoadedLineAnnotation lineAnnotation)
                {
                    // PDF line coordinates are measured from the bottom of the page, so each y is
                    // subtracted from the page height before the rotation adjustment. For example,
                    // y 700 on a page 792 high becomes 92 from the top.
                    var points = new float[4];
                    var page = lineAnnotation.Page;
                    var pageSize = page.Size;
                    points[0] = lineAnnotation.LinePoints[0];
                    points[1] = pageSize.Height - lineAnnotation.LinePoints[1];
                    points[2] = lineAnnotation.LinePoints[2];
                    points[3] = pageSize.Height - lineAnnotation.LinePoints[3];
                    var startPoint = ConversionUtil.AdjustForRotation(pageSize.Width, pageSize.Height, page.Rotation, points[0], points[1]);
                    var endPoint = ConversionUtil.AdjustForRotation(pageSize.Width, pageSize.Height, page.Rotation, points[2], points[3]);
                    startPoint = new Microsoft.Maui.Graphics.Point(startPoint.X, startPoint.Y);
                    endPoint = new Microsoft.Maui.Graphics.Point(endPoint.X, endPoint.Y);
                    points[0] = (float)startPoint.X;
                    points[1] = (float)startPoint.Y;
                    points[2] = (float)endPoint.X;
                    points[3] = (float)endPoint.Y;
                    // A Square end style becomes Open, and any other end style becomes None. The
                    // start style is not read.
                    if (lineAnnotation.EndLineStyle == PdfLineEndingStyle.Square)
                        annotation = new LineAnnotation(points, pageNumber, bounds, LineEndingStyle.Open);
                    else
                        annotation = new LineAnnotation(points, pageNumber, bounds, LineEndingStyle.None);
                }
                else if (pdfAnnotation is PdfLoadedPolyLineAnnotation polyLineAnnotation)
                {
                    var points = new List<Microsoft.Maui.Graphics.PointF>();
                    var polylinePoints = polyLineAnnotation.PolylinePoints;
                    var page = polyLineAnnotation.Page;
                    var pageSize = page.Size;
                    // Values are read in x,y pairs, and the Length − 1 bound drops an odd trailing
                    // value. For example, 7 values give 3 points. The y of each pair is flipped
                    // against the page height as for lines.
                    for (int i = 0; i < polylinePoints.Length - 1; i += 2)
                    {
                        Microsoft.Maui.Graphics.PointF formattedPoints = new Microsoft.Maui.Graphics.PointF(polylinePoints[i], pageSize.Height - polylinePoints[i + 1]);

                        var tempPoints = (Microsoft.Maui.Graphics.PointF)ConversionUtil.AdjustForRotation(pageSize.Width, pageSize.Height, page.Rotation, formattedPoints.X, formattedPoints.Y);

                        tempPoints = (Microsoft.Maui.Graphics.PointF)new Microsoft.Maui.Graphics.Point(tempPoints.X, tempPoints.Y);

                        points.Add(tempPoints);
                    }
                    // Only a final point that equals the one before it is removed, and only once.
                    if (points.Count >= 2 && points[points.Count - 1] == points[points.Count - 2])
                        points.RemoveAt(points.Count - 1);
                    annotation = new PolylineAnnotation(points, pageNumber, polyLineAnnotation.Border.Width);
                }
                else if (pdfAnnotation is PdfLoadedPolygonAnnotation polygonAnnotation)
                {
                    var points = new List<Microsoft.Maui.Graphics.PointF>();
                    var polyvonPoints = polygonAnnotation.PolygonPoints;
                    var page = polygonAnnotation.Page;
                    var pageSize = page.Size;
                    for (int i = 0; i < polyvonPoints.Length - 1; i += 2)
                    {
                        Microsoft.Maui.Graphics.PointF formattedPoints = new Microsoft.Maui.Graphics.PointF(polyvonPoints[i], pageSize.Height - polyvonPoints[i + 1]);

                        var tempPoints = (Microsoft.Maui.Graphics.PointF)ConversionUtil.AdjustForRotation(pageSize.Width, pageSize.Height, page.Rotation, formattedPoints.X, formattedPoints.Y);

                        tempPoints = (Microsoft.Maui.Graphics.PointF)new Microsoft.Maui.Graphics.Point(tempPoints.X, tempPoints.Y);

                        // Every repeated vertex is dropped, including a closing vertex that
                        // repeats the first one, so each distinct point appears once.
                        if (!points.Contains(tempPoints))
                            points.Add(tempPoints);
                    }

                    annotation = new PolygonAnnotation(points, pageNumber, polygonAnnotation.Border.BorderLineWidth);
                }
                else if (pdfAnnotation is PdfLoadedInkAnnotation inkAnnotation)
                {
                    if (bounds.Y < 0)
                    {
                        bounds.Y = 0;
                    }

                    // The ink model is built from the raw point collection and the page height. On
                    // rotated pages each x,y pair is then transformed and stored through
                    // SetRotatedPointsCollection.
                    annotation = new InkAnnotation(inkAnnotation.BorderWidth, inkAnnotation.InkPointsCollection, pageNumber, inkAnnotation.Page.Size.Height);
                    var page = inkAnnotation.Page;
                    if (page.Rotation != 0)
                    {
                        var rotatedPoints = new List<List<float>>();
                        if (annotation is InkAnnotation tempInkAnnotation)
                        {
                            foreach (var inkPoint in tempInkAnnotation.PointsCollection)
                            {
                                var rotatedPoint = new List<float>();
                                for (int i = 0; i < inkPoint.Count; i = i + 2)
                                {
                                    var formattedPoint = ConversionUtil.AdjustForRotation(page.Size.Width, page.Size.Height, page.Rotation, inkPoint[i], inkPoint[i + 1]);

                                    formattedPoint = new Microsoft.Maui.Graphics.Point(formattedPoint.X, formattedPoint.Y);
                                    rotatedPoint.Add((float)formattedPoint.X);
                                    rotatedPoint.Add((float)formattedPoint.Y);
                                }

                                rotatedPoints.Add(rotatedPoint);
                            }

                            tempInkAnnotation.SetRotatedPointsCollection(rotatedPoints);
                        }
                    }
                }
                else if (pdfAnnotation is PdfLoadedRubberStampAnnotation stampAnnotation)
                {
                    Stream[]? images = null;
                    // The first embedded image is used when there is one. Otherwise a stamp is
                    // created only when its Name is one of the names IsValidIconName accepts.
                    // Other stamps produce no annotation and are not recorded as unsupported.
                    images = stampAnnotation.GetImages();
                    if (images != null && images.Length != 0)
                    {
                        if (images[0] != null)
                        {
                            annotation = new StampAnnotation(images[0], pageNumber, bounds);
                        }
                    }
                    else
                    {
                        if (stampAnnotation.Dictionary.ContainsKey("Name"))
                        {
                            string stampName = stampAnnotation.Dictionary.Items[new PdfName("Name")].ToString();
                            if (stampName != null)
                            {
                                var isValidIcon = this.IsValidIconName(stampName);
                                if (isValidIcon)
                                {
                                    annotation = new StampAnnotation(bounds, pageNumber, stampAnnotation);
                                }
                            }
                        }
                    }
                }
                else if (pdfAnnotation is PdfLoadedTextMarkupAnnotation textMarkupAnnotation)
                {
                    // Each markup rectangle is converted and adjusted for rotation. Their combined
                    // bounding box becomes the annotation bounds, and the page rotation is stored
                    // on the model. Markup types not handled by the switch leave the annotation
                    // null.
                    var type = textMarkupAnnotation.TextMarkupAnnotationType;
                    var boundsCollection = textMarkupAnnotation.BoundsCollection;
                    var rectList = new List<Microsoft.Maui.Graphics.RectF>();
                    var page = textMarkupAnnotation.Page;
                    var pageSize = page.Size;
                    foreach (var bound in boundsCollection)
                    {
                        var tempBounds = ConversionUtil.ConvertRectangleFToRectF(bound);
                        tempBounds = (RectF)ConversionUtil.AdjustForRotation(pageSize.Width, pageSize.Height, page.Rotation, tempBounds);
                        var point = new Microsoft.Maui.Graphics.Point(tempBounds.X, tempBounds.Y);
                        Microsoft.Maui.Graphics.RectF rect;
                        rect = new Microsoft.Maui.Graphics.RectF((float)point.X, (float)point.Y, tempBounds.Width, tempBounds.Height);
                        rectList.Add(rect);
                    }

                    var rectangleList = new List<Microsoft.Maui.Graphics.RectF>();
                    for (int i = 0; i < rectList.Count; i++)
                    {
                        var rectangle = new Microsoft.Maui.Graphics.RectF((float)rectList[i].X, (float)rectList[i].Y, rectList[i].Width, (float)rectList[i].Height);
                        rectangleList.Add(rectangle);
                    }

                    Microsoft.Maui.Graphics.RectF tempbound = ConversionUtil.GetBoundingBox(rectangleList);
                    bounds = tempbound;

                    switch (type)
                    {
                        case PdfTextMarkupAnnotationType.Highlight:
                            annotation = new HighlightAnnotation(pageNumber, rectList, bounds) { Rotation = page.Rotation };
                            break;
                        case PdfTextMarkupAnnotationType.Underline:
                            annotation = new UnderlineAnnotation(pageNumber, rectList, bounds) { Rotation = page.Rotation };
                            break;
                        case PdfTextMarkupAnnotationType.Squiggly:
                            annotation = new SquigglyAnnotation(pageNumber, rectList, bounds) { Rotation = page.Rotation };
                            break;
                        case PdfTextMarkupAnnotationType.StrikeOut:
                            annotation = new StrikeOutAnnotation(pageNumber, rectList, bounds) { Rotation = page.Rotation };
                            break;
                    }
                }
                else if (pdfAnnotation is PdfLoadedPopupAnnotation popupAnnotation)
                {
                    if (popupAnnotation is PdfLoadedStyledAnnotation styledAnnot)
                    {
                        var rect = styledAnnot.ObtainBounds();
                        bounds = new Microsoft.Maui.Graphics.RectF(rect.X, rect.Y, rect.Width, rect.Height);
                    }
                    var page = popupAnnotation.Page;
                    var pageSize = page.Size;
                    // Sticky notes move their origin for rotation without swapping width and
                    // height. For example, at 90° on a page 792 high, the origin (50,100) becomes
                    // (692,50).
                    bounds = (RectF)AdjustForStickyRotation(pageSize.Width, pageSize.Height, page.Rotation, bounds);
                    annotation = new StickyNoteAnnotation(pageNumber, bounds, pdfAnnotation.Text, popupAnnotation.Icon);
                    var cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
                    var dateTimeFormatPattern = cultureInfo.DateTimeFormat.ShortDatePattern + " " + cultureInfo.DateTimeFormat.ShortTimePattern;
                    // The modified date is formatted with the current culture's short date and
                    // short time patterns joined by a space, so the text depends on the device
                    // culture.
                    annotation.DateTime = popupAnnotation.ModifiedDate.ToString(dateTimeFormatPattern, cultureInfo);
                    annotation.Author = popupAnnotation.Author;
                }
                else if (pdfAnnotation is PdfLoadedFreeTextAnnotation freeTextAnnotation)
                {
                    if (freeTextAnnotation is PdfLoadedStyledAnnotation styledAnnot)
                    {
                        var rect = styledAnnot.ObtainBounds();
                        bounds = new Microsoft.Maui.Graphics.RectF(rect.X, rect.Y, rect.Width, rect.Height);
                    }
                    // Free text uses its own rotation helper, which swaps width and height at 90°
                    // and 270°.
                    bounds = (RectF)AdjustForFreeTextRotation(freeTextAnnotation.Page.Size.Width, freeTextAnnotation.Page.Size.Height, freeTextAnnotation.Page.Rotation, bounds);
                    annotation = new FreeTextAnnotation(pdfAnnotation.Text, pageNumber, bounds);
                }
                else
                {
                    // Types not listed above are kept so that saves can give them a printable
                    // appearance.
                    this.unsupportedPdfAnnotations?.Add(pdfAnnotation);
                }

                if (annotation != null)
                {
                    annotation.PropertyChanging += Annotation_PropertyChanging;
                    annotation.PropertyChanged += Annotation_PropertyChanged;
                    // Only the first CustomData value is kept.
                    if (pdfAnnotation.Dictionary.ContainsKey("CustomData"))
                    {
                        annotation.CustomData = loadedAnnotation.GetValues("CustomData").FirstOrDefault();
                    }

                    annotation.SetName(pdfAnnotation.Name);
                    // Border width becomes the thickness for ink and shapes, and shapes also get
                    // their border style set without change notifications. Colour comes from the
                    // PDF colour and fill from the inner colour; for free text both are replaced
                    // below.
                    if (annotation is InkAnnotation isInk)
                        isInk.SetThickness(pdfAnnotation.Border.Width);
                    else if (annotation is ShapeAnnotation shapeAnnot)
                    {
                        shapeAnnot.SetThickness(pdfAnnotation.Border.Width);
                        SetBorderStyle(shapeAnnot, loadedAnnotation);
                    }

                    // Colour channels are copied one by one, alpha included.
                    annotation.SetColor(new Microsoft.Maui.Graphics.Color(pdfAnnotation.Color.R, pdfAnnotation.Color.G, pdfAnnotation.Color.B, pdfAnnotation.Color.A));
                    annotation.SetFillColor(new Microsoft.Maui.Graphics.Color(pdfAnnotation.InnerColor.R, pdfAnnotation.InnerColor.G, pdfAnnotation.InnerColor.B, pdfAnnotation.InnerColor.A));
                    annotation.SetOpacity(pdfAnnotation.Opacity);

                    //// Annotation flags - 0x00000084 for locked and printable
                    if ((int)pdfAnnotation.AnnotationFlags == 132)
                        annotation.SetIsLocked(true);

                    if (annotation is FreeTextAnnotation freeText && pdfAnnotation is PdfLoadedFreeTextAnnotation loadedFreeText)
                    {
                        // Free text follows the page rotation only when its own Rotate is 0;
                        // otherwise its rotation is set to 0. Its text colour becomes the model
                        // colour and the PDF colour becomes the fill. It is also marked as not
                        // newly added.
                        if (loadedFreeText.Rotate == PdfAnnotationRotateAngle.RotateAngle0)
                            freeText.SetFreeTextRotation(loadedAnnotation.Page.Rotation);
                        else
                            freeText.FreeTextRotation = 0;
                        freeText.IsNewlyAdded = false;
                        freeText.SetBorderThickness(pdfAnnotation.Border.Width);
                        annotation.SetColor(new Microsoft.Maui.Graphics.Color(loadedFreeText.TextMarkupColor.R, loadedFreeText.TextMarkupColor.G, loadedFreeText.TextMarkupColor.B, loadedFreeText.TextMarkupColor.A));
                        annotation.SetFillColor(new Microsoft.Maui.Graphics.Color(pdfAnnotation.Color.R, pdfAnnotation.Color.G, pdfAnnotation.Color.B, pdfAnnotation.Color.A));
                        freeText.SetTextSize((float)loadedFreeText.Font.Size);
                        freeText.SetBorderColor(new Microsoft.Maui.Graphics.Color(loadedFreeText.BorderColor.R, loadedFreeText.BorderColor.G, loadedFreeText.BorderColor.B, loadedFreeText.BorderColor.A));
                    }

                    // Sticky notes have two extra flag combinations: one locks the note and one
                    // hides it.
                    if (annotation is StickyNoteAnnotation stickyNote)
                    {
                        //// Here 156 value is for Locked, NoRotate, NoZoom and Print flags.
                        if ((int)pdfAnnotation.AnnotationFlags == 156)
                        {
                            annotation.SetIsLocked(true);
                        }

                        //// Hidden with NoZoom and NoRotate flags
                        if (pdfAnnotation.AnnotationFlags == (PdfAnnotationFlags.Hidden | PdfAnnotationFlags.NoZoom | PdfAnnotationFlags.NoRotate))
                        {
                            annotation.Hidden = true;
                        }
                    }

                    // Only the Hidden flag on its own hides other annotations. Hidden combined
                    // with further flags does not, except for the sticky-note case above.
                    if (pdfAnnotation.AnnotationFlags == PdfAnnotationFlags.Hidden)
                    {
                        annotation.Hidden = true;
                    }

                    // Recorded for every model produced here, hidden ones included, so saves and
                    // imports recognize them later.
                    this.MapAnnotationToPdfAnnotation(annotation, pdfAnnotation);
                }
            }

            return annotation;
        }

        /// <summary>
        /// Compares case-insensitively, through ToUpper in the current culture, against fifteen
        /// fixed stamp names. Each name is accepted in three spellings: bare, with a /SB prefix, or
        /// with a /#23 prefix. Any other string is rejected.
        /// </summary>
        bool IsValidIconName(string icon)
        {
            if (icon.ToUpper() == "APPROVED" ||
                icon.ToUpper() == "/SBAPPROVED" ||
                icon.ToUpper() == "/#23APPROVED")
                return true;
            else if (icon.ToUpper() == "ASIS" ||
                icon.ToUpper() == "/SBASIS" ||
                icon.ToUpper() == "/#23ASIS")
                return true;
            else if (icon.ToUpper() == "DEPARTMENTAL" ||
                icon.ToUpper() == "/SBDEPARTMENTAL" ||
                icon.ToUpper() == "/#23DEPARTMENTAL")
                return true;
            else if (icon.ToUpper() == "EXPIRED" ||
                icon.ToUpper() == "/SBEXPIRED" ||
                icon.ToUpper() == "/#23EXPIRED")
                return true;
            else if (icon.ToUpper() == "DRAFT" ||
                icon.ToUpper() == "/SBDRAFT" ||
                icon.ToUpper() == "/#23DRAFT")
                return true;
            else if (icon.ToUpper() == "CONFIDENTIAL" ||
                icon.ToUpper() == "/SBCONFIDENTIAL" ||
                icon.ToUpper() == "/#23CONFIDENTIAL")
                return true;
            else if (icon.ToUpper() == "VOID" ||
                icon.ToUpper() == "/SBVOID" ||
                icon.ToUpper() == "/#23VOID")
                return true;
            else if (icon.ToUpper() == "FINAL" ||
                icon.ToUpper() == "/SBFINAL" ||
                icon.ToUpper() == "/#23FINAL")
                return true;
            else if (icon.ToUpper() == "NOTAPPROVED" ||
                icon.ToUpper() == "/SBNOTAPPROVED" ||
                icon.ToUpper() == "/#23NOTAPPROVED")
                return true;
            else if (icon.ToUpper() == "COMPLETED" ||
                icon.ToUpper() == "/SBCOMPLETED" ||
                icon.ToUpper() == "/#23COMPLETED")
                return true;
            else if (icon.ToUpper() == "FORPUBLICRELEASE" ||
                icon.ToUpper() == "/SBFORPUBLICRELEASE" ||
                icon.ToUpper() == "/#23FORPUBLICRELEASE")
                return true;
            else if (icon.ToUpper() == "NOTFORPUBLICRELEASE" ||
                icon.ToUpper() == "/SBNOTFORPUBLICRELEASE" ||
                icon.ToUpper() == "/#23NOTFORPUBLICRELEASE")
                return true;
            else if (icon.ToUpper() == "FORCOMMENT" ||
                icon.ToUpper() == "/SBFORCOMMENT" ||
                icon.ToUpper() == "/#23FORCOMMENT")
                return true;
            else if (icon.ToUpper() == "PRELIMINARYRESULTS" ||
                icon.ToUpper() == "/SBPRELIMINARYRESULTS" ||
                icon.ToUpper() == "/#23PRELIMINARYRESULTS")
                return true;
            else if (icon.ToUpper() == "INFORMATIONONLY" ||
                icon.ToUpper() == "/SBINFORMATIONONLY" ||
                icon.ToUpper() == "/#23INFORMATIONONLY")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Passes field changes on with the field as the sender.
        /// </summary>
        private void FormField_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            FormFieldPropertyChanged?.Invoke(sender, e);
        }

        private void FormField_FormFieldFocusChanged(object? sender, FormFieldFocusChangedEvenArgs e)
        {
            FormFieldFocusChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Passes annotation changes on with the annotation as the sender.
        /// </summary>
        private void Annotation_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            AnnotationPropertyChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Square models take their border style from a loaded rectangle or square annotation, and
        /// polygon models from a loaded polygon annotation. Other pairings keep the model's current
        /// style. The setter used here raises no change notification, so loading does not look like
        /// a user edit.
        /// </summary>
        private void SetBorderStyle(ShapeAnnotation annotation, PdfLoadedAnnotation pdfAnnotation)
        {
            if (annotation != null && pdfAnnotation != null)
            {
                if (annotation is SquareAnnotation squareAnnot)
                {
                    var borderStyle = squareAnnot.BorderStyle;
                    if (pdfAnnotation is PdfLoadedRectangleAnnotation rectangleAnnot)
                        borderStyle = rectangleAnnot.BorderEffect.Style;
                    else if (pdfAnnotation is PdfLoadedSquareAnnotation squareAnnotation)
                        borderStyle = squareAnnotation.BorderEffect.Style;
                    squareAnnot.SetBorderStyleWithoutNotification(borderStyle);
                }
                else if (annotation is PolygonAnnotation polygonAnnot)
                {
                    var borderStyle = polygonAnnot.BorderStyle;
                    if (pdfAnnotation is PdfLoadedPolygonAnnotation loadedPolygonAnnot)
                        borderStyle = loadedPolygonAnnot.BorderEffect.Style;
                    polygonAnnot.SetBorderStyleWithoutNotification(borderStyle);
                }
            }
        }

        /// <summary>
        /// Method to render the annotation.
        /// </summary>
        /// <param name="e"></param>
        internal void RenderAnnotations(PdfPageView e)
        {
            // Makes sure the page has been parsed. If another call is parsing it, this one waits;
            // otherwise the page is parsed here, synchronously, before drawing.
            if (this.parsedAnnotationPageNumbers != null && !this.parsedAnnotationPageNumbers.Contains(e.PageNumber))
            {
                if (this.parsingAnnotationPageNumbers != null && this.parsingAnnotationPageNumbers.Contains(e.PageNumber))
                    this.WaitForParsingPageAnnotations(e.PageNumber);
                else if (this.documentManager?.LoadedDocument != null)
                    this.LoadAnnotations(this.documentManager.LoadedDocument.Pages[e.PageNumber - 1], e.PageNumber);
            }

            // Once every page has been parsed, the collection is filtered with Where; before that
            // the whole collection is scanned. Both paths add the annotations whose page number
            // matches the view.
            if (this.documentManager != null && this.documentManager.LoadedDocument != null && this.parsedAnnotationPageNumbers?.Count == this.documentManager.PageCount && this.Annotations != null)
            {
                var annotationsInPage = this.Annotations.Where(x => x.PageNumber == e.PageNumber);
                if (annotationsInPage.Any() && e != null)
                {
                    foreach (var item in annotationsInPage)
                    {
                        e.AddAnnotation(item);
                    }
                }
            }
            else if (this.Annotations != null && this.Annotations.Any() && e != null)
            {
                foreach (var annotation in this.Annotations)
                {
                    if (e.PageNumber == annotation.PageNumber)
                    {
                        e.AddAnnotation(annotation);
                    }
                }
            }

            // In ink mode, strokes not yet confirmed for this page are added to the view as well.
            if (this.AnnotationMode == AnnotationMode.Ink && this.UnconfirmedInks != null && e != null)
            {
                var resultAnnotations = this.UnconfirmedInks.Where(x => x.PageNumber == e.PageNumber);
                if (resultAnnotations.Any())
                {
                    foreach (var item in resultAnnotations)
                    {
                        e.AddAnnotation(item);
                    }
                }
            }
        }

        /// <summary>
        /// Method to render the form fileds.
        /// </summary>
        /// <param name="e"></param>
        internal void RenderFormFields(PdfPageView e)
        {
            if (this.FormWidgets != null)
            {
                // Widget PageIndex is zero-based while the view's PageNumber is one-based, hence
                // the − 1.
                var widgets = this.FormWidgets.Where(x => x.PageIndex == e.PageNumber - 1);
                if (widgets.Any())
                {
                    foreach (var widget in widgets)
                    {
                        e.AddFormWidget(widget);
                    }
                }
            }
        }

        /// <summary>
        /// Method to set document manager.
        /// </summary>
        /// <param name="manager"></param>
        internal void SetDocumentManager(PdfDocumentManager? manager)
        {
            // A null argument is ignored, so this method cannot clear the manager; only Dispose
            // does that.
            if (manager != null)
            {
                this.documentManager = manager;
            }
        }

        /// <summary>
        /// Method to refresh annotation.
        /// </summary>
        internal void RefreshAnnotations()
        {
            if (this.Annotations != null)
            {
                foreach (var annotation in this.Annotations)
                {
                    // Marks every annotation's view as needing a redraw; nothing is drawn here.
                    annotation.MarkAnnotationViewDirty = true;
                }
            }
        }

        /// <summary>
        /// Method to unload annotatio and form view models.
        /// </summary>
        internal void Unload()
        {
            // Unlike Dispose, this empties the collections but keeps them, along with the manager,
            // settings and event subscribers, so the loader can take another document.
            this.parsedAnnotationPageNumbers?.Clear();
            this.parsingAnnotationPageNumbers?.Clear();
            this.Annotations?.Clear();
            this.FormFields?.Clear();
            this.FormWidgets?.Clear();
            this.CustomBookmarks?.Clear();
            this.PdfAnnotationMap?.Clear();
            this.removedPdfAnnotations?.Clear();
            this.unsupportedPdfAnnotations?.Clear();
            this.UnconfirmedInks?.Clear();
            this.isFlattenRequiredOnSave = false;
            this.BackupAnnotation?.Clear();
            this.Bookmarks?.Clear();
        }

        /// <summary>
        /// Method to render link annotation.
        /// </summary>
        /// <param name="e">The PdfPageView.</param>
        internal void RenderLinkAnnotations(PdfPageView e)
        {
            // Link views are created anew on every call, with bounds in unscaled page units, then
            // scaled by the manager's page size multiplier. For example, a multiplier of 1.5 turns
            // (100,200,50,20) into (150,300,75,30). Each view is added as an absolutely positioned
            // child of the page view.
            double pageSizeMultiplier = 1.0;
            if (documentManager != null)
            {
                pageSizeMultiplier = documentManager.PageSizeMultiplier;
            }

            var linkViews = this.GetLinkViews(e.PageNumber - 1);
            if (linkViews != null && linkViews.Any())
            {
                foreach (LinkView btn in linkViews)
                {
                    double x = btn.UnscaledBounds.X * pageSizeMultiplier;
                    double y = btn.UnscaledBounds.Y * pageSizeMultiplier;
                    double width = btn.UnscaledBounds.Width * pageSizeMultiplier;
                    double height = btn.UnscaledBounds.Height * pageSizeMultiplier;

                    Microsoft.Maui.Graphics.Rect rect = new Microsoft.Maui.Graphics.Rect(x, y, width, height);
                    AbsoluteLayout.SetLayoutBounds(btn, rect);
                    e.Children.Add(btn);
                }
            }
        }

        /// <summary>
        /// Method to on form field tapped.
        /// </summary>
        /// <param name="e">The FormWidget.</param>
        internal void OnFormFieldTapped(FormWidget e)
        {
            this.FormFieldTapped?.Invoke(this, new FormFieldEventArgs(e));
        }

        /// <summary>
        /// Method to on link annotation tapped.
        /// </summary>
        /// <param name="e">The LinkView.</param>
        internal void OnLinkTapped(LinkView e)
        {
            this.LinkTapped?.Invoke(this, new LinkTappedEventArgs(e));
        }

        /// <summary>
        /// Method to sticky note tapped.
        /// </summary>
        /// <param name="e">The Annotation.</param>
        internal void OnStickyNoteDoubleTapped(Annotation e)
        {
            StickyNoteDoubleTapped?.Invoke(this, new AnnotationEventArgs(e));
        }

        /// <summary>
        /// Method to free text annotation tapped.
        /// </summary>
        /// <param name="e">The Annotation.</param>
        internal void OnFreeTextDoubleTapped(Annotation e)
        {
            FreeTextAnnotationDoubleTapped?.Invoke(this, new AnnotationEventArgs(e));
        }

        /// <summary>
        /// Method to get link view.
        /// </summary>
        /// <param name="pageNumber">The PageNumber.</param>
        /// <returns>The list of LinkView.</returns>
        internal List<LinkView> GetLinkViews(int pageNumber)
        {
            // pageNumber here is zero-based; each LinkView stores the one-based page number.
            var linkViews = new List<LinkView>();
            var currentPage = documentManager?.LoadedDocument?.Pages[pageNumber] as PdfLoadedPage;

            if (currentPage != null)
            {
                foreach (PdfAnnotation annotation in currentPage.Annotations)
                {
                    if ((annotation is PdfUriAnnotation || annotation is PdfLoadedUriAnnotation || annotation is PdfLoadedTextWebLinkAnnotation) || annotation is PdfLoadedDocumentLinkAnnotation)
                    {
                        //// Here, bounds has the annotation's location from the bottom. It means when converting to the viewer the bounds at the bottom will be the page's height.
                        //// To handle this case getting the origin and dimensions from the document directly, because the bottom side location of the annotation
                        //// is the relative position of the annotation based on the origin top.
                        Syncfusion.Drawing.RectangleF rect = annotation.Bounds;

                        var linkViewbounds = new Microsoft.Maui.Graphics.Rect(rect.X, rect.Y, rect.Width, rect.Height);

                        if (rect.Bottom > currentPage.Size.Height)
                        {
                            //// When the link annotation location from the document is at bottom.
                            //// Here need to get the underhang location of the link annotation, to render the link from the page otherwise the totl rect is getting excluded from the page and it throws exception.
                            linkViewbounds.Height = linkViewbounds.Height - (currentPage.Size.Height - rect.Bottom);
                        }
                        else if (rect.Top < 0)
                        {
                            //// When the link annotation location from the document is at top.
                            //// Here need to get the underhang location of the link annotation, to render the link from the page otherwise the totl rect is getting excluded from the page and it throws exception.
                            linkViewbounds = new Microsoft.Maui.Graphics.Rect(rect.X, 0, rect.Width, rect.Height + rect.Top);
                        }

                        // Links are transparent overlays. URI annotations that were not read from
                        // the file keep their bounds as they are; every other link is adjusted for
                        // the page rotation.
                        LinkView linkView = new LinkView
                        {
                            BackgroundColor = Colors.Transparent,
                            Opacity = 0.25,
                            PageNumber = pageNumber + 1,
                            UnscaledBounds = annotation is PdfUriAnnotation ? linkViewbounds
                                : ConversionUtil.AdjustForRotation(currentPage.Size.Width, currentPage.Size.Height, currentPage.Rotation, linkViewbounds)
                        };
                        // A document link stores its target page, one-based, and the target
                        // location adjusted for that page's rotation. URI and text web links store
                        // their address instead.
                        if (annotation is PdfLoadedDocumentLinkAnnotation docAnnotation)
                        {
                            if (docAnnotation.Destination != null)
                            {
                                var loadedPage = (PdfLoadedPage)docAnnotation.Destination!.Page!;
                                linkView.DestinationPageNumber = documentManager!.LoadedDocument!.Pages.IndexOf(loadedPage) + 1;
                                var point = ConversionUtil.AdjustForRotation(loadedPage.Size.Width, loadedPage.Size.Height, loadedPage.Rotation, docAnnotation.Destination.Location.X, docAnnotation.Destination.Location.Y);
                                linkView.Destination = new Microsoft.Maui.Graphics.Point(point.X, point.Y);
                            }
                        }
                        else if (annotation is PdfLoadedUriAnnotation loadedUriAnnotation)
                        {
                            linkView.Uri = loadedUriAnnotation.Uri;
                        }
                        else if (annotation is PdfUriAnnotation uriAnnotation)
                        {
                            linkView.Uri = uriAnnotation.Uri;
                        }
                        else if (annotation is PdfLoadedTextWebLinkAnnotation loadedWebLinkAnnotation)
                        {
                            linkView.Uri = loadedWebLinkAnnotation.Url;
                        }

                        linkViews.Add(linkView);
                    }
                }
            }

            return linkViews;
        }

        /// <summary>
        /// Moves only the origin for the page rotation; width and height stay the same. For
        /// example, on a 612×792 page, (100,200) becomes (592,100) at 90°, (512,592) at 180° and
        /// (200,512) at 270°. Rotation 0 returns the rectangle unchanged.
        /// </summary>
        private Microsoft.Maui.Graphics.Rect AdjustForStickyRotation(double pageWidth, double pageHeight, PdfPageRotateAngle rotation, Microsoft.Maui.Graphics.Rect rect)
        {
            if (rotation == PdfPageRotateAngle.RotateAngle90)
            {
                var x = pageHeight - rect.Y;
                var y = rect.X;
                return new Microsoft.Maui.Graphics.Rect(x, y, rect.Width, rect.Height);
            }
            else if (rotation == PdfPageRotateAngle.RotateAngle180)
            {
                var x = pageWidth - rect.X;
                var y = pageHeight - rect.Y;
                return new Microsoft.Maui.Graphics.Rect(x, y, rect.Width, rect.Height);
            }
            else if (rotation == PdfPageRotateAngle.RotateAngle270)
            {
                var x = rect.Y;
                var y = pageWidth - rect.X;
                return new Microsoft.Maui.Graphics.Rect(x, y, rect.Width, rect.Height);
            }

            return rect;
        }

        /// <summary>
        /// Uses the far corner of the rectangle and swaps width and height at 90° and 270°. For
        /// example, on a 612×792 page, (100,200,150,40) becomes (552,100,40,150) at 90°,
        /// (362,552,150,40) at 180° and (200,362,40,150) at 270°.
        /// </summary>
        private Microsoft.Maui.Graphics.Rect AdjustForFreeTextRotation(double pageWidth, double pageHeight, PdfPageRotateAngle rotation, Microsoft.Maui.Graphics.Rect rect)
        {
            if (rotation == PdfPageRotateAngle.RotateAngle90)
            {
                var y = rect.Y + rect.Height;
                var x = pageHeight - y;
                var y1 = rect.X;
                return new Microsoft.Maui.Graphics.Rect(x, y1, rect.Height, rect.Width);
            }
            else if (rotation == PdfPageRotateAngle.RotateAngle180)
            {
                var x = rect.X + rect.Width;
                var y = rect.Y + rect.Height;
                var x1 = pageWidth - x;
                var y1 = pageHeight - y;
                return new Microsoft.Maui.Graphics.Rect(x1, y1, rect.Width, rect.Height);
            }
            else if (rotation == PdfPageRotateAngle.RotateAngle270)
            {
                var x = rect.X + rect.Width;
                var y = rect.Y;
                var x1 = pageWidth - x;
                var y1 = y;
                return new Microsoft.Maui.Graphics.Rect(y1, x1, rect.Height, rect.Width);
            }

            return rect;
        }

        /// <summary>
        /// Method to dispose.
        /// </summary>
        internal void Dispose()
        {
            // Unlike Unload, this sets the collections, the manager and the settings to null. Most
            // methods check for null, so later calls mostly do nothing.
            this.parsedAnnotationPageNumbers?.Clear();
            this.parsedAnnotationPageNumbers = null;
            this.parsingAnnotationPageNumbers?.Clear();
            this.parsingAnnotationPageNumbers = null;
            this.Annotations?.Clear();
            this.Annotations = null;
            this.FormFields?.Clear();
            this.FormFields = null;
            this.FormWidgets?.Clear();
            this.FormWidgets = null;
            this.CustomBookmarks?.Clear();
            this.CustomBookmarks = null;
            this.PdfAnnotationMap?.Clear();
            this.PdfAnnotationMap = null;
            this.removedPdfAnnotations?.Clear();
            this.removedPdfAnnotations = null;
            this.unsupportedPdfAnnotations?.Clear();
            this.unsupportedPdfAnnotations = null;
            this.UnconfirmedInks?.Clear();
            this.UnconfirmedInks = null;
            this.BackupAnnotation?.Clear();
            this.BackupAnnotation = null;
            this.Bookmarks?.Clear();
            this.Bookmarks = null;
            this.isFlattenRequiredOnSave = false;
            if (this.documentManager != null)
                this.documentManager = null;
            if (this.Settings != null)
                this.Settings = null;

            // Removes every subscriber from each event, so the loader no longer holds references
            // to handlers.
            this.LinkTapped = null;
            this.AnnotationContainerTapped = null;
            this.FormFieldTapped = null;
            this.PropertyChanged = null;
            this.PanModeChangeRequested = null;
            this.AnnotationSelected = null;
            this.AnnotationDeselected = null;
            this.AnnotationAdded = null;
            this.InkSessionEnded = null;
            this.AnnotationPropertyChanging = null;
            this.AnnotationPropertyChanged = null;
            this.FormFieldPropertyChanged = null;
            this.FormFieldFocusChanged = null;
            this.InkErased = null;
            this.PageTapped = null;
            this.PageTappedToAddSignature = null;
            this.StickyNoteDoubleTapped = null;
            this.StickyNoteSelected = null;
            this.StickyNotePointerEntered = null;
            this.StickyNotePointerExited = null;
            this.FreeTextAnnotationDoubleTapped = null;
        }
        #endregion

    }
}

/*
 * Loads a PDF from a stream or a byte array into two parsed copies and lays out every page in one
 * vertical column of scaled rectangles, raising events for success, failure and password prompts.
 * One copy keeps the document's own annotations and form fields. The other has its form fields
 * removed, signed signatures flattened and, if asked, some free-text annotations flattened, and is
 * saved to a memory stream for page rendering. Form fields and annotations load on background
 * tasks, and a shared lock guards the rendering copy. UnloadCurrentDocument cancels those tasks
 * and resets the layout so the next load starts empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Raises PropertyChanged only for PageCount, so bindings see the new count when a document
    /// loads or unloads.
    /// </summary>
    internal class PdfDocumentManager : INotifyPropertyChanged
    {
        private int m_pageCount = 0;
        internal string Password = null;
        /// <summary>
        /// Vertical gap, in the same units as the page rectangles, added between pages in
        /// LoadPages. It is rescaled with everything else when RealignPageBounds changes the
        /// multiplier.
        /// </summary>
        private double m_pageSpacing = 4;
        /// <summary>
        /// Running bottom edge of the page column. LoadPages uses it as each new page's Y and then
        /// adds the page height and spacing. With MaxPageWidth it forms the size reported by
        /// GetDocumentSize.
        /// </summary>
        private double m_totalDocumentHeight = 0;
        /// <summary>
        /// Second parse of the same source. StartLoading saves it to a stream after LoadForm and
        /// LoadPages have changed it, and that stream feeds the page content provider.
        /// LoadedDocument stays unchanged for annotation and form loading.
        /// </summary>
        private Syncfusion.Pdf.Parsing.PdfLoadedDocument RenderingLoadedDocument;
        private DocumentLoadedEventArgs m_documentLoadedEventArgs;
        /// <summary>
        /// Only ever set to Unsupported by a load or back to None by UnloadCurrentDocument, so it
        /// stays Unsupported until the document is unloaded.
        /// </summary>
        private FlattenOptions? flattenOptions = FlattenOptions.None;
        private System.Threading.CancellationTokenSource m_cancellationTokenSource = null;
        /// <summary>
        /// Set by LoadPages when cancellation stops the page loop, so StartLoading skips creating a
        /// content provider for a half-built layout.
        /// </summary>
        private bool loadPagesCancelled = false;

        /// <summary>
        /// Gets or sets the value of maxpage width.
        /// </summary>
        internal double MaxPageWidth { get; set; } = 0;

        /// <summary>
        /// Gets or sets the value of maximum page size multiplier.
        /// </summary>
        private double MaxPageSizeMultiplier { get; set; } = 0;
       
        /// <summary>
        /// Gets or sets the value of pagesbounds info.
        /// </summary>
        internal System.Collections.Generic.Dictionary<int, Rect> PagesBoundsInfo { get; private set; }

        /// <summary>
        /// Gets or sets the value of pagecontent manager.
        /// </summary>
        internal PdfPageContentManager PageContentManager { get; private set; }

        /// <summary>
        /// Gets or sets the value of loaded document.
        /// </summary>
        internal Syncfusion.Pdf.Parsing.PdfLoadedDocument LoadedDocument { get; private set; }
        /// <summary>
        /// Scale from PDF points to layout units. LoadPages derives it from the screen space and
        /// RealignPageBounds can lower it. ResetData sets it back to 1.
        /// </summary>
        private double pageSizeMultiplier = 1;

        /// <summary>
        /// Gets or sets the value of page size multiplier.
        /// </summary>
        internal double PageSizeMultiplier
        {
            get
            {
                return pageSizeMultiplier;
            }
            set
            {
                pageSizeMultiplier = value;
                // Copies the scale into AnnotationConstants so annotation code uses the same
                // factor as the page layout.
                AnnotationConstants.PageSizeMultiplier = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of deviceDensitu.
        /// </summary>
        internal double DeviceDensity { get; set; } = 1.0;

        /// <summary>
        /// Gets or sets the value of textinfomanager
        /// </summary>
        internal TextInfoManager TextInfoManager { get; set; }

        // Flag to determine whether cancel other annotation loading task.
        private bool cancelAnnotationsLoadingTask;

        // Task instance to handle the asynchronous annotation loading.
        private System.Threading.Tasks.Task annotationsLoadingTask;

        // Task instance to handle the asynchronous form field loading.
        private System.Threading.Tasks.Task formFieldLoadingTask;

        // Annotations loader instance use to load annotations from current loaded document.
        internal AnnotationsLoader annotationsLoader;

        /// <summary>
        /// Gets or sets a value indicating whether cancel form field loading task.
        /// </summary>
        internal bool CancelFormFieldLoadingTask { get; set; } = false;

        /// <summary>
        /// Gets or sets the value of page count.
        /// </summary>
        internal int PageCount
        {
            get
            {
                return m_pageCount;
            }
            private set
            {
                m_pageCount = value;
                // PropertyChanged fires on every assignment, even when the value is unchanged.
                OnPropertyChanged(nameof(PageCount));
            }
        }
        
        /// <summary>
        /// Gets or sets the value of cancellation token source.
        /// </summary>
        internal System.Threading.CancellationTokenSource CancellationTokenSource
        {
            get
            {
                return m_cancellationTokenSource;
            }
            set
            {
                m_cancellationTokenSource = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is loading in progress.
        /// </summary>
        internal bool IsLoadingInProgress { get; set; }

        /// <summary>
        /// Width available on screen for the widest page. When it is null, LoadPages never
        /// recomputes either multiplier.
        /// </summary>
        private double? m_screenSpace;

        /// <summary>
        /// Guards RenderingLoadedDocument. The form-field task, page flattening, saving in
        /// StartLoading and disposal in UnloadCurrentDocument each take this lock before touching
        /// it.
        /// </summary>
        private readonly object m_formfieldLock = new object();


        /// <summary>
        /// Occurs when property is changed.        
        /// </summary>
        /// 
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when Document is loaded.
        /// </summary>
        internal event EventHandler<DocumentLoadedEventArgs> DocumentLoadingCompleted;

        /// <summary>
        /// Occurs when document loading has been failed.
        /// </summary>
        internal event EventHandler<DocumentLoadFailedEventArgs> DocumentLoadingFailed;

        /// <summary>
        /// Occurs when password has been requested to decrypt PDF document.
        /// </summary>
        internal event EventHandler<PasswordRequestedEventArgs> PasswordRequested;

        /// <summary>
        /// Occurs when pdf password has been verified.
        /// </summary>
        internal event EventHandler<EventArgs> PasswordVerified;

        /// <summary>
        /// Method to invoke when property gets changed.
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName = "")
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Method to invoke when new pdf document need to be loaded.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="password"></param>
        internal void LoadNewDocument(Stream stream, string password = null,
            FlattenOptions? option = FlattenOptions.None, double? screenSpace = null)
        {
            // Parses the document twice, rejects XFA forms, and then starts loading. Failures go
            // to HandledException, which can turn a missing password into a PasswordRequested
            // event.
            try
            {
                this.IsLoadingInProgress = true;
                m_screenSpace = screenSpace;

                if (password == null)
                {
                    // Both documents are built from the same stream. The rendering copy is the one
                    // later stripped of fields and saved.
                    LoadedDocument = new Syncfusion.Pdf.Parsing.PdfLoadedDocument(stream);
                    if (option == FlattenOptions.Unsupported)
                        this.flattenOptions = option;
                    RenderingLoadedDocument = new Syncfusion.Pdf.Parsing.PdfLoadedDocument(stream);
                }
                else
                {
                    LoadedDocument = new Syncfusion.Pdf.Parsing.PdfLoadedDocument(stream, password);
                    if (option == FlattenOptions.Unsupported)
                        this.flattenOptions = option;
                    RenderingLoadedDocument = new Syncfusion.Pdf.Parsing.PdfLoadedDocument(stream, password);
                    // Raised only after both parses succeed with the given password. If the
                    // password is wrong, a constructor throws first and the catch block runs
                    // instead.
                    PasswordVerified?.Invoke(this, EventArgs.Empty);
                }

                // An XFA form stops loading here. InvokeDocumentLoadFailed also clears
                // IsLoadingInProgress.
                if (LoadedDocument.IsXFAForm)
                {
                    var exception = new Exception("This PDF cannot be loaded because it contains an XFA form.");
                    this.InvokeDocumentLoadFailed(exception, exception.Message);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Passes the original source along, so a password prompt can hand it back for a
                // retry.
                HandledException(ex, stream, password);
                return;
            }
            // Runs outside the try block, so exceptions thrown while laying out or saving pages
            // are not turned into load-failed events here.
            this.StartLoading(password);
        }
        /// <summary>
        /// Method to invoke when new pdf document need to be loaded.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="password"></param>
        internal void LoadNewDocument(byte[] data, string password = null,
            FlattenOptions? option = FlattenOptions.None, double? screenSpace = null)
        {
            try
            {
                // Same steps as the stream overload, but this overload never sets
                // IsLoadingInProgress to true itself.
                m_screenSpace = screenSpace;
                if (password == null)
                {
                    LoadedDocument = new Syncfusion.Pdf.Parsing.PdfLoadedDocument(data);
                    if (option == FlattenOptions.Unsupported)
                        this.flattenOptions = option;
                    RenderingLoadedDocument = new Syncfusion.Pdf.Parsing.PdfLoadedDocument(data);
                }
                else
                {
                    LoadedDocument = new Syncfusion.Pdf.Parsing.PdfLoadedDocument(data, password);
                    if (option == FlattenOptions.Unsupported)
                        this.flattenOptions = option;
                    RenderingLoadedDocument = new Syncfusion.Pdf.Parsing.PdfLoadedDocument(data, password);
                    PasswordVerified?.Invoke(this, EventArgs.Empty);
                }

                if (LoadedDocument.IsXFAForm)
                {
                    var exception = new Exception("This PDF cannot be loaded because it contains an XFA form.");
                    this.InvokeDocumentLoadFailed(exception, exception.Message);
                    return;
                }

            }
            catch (Exception ex)
            {
                HandledException(ex, data, password);
                return;
            }

            this.StartLoading(password);
        }

        /// <summary>
        /// Used to load the annotations form loaded document.
        /// </summary>
        private void LoadAnnotations()
        {
            // Runs on the background task started by StartLoading. It checks the cancel flag
            // before each page, so cancelling stops it at the next page boundary.
            if (LoadedDocument != null)
            {
                int count = LoadedDocument.PageCount;
                var loadedPages = LoadedDocument.Pages;
                for (int i = 0; i < count; i++)
                {
                    if (cancelAnnotationsLoadingTask)
                        break;
                    var pageBase = loadedPages[i] as Syncfusion.Pdf.PdfPageBase;
                    // Page numbers passed to the loader are 1-based, while the page collection
                    // index is 0-based.
                    annotationsLoader?.LoadAnnotations(pageBase, i + 1);
                }
            }
        }

        /// <summary>
        /// Used to await the annoation loading task completion.
        /// </summary>
        /// <param name="value">specify the value.</param>
        internal void AwaitAnnotationsLoadingTaskCompletion(bool value = false)
        {
            // Passing true sets the cancel flag, then blocks until the task ends. The flag is
            // cleared afterwards so the next load's task is not cancelled right away.
            if (value)
                cancelAnnotationsLoadingTask = true;
            if (this.annotationsLoadingTask != null && !this.annotationsLoadingTask.IsCompleted)
                this.annotationsLoadingTask.Wait();
            cancelAnnotationsLoadingTask = false;
        }

        /// <summary>
        /// Used to await the form field loading task completion.
        /// </summary>
        /// <param name="value">specify the value.</param>
        internal void AwaitFormFieldLoadingTaskCompletion(bool value = false)
        {
            // Same wait-then-reset pattern as the annotation task, but using the
            // CancelFormFieldLoadingTask property as the flag.
            if (value)
                CancelFormFieldLoadingTask = true;
            if (this.formFieldLoadingTask != null && !this.formFieldLoadingTask.IsCompleted)
                this.formFieldLoadingTask.Wait();
            CancelFormFieldLoadingTask = false;
        }

        private void HandledException(Exception ex, object documentSource, string password)
        {
            if (ex != null)
            {
                // With no password given, the library's invalid-password message for an encrypted
                // file becomes a PasswordRequested event carrying the source. Any other error, or
                // that message when a password was given, becomes a load failure.
                if (password == null && ex.Message == "Can't open an encrypted document. The password is invalid.")
                    this.InvokePasswordRequestEvent(documentSource);
                else
                    this.InvokeDocumentLoadFailed(ex, ex.Message.ToString());
            }
            else
                this.InvokeDocumentLoadFailed(null, null);
        }

        /// <summary>
        /// Call to unload current document.
        /// </summary>
        internal void UnloadCurrentDocument()
        {
            // Background tasks are stopped before the documents are closed, because both tasks
            // read those documents.
            this.AwaitFormFieldLoadingTaskCompletion(true);
            this.AwaitAnnotationsLoadingTaskCompletion(true);
            this.annotationsLoadingTask = null;
            this.formFieldLoadingTask = null;
            // Taken so disposal cannot overlap with LoadForm or page flattening touching
            // RenderingLoadedDocument.
            lock (m_formfieldLock)
            {
                if (this.LoadedDocument != null)
                {
                    this.LoadedDocument.Close(true);
                    this.LoadedDocument.Dispose();
                    this.LoadedDocument = null;
                }
                if (this.RenderingLoadedDocument != null)
                {
                    // The flatten option is reset only while the rendering copy exists, so a later
                    // load starts with None unless it asks for Unsupported.
                    this.flattenOptions = FlattenOptions.None;
                    this.RenderingLoadedDocument.Close(true);
                    this.RenderingLoadedDocument.Dispose();
                    this.RenderingLoadedDocument = null;
                }
            }

            this.PageContentManager?.DestroyCurrentPageContentProvider();
            // Clearing the bounds is needed: LoadPages uses Dictionary.Add, which throws on a page
            // index that is already present.
            this.PagesBoundsInfo?.Clear();

            // Resets the multiplier, page count, widest page and total height. Together with the
            // null event args below, this makes the next load build fresh layout data.
            ResetData();
            m_documentLoadedEventArgs = null;
            this.TextInfoManager?.ClearTextInfo();
        }
                
        /// <summary>
        /// Call to convert pdf page rect to client page rect.
        /// </summary>
        /// <param name="rect">Specify the rectangle</param>
        /// <param name="index">Specify the index value.</param>
        /// <returns>The appropriate client page rect</returns>
        internal Rect ConvertPdfPageRectToClientPageRect(Syncfusion.Drawing.RectangleF rect, int index)
        {
            // Converts PDF point coordinates to layout coordinates. The rotation is applied first,
            // in unscaled points, because it subtracts from page.Size. For a page of 612 by 792
            // rotated 90 degrees, (100,50,20,10) becomes (732,100,10,20), and a multiplier of 0.5
            // then gives (366,50,5,10).
            var destinationRect = new Rect(rect.X, rect.Y, rect.Width, rect.Height);
            if (this.LoadedDocument != null)
            {
                var page = this.LoadedDocument.Pages[index] as Syncfusion.Pdf.PdfLoadedPage;
                if (page != null)
                {
                    var rotationAngle = page.Rotation;
                    if (rotationAngle != Syncfusion.Pdf.PdfPageRotateAngle.RotateAngle0)
                    {
                        destinationRect = GetRotatedClientPageRect(destinationRect, page);
                    }
                }

                // A multiplier of -1 skips scaling and returns the rect rotated only.
                if (this.PageSizeMultiplier != -1)
                {
                    destinationRect = GetFactoredRect(destinationRect, this.PageSizeMultiplier);
                }
            }

            return destinationRect;
        }

        /// <summary>
        /// Call to convert client page rect to pdf page rect.
        /// </summary>
        /// <param name="rect">specify the rect.</param>
        /// <param name="index">Specify the index value.</param>
        /// <returns>The appropriate pdf page rect</returns>
        internal Syncfusion.Drawing.RectangleF ConvertClientPageRectToPdfPageRect(Rect rect, int index)
        {
            // Inverse of ConvertPdfPageRectToClientPageRect, with the steps reversed: first divide
            // by the multiplier, then undo the rotation. (366,50,5,10) on the same 90-degree page
            // becomes (732,100,10,20) and then (100,50,20,10).
            var editorBounds = new Syncfusion.Drawing.RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
            if (this.LoadedDocument != null)
            {
                var page = this.LoadedDocument.Pages[index] as Syncfusion.Pdf.PdfLoadedPage;

                if (page != null)
                {
                    // The scaling check is inside the page check here, so a missing page returns
                    // the rect unchanged. In the forward method, scaling happens even when the
                    // page is missing.
                    if (this.PageSizeMultiplier != -1)
                    {
                        editorBounds = GetFactoredRectangle(editorBounds, (float)(1 / this.PageSizeMultiplier));
                    }

                    var rotationAngle = page.Rotation;
                    if (rotationAngle != Syncfusion.Pdf.PdfPageRotateAngle.RotateAngle0)
                    {
                        editorBounds = GetNormalizedPdfPageRect(editorBounds, page);
                    }
                }
            }

            return editorBounds;
        }

        /// <summary>
        /// Call to get factored rect.
        /// </summary>
        /// <param name="rect">Specify the rectangle</param>
        /// <param name="factor">Specify the factor</param>
        /// <returns>The factored rectangle</returns>
        internal Rect GetFactoredRect(Rect rect, double factor)
        {
            // Scales the origin as well as the size, so positions and sizes stay proportional.
            return new Rect(rect.X * factor, rect.Y * factor, rect.Width * factor, rect.Height * factor);
        }

        /// <summary>
        /// Call to get factored rectangle.
        /// </summary>
        /// <param name="rect">Specify the rect</param>
        /// <param name="factor">Specify the factor</param>
        /// <returns>The factored rectangle</returns>
        internal Syncfusion.Drawing.RectangleF GetFactoredRectangle(Syncfusion.Drawing.RectangleF rect, float factor)
        {
            return new Syncfusion.Drawing.RectangleF(rect.X * factor, rect.Y * factor, rect.Width * factor, rect.Height * factor);
        }
        /// <summary>
        /// Call to get rotated client page rect.
        /// </summary>
        /// <param name="rect">Specify the rect</param>
        /// <param name="loadedPage">Specify the loaded page</param>
        /// <returns>The appropriate soted client page rect</returns>
        private Rect GetRotatedClientPageRect(Rect rect, Syncfusion.Pdf.PdfPageBase loadedPage)
        {
            // Maps an unrotated PDF rect onto the page as it appears after rotation. page.Size is
            // the unrotated size, and for 90 and 270 degrees the width and height of the rect
            // swap.
            Rect clientBounds = new Rect();
            var angle = loadedPage.Rotation;
            switch (angle)
            {
                case Syncfusion.Pdf.PdfPageRotateAngle.RotateAngle90:
                    // At 90 degrees, the distance from the unrotated bottom edge becomes the new
                    // left offset.
                    clientBounds.X = loadedPage.Size.Height - rect.Y - rect.Height;
                    clientBounds.Y = rect.X;
                    clientBounds.Width = rect.Height;
                    clientBounds.Height = rect.Width;
                    break;
                case Syncfusion.Pdf.PdfPageRotateAngle.RotateAngle180:
                    // A 180-degree turn mirrors the rect along both axes within the page; its size
                    // is unchanged.
                    clientBounds.X = loadedPage.Size.Width - rect.X - rect.Width;
                    clientBounds.Y = loadedPage.Size.Height - rect.Y - rect.Height;
                    clientBounds.Width = rect.Width;
                    clientBounds.Height = rect.Height;
                    break;
                case Syncfusion.Pdf.PdfPageRotateAngle.RotateAngle270:
                    // At 270 degrees, the distance from the unrotated right edge becomes the new
                    // top offset.
                    clientBounds.X = rect.Y;
                    clientBounds.Y = loadedPage.Size.Width - rect.X - rect.Width;
                    clientBounds.Width = rect.Height;
                    clientBounds.Height = rect.Width;
                    break;
                default:
                    clientBounds = rect;
                    break;
            }
            return clientBounds;
        }
        /// <summary>
        /// Call to get normalized pdf page rect.
        /// </summary>
        /// <param name="rect">Specify the rect</param>
        /// <param name="loadedPage">Specify the loaded page</param>
        /// <returns>The appropriate normalized pdf page rect</returns>
        private Syncfusion.Drawing.RectangleF GetNormalizedPdfPageRect(Syncfusion.Drawing.RectangleF rect, Syncfusion.Pdf.PdfPageBase loadedPage)
        {
            // Inverse of GetRotatedClientPageRect for each angle. Applying one and then the other
            // returns the original rect.
            Syncfusion.Drawing.RectangleF actualBounds = new Syncfusion.Drawing.RectangleF();
            var angle = loadedPage.Rotation;
            switch (angle)
            {
                case Syncfusion.Pdf.PdfPageRotateAngle.RotateAngle90:
                    actualBounds.Width = rect.Height;
                    actualBounds.Height = rect.Width;
                    // The Height used here is the one already swapped on the line above, which
                    // matches the subtraction in the forward 90-degree mapping.
                    actualBounds.Y = loadedPage.Size.Height - rect.X - actualBounds.Height;
                    actualBounds.X = rect.Y;
                    break;
                case Syncfusion.Pdf.PdfPageRotateAngle.RotateAngle180:
                    actualBounds.Width = rect.Width;
                    actualBounds.Height = rect.Height;
                    actualBounds.X = loadedPage.Size.Width - rect.X - rect.Width;
                    actualBounds.Y = loadedPage.Size.Height - rect.Y - rect.Height;
                    break;
                case Syncfusion.Pdf.PdfPageRotateAngle.RotateAngle270:
                    actualBounds.Width = rect.Height;
                    actualBounds.Height = rect.Width;
                    // Inverts the forward 270-degree mapping, using the Width swapped in above.
                    actualBounds.X = loadedPage.Size.Width - rect.Y - actualBounds.Width;
                    actualBounds.Y = rect.X;
                    break;
                default:
                    actualBounds = rect;
                    break;
            }
            return actualBounds;
        }

        internal void InvokeDocumentLoadFailed(Exception exception, string message)
        {
            // Builds fresh args for each failure. The loading flag is cleared only after the
            // handlers have run.
            var OnLoadingFailed = new DocumentLoadFailedEventArgs();
            OnLoadingFailed.SetData(exception, message, null , null);
            this.DocumentLoadingFailed?.Invoke(this, OnLoadingFailed);
            this.IsLoadingInProgress = false;
        }


        private void InvokePasswordRequestEvent(object documentSource)
        {
            var eventArgs = new PasswordRequestedEventArgs();
            // Hands back the stream or byte array that failed, so a handler can call
            // LoadNewDocument again with a password.
            eventArgs.DocumentSource = documentSource;
            this.PasswordRequested?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Used to load the form from the current loaded pdf document.
        /// </summary>
        private void LoadForm()
        {
            // The loader reads fields from the unchanged document. The rendering copy is changed
            // below, under the lock.
            if (this.LoadedDocument != null)
                this.annotationsLoader?.LoadFormFields(this.LoadedDocument);

            lock (m_formfieldLock)
            if (this.RenderingLoadedDocument != null && this.RenderingLoadedDocument.Form != null)
            {
                List<Syncfusion.Pdf.Parsing.PdfLoadedField> fields = new List<Syncfusion.Pdf.Parsing.PdfLoadedField>();
                // Signed signature fields are flattened into page content and all other fields are
                // removed, so the saved rendering stream contains no fillable fields.
                foreach (Syncfusion.Pdf.Parsing.PdfLoadedField field in this.RenderingLoadedDocument.Form.Fields)
                {
                    var signatureField = field as Syncfusion.Pdf.Parsing.PdfLoadedSignatureField;
                    if (signatureField != null && signatureField.IsSigned)
                        signatureField.Flatten = true;
                    else
                        fields.Add(field);
                }

                // Fields are removed in a second pass so the Fields collection is not changed
                // while it is being enumerated.
                foreach (Syncfusion.Pdf.Parsing.PdfLoadedField field in fields)
                    this.RenderingLoadedDocument.Form.Fields.Remove(field);
            }
        }
        
        private void StartLoading(string password = null)
        {
            // A cancellation requested before loading begins is reported as a failure and no
            // layout is built.
            if (this.CancellationTokenSource != null && this.CancellationTokenSource.IsCancellationRequested)
            {
                InvokeDocumentLoadFailed(null, "Document loading has been cancelled");
                this.IsLoadingInProgress = false;
            }
            else if (this.LoadedDocument == null || (this.RenderingLoadedDocument == null && flattenOptions == FlattenOptions.Unsupported))
            {
                // Returns without raising any event when the documents are missing.
                this.IsLoadingInProgress = false;
                return;
            }
            else
            {
                // Setting PageCount raises PropertyChanged before the layout exists.
                PageCount = this.LoadedDocument.PageCount;
                if (PageContentManager == null)
                    PageContentManager = new PdfPageContentManager(); 
                var stream = new MemoryStream();
                var flattenedDocumentStream = new MemoryStream();
                // Only when a password was used, the rendering copy gets default permissions and
                // blank user and owner passwords before it is saved below.
                if (password != null && RenderingLoadedDocument != null)
                {
                    this.RenderingLoadedDocument.Security.Permissions = Syncfusion.Pdf.Security.PdfPermissionsFlags.Default;
                    this.RenderingLoadedDocument.Security.UserPassword = string.Empty;
                    this.RenderingLoadedDocument.Security.OwnerPassword = string.Empty;
                }
                PageContentManager.DeviceDensity = DeviceDensity;
                // Form-field loading runs in parallel with the page layout below. Both use
                // m_formfieldLock to reach the rendering copy.
                formFieldLoadingTask = Task.Run(() => LoadForm());

                // LoadPages takes a two-item list: first page index, then last page index. Here it
                // covers the whole document, 0 to PageCount - 1.
                var pageBoundsList = new List<int>();
                pageBoundsList.Add(0);
                pageBoundsList.Add(PageCount - 1);
                // Runs on the calling thread, so the bounds and total height are complete before
                // completion is reported.
                LoadPages(pageBoundsList);
                // The password is stored only after layout, so code reading Password during
                // LoadPages still sees the previous value.
                Password = password;
                if (!loadPagesCancelled)
                {
                    if (formFieldLoadingTask != null)
                    {
                        lock (m_formfieldLock)
                        {
                            // Saved under the lock, so this save does not run while LoadForm holds
                            // the lock. The stream is rewound so the content provider reads from
                            // the start.
                            RenderingLoadedDocument?.Save(flattenedDocumentStream);
                            flattenedDocumentStream.Position = 0;
                            PageContentManager.CreateNewPageContentProvider(this, flattenedDocumentStream, password);
                        }
                    }
                }
                // Cancellation is checked again after layout. A cancel during loading unloads
                // everything and reports failure instead of completion.
                if (CancellationTokenSource == null || !this.CancellationTokenSource.IsCancellationRequested)
                {
                    // Annotations load in the background after layout. Completion is raised right
                    // away, without waiting for that task.
                    annotationsLoadingTask = Task.Run(() => LoadAnnotations());
                    this.NotifyDocumentLoadingCompleted(PageCount);
                }
                else
                {
                    UnloadCurrentDocument();
                    InvokeDocumentLoadFailed(null, "Document loading has been cancelled");
                }
                this.IsLoadingInProgress = false;
            }
        }

        private void LoadPages(object obj)
        {
            // The dictionary is created once and reused. UnloadCurrentDocument clears it between
            // documents.
            if (this.PagesBoundsInfo == null)
                this.PagesBoundsInfo = new Dictionary<int, Rect>();

            // Any argument that is not a List<int> is ignored and no page is laid out.
            var parameters = obj as List<int>;
            if (parameters != null)
            {
                var start = parameters[0];
                var end = parameters[1];
                loadPagesCancelled = false;
                for (int i = start; i <= end; i++)
                {
                    // Checked before each page. A cancel leaves the earlier pages in
                    // PagesBoundsInfo and sets loadPagesCancelled.
                    if ((CancellationTokenSource != null && this.CancellationTokenSource.IsCancellationRequested))
                    {
                        loadPagesCancelled = true;
                        break;
                    }

                    double leftPadding = 0;
                    if (this.LoadedDocument != null)
                    {
                        // The cast result is used without a null check, so every page in the
                        // collection is expected to be a PdfPageBase.
                        var page = (this.LoadedDocument.Pages[i] as Syncfusion.Pdf.PdfPageBase);

                        // For 90 and 270 degrees the page is shown on its side, so its PDF height
                        // acts as the displayed width and the rectangle is stored with width and
                        // height swapped.
                        if (page.Rotation == Syncfusion.Pdf.PdfPageRotateAngle.RotateAngle90 ||
                        page.Rotation == Syncfusion.Pdf.PdfPageRotateAngle.RotateAngle270)
                        {
                            // Only the first page sets the initial scale, fitting its displayed
                            // width to the screen space. Later pages keep that scale unless a
                            // wider page appears.
                            if (i == start && this.m_screenSpace.HasValue)
                                this.PageSizeMultiplier = (this.m_screenSpace.Value / page.Size.Height);
                            double height = page.Size.Height * PageSizeMultiplier;
                            double width = page.Size.Width * PageSizeMultiplier;

                            // A page wider than every earlier one becomes the new reference width.
                            // Its size is returned to points and rescaled so it exactly fills the
                            // screen space.
                            if (height > MaxPageWidth)
                            {
                                MaxPageWidth = height;
                                width /= PageSizeMultiplier;
                                height /= PageSizeMultiplier;

                                // Screen space divided by the new page's width in points gives the
                                // fit-to-width scale.
                                if (this.m_screenSpace.HasValue)
                                    this.MaxPageSizeMultiplier = (this.m_screenSpace.Value / (MaxPageWidth / PageSizeMultiplier));
                                width *= MaxPageSizeMultiplier;
                                height *= MaxPageSizeMultiplier;
                                MaxPageWidth = height;

                                // Earlier pages were laid out at the old scale, so they are
                                // rescaled and recentred to match.
                                if (i != 0)
                                    RealignPageBounds();
                            }
                            else if (height < MaxPageWidth)
                            {
                                // Narrower pages are centred: half of the width difference becomes
                                // the left offset.
                                leftPadding = (MaxPageWidth - height) / 2;
                            }

                            // Stored as X = padding, Y = running total, then displayed width and
                            // displayed height. Here that is (scaled height, scaled width).
                            PagesBoundsInfo.Add(i, new Rect(leftPadding, m_totalDocumentHeight, height, width));
                            m_totalDocumentHeight += width;
                        }
                        else
                        {
                            // Example: screen space 400 and a first page of 800 by 1000 points
                            // give a multiplier of 0.5 and a page of 400 by 500 at (0,0). The
                            // total becomes 500, plus 4 spacing.
                            if (i == start && this.m_screenSpace.HasValue)
                                this.PageSizeMultiplier = (this.m_screenSpace.Value / page.Size.Width);
                            double height = page.Size.Height * PageSizeMultiplier;
                            double width = page.Size.Width * PageSizeMultiplier;

                            // Continuing the example, a second page of 1000 by 1000 points would
                            // be 500 wide at 0.5. The new multiplier is 400/1000 = 0.4, so the
                            // page becomes 400 by 400, and the earlier pages are realigned.
                            if (width > MaxPageWidth)
                            {
                                MaxPageWidth = width;
                                width /= PageSizeMultiplier;
                                height /= PageSizeMultiplier;

                                if (this.m_screenSpace.HasValue)
                                    this.MaxPageSizeMultiplier = (this.m_screenSpace.Value / (MaxPageWidth / PageSizeMultiplier));
                                width *= MaxPageSizeMultiplier;
                                height *= MaxPageSizeMultiplier;
                                MaxPageWidth = width;

                                if (i != 0)
                                    RealignPageBounds();

                            }
                            else if (width < MaxPageWidth)
                            {
                                leftPadding = (MaxPageWidth - width) / 2;
                            }

                            PagesBoundsInfo.Add(i, new Rect(leftPadding, m_totalDocumentHeight, width, height));
                            m_totalDocumentHeight += height;
                        }

                        // When Unsupported was requested, free-text annotations with no intent on
                        // the rendering copy are marked for flattening, so they become part of the
                        // saved page content.
                        lock (m_formfieldLock)
                        if (this.RenderingLoadedDocument != null)
                        {
                            var flattenedPage = this.RenderingLoadedDocument.Pages[i];
                            if (this.flattenOptions == FlattenOptions.Unsupported)
                            {
                                foreach (Syncfusion.Pdf.Interactive.PdfLoadedAnnotation annotation in flattenedPage.Annotations)
                                {
                                    bool isFreeTextAnnot = (annotation is Syncfusion.Pdf.Interactive.PdfLoadedFreeTextAnnotation &&
                                        (annotation as Syncfusion.Pdf.Interactive.PdfLoadedFreeTextAnnotation).AnnotationIntent == Syncfusion.Pdf.Interactive.PdfAnnotationIntent.None);
                                    if (isFreeTextAnnot)
                                        annotation.Flatten = true;
                                }
                            }
                        }
                    }

                    // Spacing is skipped only when this page is both the end of the range and the
                    // last page of the document. For a full load, every page except the last gets
                    // a gap after it.
                    if (i != end || i != PageCount - 1)
                        m_totalDocumentHeight += m_pageSpacing;
                }
                // The caller's list is emptied after use.
                parameters.Clear();
            }
        }

        /// <summary>
        /// Converts every stored rectangle from the old multiplier to MaxPageSizeMultiplier and
        /// recentres it. In the example, the first page (0,0,400,500) becomes (40,0,320,400), and
        /// the total 504 becomes 403.2.
        /// </summary>
        private void RealignPageBounds()
        {
            if (this.PagesBoundsInfo != null)
            {
                foreach (var value in this.PagesBoundsInfo)
                {
                    Rect bounds = value.Value;
                    bounds.Y /= PageSizeMultiplier;
                    bounds.Width /= PageSizeMultiplier;
                    bounds.Height /= PageSizeMultiplier;
                    bounds.Y *= MaxPageSizeMultiplier;
                    bounds.Width *= MaxPageSizeMultiplier;
                    bounds.Height *= MaxPageSizeMultiplier;
                    // Every page is recentred against the new widest page, including pages that
                    // had no padding before.
                    bounds.X = (this.MaxPageWidth - bounds.Width) / 2;
                    this.PagesBoundsInfo[value.Key] = bounds;
                }
                // The running total is rescaled the same way, so the next page is placed directly
                // below the realigned ones, spacing included.
                m_totalDocumentHeight /= PageSizeMultiplier;
                m_totalDocumentHeight *= MaxPageSizeMultiplier;
                // After this, pages are placed at the new common scale, and AnnotationConstants is
                // updated through the setter.
                PageSizeMultiplier = MaxPageSizeMultiplier;
            }
        }


        private void ResetData()
        {
            // The multiplier goes back to 1, which also resets the shared value in
            // AnnotationConstants.
            PageSizeMultiplier = 1;
            PageCount = 0;
            MaxPageWidth = 0;
            m_totalDocumentHeight = 0;
        }

        /// <summary>
        /// Call to get document size.
        /// </summary>
        /// <returns>The document size</returns>
        internal Size GetDocumentSize()
        {
            // Width is the widest page after scaling. Height is the sum of page heights plus the
            // gaps between pages.
            return new Size(MaxPageWidth, m_totalDocumentHeight);
        }

        /// <summary>
        /// Called when document loading has been completed.
        /// </summary>
        /// <param name="pagecount">Specify the page count.</param>
        private void NotifyDocumentLoadingCompleted(int pagecount)
        {
            // The args object is created once per document and refilled on later notifications.
            // UnloadCurrentDocument nulls it so each document gets its own.
            if (this.m_documentLoadedEventArgs == null)
                m_documentLoadedEventArgs = new DocumentLoadedEventArgs(MaxPageWidth, m_totalDocumentHeight, pagecount);
            else
                this.m_documentLoadedEventArgs.SetData(MaxPageWidth, m_totalDocumentHeight, pagecount);
            this.DocumentLoadingCompleted?.Invoke(this, m_documentLoadedEventArgs);
        }

        /// <summary>
        /// Only drops references to the helper objects. The documents are closed and disposed in
        /// UnloadCurrentDocument.
        /// </summary>
        internal void Dispose()
        {
            this.TextInfoManager = null;
            if (annotationsLoader != null)
                this.annotationsLoader = null;

            if (PageContentManager != null)
                this.PageContentManager = null;
        }
    }
}

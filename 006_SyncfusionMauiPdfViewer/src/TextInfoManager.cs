/*
 * Keeps extracted PDF text for each page and turns a point on a page into a text selection. The
 * selection is held as start and end line, word and character indices. StoreTextAsync fills a map
 * keyed by page number with each page's lines in the background. SelectWord and SelectText then
 * hit-test a point against line, word and glyph bounds, which the assigned document manager
 * converts to client coordinates. When an index changes, HandleSelectionChanged rebuilds the pixel
 * rectangles of the selected lines and the selected string before raising SelectionInfoChanged,
 * while ClearSelectionInfo, ClearTextInfo and Unload reset the selection or drop stored text.
 */
using Microsoft.Maui.Graphics;
using System.Text;
using System;
using System.Threading.Tasks;
using Syncfusion.Pdf.Parsing;
using Syncfusion.Pdf;
using Syncfusion.Drawing;
using Microsoft.Maui;
using System.Collections.Generic;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Holds the selection for one page at a time: CurrentSelectionPageNumber names the page, and
    /// all six index fields point into that page's stored TextLineCollection.
    /// </summary>
    internal class TextInfoManager
    {
        #region private field
        /// <summary>
        /// A value of -1 means no selection. ClearSelectionInfo writes these backing fields
        /// directly, skipping the property setters, so clearing does not flag a change.
        /// </summary>
        private int _currentStartCharacterIndex = -1;
        private int _currentEndCharacterIndex = -1;
        private int _currentStartLineIndex = -1;
        private int _currentEndLineIndex = -1;
        private int _currentStartWordIndex = -1;
        private int _currentEndWordIndex = -1;
        /// <summary>
        /// Set by each index setter that receives a different value; SelectWord and
        /// UpdateSelectionInfo read it to decide whether to rebuild bounds and text.
        /// </summary>
        private bool isSelectionChanged = false;
        /// <summary>
        /// Holds the result of CheckMoreThanOneColumns for the last point given to
        /// AsssignPageColumnsInfo; SelectText widens lines to full page width only while this is
        /// false.
        /// </summary>
        private bool isMoreThanOneColumns = false;
        /// <summary>
        /// Records which handle last went through SwapSelectionInfo. Both means none since the last
        /// clear, so the first Start or End call always collapses the selection.
        /// </summary>
        private SelectionEnd previousSelectionEnd = SelectionEnd.Both;
        /// <summary>
        /// Extracted text keyed by one-based page number; a key whose value is null means
        /// extraction is still running, and every reader returns early on it.
        /// </summary>
        private Dictionary<int, TextLineCollection> pageText = new Dictionary<int, TextLineCollection>();
        /// <summary>
        /// Client-space rectangles, one per selected non-blank line, rebuilt by
        /// UpdateSelectedTextBounds.
        /// </summary>
        private List<Rect> selectedTextLineBoundsInPixels = new List<Rect>();
        #endregion private field

        #region Properties
        /// <summary>
        /// One-based page of the current selection; 0 means nothing is selected, which
        /// ClearSelectionInfo tests before resetting.
        /// </summary>
        internal int CurrentSelectionPageNumber { get; set; } = 0;
        
        /// <summary>
        /// When true, TextSelectionCrossingRestriction stops a dragged handle from passing the
        /// other handle.
        /// </summary>
        internal bool IsSelectionBubbleBased { get; set; }

        private StringBuilder selectedText = new StringBuilder();

        internal List<Rect> SelectedTextLineBoundsInPixels
        {
            get { return selectedTextLineBoundsInPixels; }
        }

        internal StringBuilder SelectedText
        {
            get { return selectedText; }
        }

        /// <summary>
        /// When it has a value and the point is not over several columns, SelectText matches lines
        /// across the full page width.
        /// </summary>
        internal Rect? StartCharacterBounds { get; set; }

        internal TextSelectionSettings Settings { get; set; }

        /// <summary>
        /// Each index property flags a change only when the new value differs, so setting the same
        /// value leaves the flag untouched.
        /// </summary>
        private int CurrentStartCharacterIndex
        {
            get
            {
                return _currentStartCharacterIndex;
            }

            set
            {
                if (_currentStartCharacterIndex != value)
                {
                    _currentStartCharacterIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }

        private int CurrentEndCharacterIndex
        {
            get
            {
                return _currentEndCharacterIndex;
            }

            set
            {
                if (_currentEndCharacterIndex != value)
                {
                    _currentEndCharacterIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }

        private int CurrentStartLineIndex
        {
            get
            {
                return _currentStartLineIndex;
            }

            set
            {
                if (_currentStartLineIndex != value)
                {
                    _currentStartLineIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }

        private int CurrentEndLineIndex
        {
            get
            {
                return _currentEndLineIndex;
            }

            set
            {
                if (_currentEndLineIndex != value)
                {
                    _currentEndLineIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }

        private int CurrentStartWordIndex
        {
            get
            {
                return _currentStartWordIndex;
            }

            set
            {
                if (_currentStartWordIndex != value)
                {
                    _currentStartWordIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }

        private int CurrentEndWordIndex
        {
            get
            {
                return _currentEndWordIndex;
            }

            set
            {
                if (_currentEndWordIndex != value)
                {
                    _currentEndWordIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }

        internal bool EnableTextSelection { get; set; }

        internal FlowDirection? Direction { get; set; }
        #endregion

        #region Internal Events
        /// <summary>
        /// Raised by HandleSelectionChanged after bounds and text are rebuilt.
        /// </summary>
        internal event EventHandler? SelectionInfoChanged;

        /// <summary>
        /// Raised whenever SelectWord hits a word, whether or not the indices changed.
        /// </summary>
        internal event EventHandler? WordSelected;

        /// <summary>
        /// Raised by RequestTextMarkup with the annotation type; Unload removes all subscribers.
        /// </summary>
        internal event EventHandler<TextMarkupRequestedEventArgs>? TextMarkupRequested;

        /// <summary>
        /// Raised only through InformSelectionChanged; the selection paths in this class raise
        /// SelectionInfoChanged instead.
        /// </summary>
        internal event EventHandler? SelectionChanged;

        /// <summary>
        /// Raised by ClearSelectionInfo before the selection state is reset, while listeners can
        /// still read it.
        /// </summary>
        internal event EventHandler SelectionClearRequested;
        #endregion

        #region Private
        private EventHandler? SelectionStarted;

        private EventHandler? ContextMenuNeeded;
        #endregion

        #region Private Field
        private PdfDocumentManager? documentManager;
        #endregion

        #region Public Methods
        /// <summary>
        /// Drops stored page text, line rectangles, markup subscribers, settings and the document
        /// manager; the selection indices are reset only by ClearSelectionInfo.
        /// </summary>
        internal void Unload()
        {
            SelectedTextLineBoundsInPixels.Clear();
            TextMarkupRequested = null;
            pageText.Clear();
            if (Settings != null)
                Settings = null;
            if (this.documentManager != null)
            {
                this.documentManager = null;
            }
        }

        internal void UpdateDirection(FlowDirection e)
        {
            Direction = e;
        }

        /// <summary>
        /// Returns the bounding box of the selected text.
        /// </summary>
        /// <returns></returns>
        internal Rect GetBoundingBox()
        {
            // Unions all line rectangles. For example, lines (10,20,100x12) and (5,34,80x12) give
            // left 5, top 20, right 110 and bottom 46, which is a 105x26 box. Returns Rect.Zero
            // when no line is selected.
            if (SelectedTextLineBoundsInPixels.Count > 0)
            {
                double left = SelectedTextLineBoundsInPixels[0].X;
                double top = SelectedTextLineBoundsInPixels[0].Y;
                double right = SelectedTextLineBoundsInPixels[0].Right;
                double bottom = SelectedTextLineBoundsInPixels[0].Bottom;
                for (int i = 1; i < SelectedTextLineBoundsInPixels.Count; i++)
                {
                    left = Math.Min(SelectedTextLineBoundsInPixels[i].X, left);
                    top = Math.Min(SelectedTextLineBoundsInPixels[i].Y, top);
                    right = Math.Max(SelectedTextLineBoundsInPixels[i].Right, right);
                    bottom = Math.Max(SelectedTextLineBoundsInPixels[i].Bottom, bottom);
                }

                return new Rect(left, top, right - left, bottom - top);
            }
            else
            {
                return Rect.Zero;
            }
        }

        internal void InformSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Requests the text markup
        /// </summary>
        /// <param name="type">the annotation type</param>
        internal void RequestTextMarkup(string type)
        {
            if (this.TextMarkupRequested != null)
            {
                TextMarkupRequested?.Invoke(this, new TextMarkupRequestedEventArgs(type));
            }
        }

        /// <summary>
        /// Selects the word present in the point.
        /// </summary>
        /// <param name="pageNumber">the page number</param>
        /// <param name="offset">the offset</param>
        internal void SelectWord(int pageNumber, Point offset)
        {
            // Works only after StoreTextAsync has finished for this page; a pending entry holds
            // null and ends the call at the next check.
            if (this.documentManager != null && this.documentManager.LoadedDocument != null && pageText.ContainsKey(pageNumber))
            {
                var tl = pageText[pageNumber];
                if (tl == null) return;
                for (var lineIndex = 0; lineIndex < tl.TextLine.Count; lineIndex++)
                {
                    var line = tl.TextLine[lineIndex];
                    // Lines whose text is exactly this fixed notice are never hit-tested.
                    if (line.Text == "Created with a trial version of Syncfusion PDF library.")
                    {

                    }
                    else
                    {
                        // Removes trailing single-space words and recomputes the line bounds from
                        // the remaining words before the line is tested.
                        RepairTextLine(line);
                        var lineBounds = line.Bounds;
                        // Stored bounds are in PDF page coordinates. The manager converts them
                        // using a zero-based page index, hence pageNumber - 1.
                        if (this.documentManager.ConvertPdfPageRectToClientPageRect(lineBounds, pageNumber - 1).Contains(offset))
                        {
                            for (var wordIndex = 0; wordIndex < line.WordCollection.Count; wordIndex++)
                            {
                                var word = line.WordCollection[wordIndex];
                                var wordBounds = word.Bounds;
                                if (this.documentManager.ConvertPdfPageRectToClientPageRect(wordBounds, pageNumber - 1).Contains(offset))
                                {
                                    UpdateTextSelectionPageNumber(pageNumber);
                                    // Selects the whole word, from character 0 to Length - 1 on
                                    // one line and word; for example, "text" gives characters 0 to
                                    // 3.
                                    UpdateStartAndEndIndex(lineIndex, lineIndex, wordIndex, wordIndex, 0, word.Text.Length - 1);
                                    if (isSelectionChanged)
                                    {
                                        HandleSelectionChanged();
                                    }

                                    WordSelected?.Invoke(this, System.EventArgs.Empty);
                                    break;
                                }
                            }
                            // Stops after the first line that contains the point, even if no word
                            // in it was hit.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds SelectedText from the stored indices, adding a line break after each selected
        /// line that has words.
        /// </summary>
        private void UpdateSelectedText()
        {
            this.SelectedText.Clear();
            // CurrentSelectionPageNumber must already be a key in pageText for this indexer.
            var tl = pageText[CurrentSelectionPageNumber];
            if (tl == null) return;
            for (int lineIndex = CurrentStartLineIndex; lineIndex <= CurrentEndLineIndex; lineIndex++)
            {
                if (tl.TextLine[lineIndex].Text == "Created with a trial version of Syncfusion PDF library.")
                {

                }
                else
                {
                    int startWordIndex;
                    int startCharIndex;
                    // Only the first selected line can start mid-line; later lines start at word
                    // 0, character 0.
                    if (lineIndex == CurrentStartLineIndex)
                    {
                        startWordIndex = CurrentStartWordIndex;
                        startCharIndex = CurrentStartCharacterIndex;
                    }
                    else
                    {
                        startWordIndex = startCharIndex = 0;
                    }

                    int endWordIndex, endCharIndex;
                    int wordCount = tl.TextLine[lineIndex].WordCollection.Count;
                    int tlCount = tl.TextLine.Count;
                    // Only the last selected line can end mid-line; earlier lines end at the last
                    // glyph of their last word.
                    if (lineIndex == CurrentEndLineIndex)
                    {
                        endWordIndex = CurrentEndWordIndex;
                        endCharIndex = CurrentEndCharacterIndex;
                    }
                    else
                    {
                        endWordIndex = wordCount - 1;
                        // A line with no words is skipped, adding neither text nor a line break.
                        if (wordCount > 0 && lineIndex >= 0 && lineIndex < tlCount)
                            endCharIndex = tl.TextLine[lineIndex].WordCollection[endWordIndex].Text.Length - 1;
                        else
                            continue;
                    }

                    // When the range covers the full line, the line's own Text is appended instead
                    // of joining its word texts.
                    bool wholeLine = startWordIndex == 0 && endWordIndex == wordCount - 1 && startCharIndex == 0 && endCharIndex == tl.TextLine[lineIndex].WordCollection[endWordIndex].Text.Length - 1;
                    if (lineIndex == CurrentStartLineIndex || lineIndex == CurrentEndLineIndex)
                    {
                        if (wholeLine)
                        {
                            SelectedText.Append(tl.TextLine[lineIndex].Text);
                        }
                        else
                        {
                            // Words between the first and last are appended whole. For a single
                            // word "selection" with characters 2 to 4, Substring(2, 3) gives
                            // "lec".
                            for (var wordIndex = startWordIndex; wordIndex <= endWordIndex; wordIndex++)
                            {
                                if (wordIndex == startWordIndex)
                                {
                                    string str = tl.TextLine[lineIndex].WordCollection[wordIndex].Text;
                                    if (startWordIndex == endWordIndex)
                                    {
                                        SelectedText.Append(str.Substring(startCharIndex, endCharIndex - startCharIndex + 1));
                                    }
                                    else
                                    {
                                        SelectedText.Append(str.Substring(startCharIndex));
                                    }
                                }
                                else if (wordIndex == endWordIndex)
                                {
                                    string str = tl.TextLine[lineIndex].WordCollection[wordIndex].Text;
                                    SelectedText.Append(str.Substring(0, endCharIndex + 1));
                                }
                                else
                                {
                                    SelectedText.Append(tl.TextLine[lineIndex].WordCollection[wordIndex].Text);
                                }
                            }
                        }

                        SelectedText.AppendLine();
                    }
                    else
                    {
                        // Lines strictly between the first and last are always taken whole.
                        SelectedText.Append(tl.TextLine[lineIndex].Text);
                        SelectedText.AppendLine();
                    }
                }
            }
        }

        private void SetSelectionChanged(bool e)
        {
            this.isSelectionChanged = e;
        }

        /// <summary>
        /// Links both ways, giving the document manager a reference back to this instance.
        /// </summary>
        internal void AssignDocumentManager(PdfDocumentManager e)
        {
            this.documentManager = e;
            if (e != null)
                e.TextInfoManager = this;
        }

        /// <summary>
        /// Asynchronously stores the text information of a page.
        /// </summary>
        /// <param name="pageNumber">Page number</param>
        internal async void StoreTextAsync(int pageNumber)
        {
            // Pages already present, including ones still being extracted, are not extracted
            // again.
            if (this.documentManager != null)
            {
                if (!pageText.ContainsKey(pageNumber))
                {
                    TextLineCollection? tl = null;
                    PdfLoadedDocument document = this.documentManager.LoadedDocument;
                    // A null placeholder is stored before awaiting, so a second call for the same
                    // page during extraction finds the key and skips; readers treat the null as
                    // not ready.
                    pageText.Add(pageNumber, tl);
                    // Extraction runs on a thread-pool thread, and the result replaces the
                    // placeholder only after it completes.
                    await Task.Run(() => document?.Pages[pageNumber - 1].ExtractText(out tl));
                    pageText[pageNumber] = tl;
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Moves the Start or End handle to the glyph under the point, or starts a one-glyph
        /// selection for any other SelectionEnd. The hit test narrows from line to word to glyph,
        /// widening rectangles at the ends of a line so points in the margins still match.
        /// </summary>
        internal void SelectText(int pageNumber, Point offset, SelectionEnd end)
        {
            if (this.documentManager != null && this.documentManager.LoadedDocument != null && pageText.ContainsKey(pageNumber))
            {
                var tl = pageText[pageNumber];
                if (tl == null) return;
                for (var lineIndex = 0; lineIndex < tl.TextLine.Count; lineIndex++)
                {
                    var line = tl.TextLine[lineIndex];
                    if (line.Text == "Created with a trial version of Syncfusion PDF library.")
                    {

                    }
                    else
                    {
                        RepairTextLine(line);
                        var lineBounds = line.Bounds;

                        // Once a start character exists and the page is treated as single-column,
                        // the line band spans the full page width, so a point beside a line still
                        // hits that line.
                        if (StartCharacterBounds.HasValue && !isMoreThanOneColumns)
                        {
                            lineBounds.X = 0;
                            lineBounds.Width = this.documentManager.LoadedDocument.Pages[pageNumber - 1].Size.Width;
                        }

                        var rect = this.documentManager.ConvertPdfPageRectToClientPageRect(lineBounds, pageNumber - 1);
                        if (rect.Contains(offset))
                        {
                            for (var wordIndex = 0; wordIndex < line.WordCollection.Count; wordIndex++)
                            {
                                var word = line.WordCollection[wordIndex];
                                var wordBounds = word.Bounds;

                                // Passing Count - 1 gives the last word's index, which
                                // AdjustWordRectForFreeSpace compares against to stretch that word
                                // to the right edge.
                                if (AdjustWordRectForFreeSpace(wordIndex, wordBounds, line.WordCollection.Count - 1, pageNumber).Contains(offset))
                                {
                                    for (var glyphIndex = 0; glyphIndex < word.Glyphs.Count; glyphIndex++)
                                    {
                                        TextGlyph glyph = word.Glyphs[glyphIndex];
                                        RectangleF glyphBounds = glyph.Bounds;
                                        if (AdjustCharacterRectForFreeSpace(wordIndex, glyphIndex, pageNumber, glyphBounds, line).Contains(offset))
                                        {
                                            // A glyph that would cross the other handle is found
                                            // but not applied, and the search still stops here.
                                            if (TextSelectionCrossingRestriction(lineIndex, wordIndex, glyphIndex, end))
                                                UpdateSelectionInfo(end, pageNumber, lineIndex, wordIndex, glyphIndex);
                                            break;
                                        }
                                    }

                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the column test for the page under the point; SelectText reads the result.
        /// </summary>
        internal void AsssignPageColumnsInfo(Point offset, int pageNumber)
        {
            if (this.documentManager != null && this.documentManager.LoadedDocument != null && pageText.ContainsKey(pageNumber))
            {
                var tl = pageText[pageNumber];
                if (tl == null) return;
                this.isMoreThanOneColumns = CheckMoreThanOneColumns(tl, offset, pageNumber - 1);
            }
        }

        /// <summary>
        /// Counts lines whose full-width band contains the point. Two or more lines side by side at
        /// that height count as several columns; for example, two columns with lines at the same Y
        /// return true on the second match.
        /// </summary>
        private bool CheckMoreThanOneColumns(TextLineCollection tl, Point offset, int pageIndex)
        {
            if (this.documentManager?.LoadedDocument == null) return false;
            var lineWordCount = 0;
            var pageWidth = this.documentManager.LoadedDocument.Pages[pageIndex].Size.Width;
            foreach (var line in tl.TextLine)
            {
                if (line.Text == "Created with a trial version of Syncfusion PDF library.")
                {
                    continue;
                }

                var lineBound = line.Bounds;
                // Only the width is replaced and X stays at the line's left, so the band runs from
                // the line start past the right edge.
                lineBound.Width = pageWidth;
                if (this.documentManager.ConvertPdfPageRectToClientPageRect(lineBound, pageIndex).Contains(offset))
                {
                    if (++lineWordCount > 1)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adjust rect with the empty space in the current page
        /// </summary>
        /// <param name="wordIndex">Word index</param>
        /// <param name="wordBounds">Rect to adjust</param>
        /// <param name="wordCount">Word collection count</param>
        /// <returns>Adjusted bounds</returns>
        private Rect AdjustWordRectForFreeSpace(int wordIndex, RectangleF wordBounds, int wordCount, int pageNumber)
        {
            // Without a document, an empty rectangle is returned.
            Rect wordRect = new Rect();
            if (this.documentManager != null && this.documentManager.LoadedDocument != null)
            {
                // The first word is stretched to the left page edge; for example, X 40 with width
                // 30 becomes X 0 with width 70.
                if (wordIndex == 0)
                {
                    wordBounds.Width += wordBounds.X;
                    wordBounds.X = 0;
                }

                // The last word is stretched to the page width; with a page width of 600 and Right
                // at 500, the width grows by 100.
                if (wordIndex == wordCount)
                {
                    wordBounds.Width += this.documentManager.LoadedDocument.Pages[pageNumber - 1].Size.Width - wordBounds.Right;
                }

                wordRect = this.documentManager.ConvertPdfPageRectToClientPageRect(wordBounds, pageNumber - 1);
            }

            return wordRect;
        }


        /// <summary>
        /// Adjust rect with the empty space in the current page
        /// </summary>
        /// <param name="wordIndex">Word index</param>
        /// <param name="glyphIndex">Glyph index within the word</param>
        /// <param name="pageNumber">Page number</param>
        /// <param name="glyphBounds">Rect to adjust</param>
        /// <param name="line">Text line that holds the word</param>
        /// <returns>Adjusted bounds</returns>
        private Rect AdjustCharacterRectForFreeSpace(int wordIndex, int glyphIndex, int pageNumber, RectangleF glyphBounds, TextLine line)
        {
            // Only the line's very first glyph grows to the left edge and its very last to the
            // right edge, so points in the margins map to the first or last character.
            Rect glyphRect = new Rect();
            var word = line.WordCollection[wordIndex];
            if (this.documentManager != null && this.documentManager.LoadedDocument != null)
            {
                if (wordIndex == 0 && glyphIndex == 0)
                {
                    glyphBounds.Width += glyphBounds.X;
                    glyphBounds.X = 0;
                }

                if (wordIndex == line.WordCollection.Count - 1 && glyphIndex == word.Glyphs.Count - 1)
                {
                    glyphBounds.Width += this.documentManager.LoadedDocument.Pages[pageNumber - 1].Size.Width - glyphBounds.Right;
                }

                glyphRect = this.documentManager.ConvertPdfPageRectToClientPageRect(glyphBounds, pageNumber - 1);
            }

            return glyphRect;
        }

        /// <summary>
        /// Changes the stored line itself. Trailing words whose text is one space are removed for
        /// good. The bounds then run from the first word's left to the last word's right, using the
        /// first word's Y and the taller of those two heights.
        /// </summary>
        private void RepairTextLine(TextLine tl)
        {
            while (tl.WordCollection.Count > 0 && tl.WordCollection[tl.WordCollection.Count - 1].Text == " ")
            {
                tl.WordCollection.RemoveAt(tl.WordCollection.Count - 1);
            }
            // A line made only of space words keeps its original bounds.
            if (tl.WordCollection.Count > 0)
            {
                tl.Bounds = new RectangleF(tl.WordCollection[0].Bounds.X, tl.WordCollection[0].Bounds.Y, tl.WordCollection[tl.WordCollection.Count - 1].Bounds.Right - tl.WordCollection[0].Bounds.X, Math.Max(tl.WordCollection[0].Bounds.Height, tl.WordCollection[tl.WordCollection.Count - 1].Bounds.Height));
            }
        }

        /// <summary>
        /// Tells whether a handle may move to the given glyph, comparing line, then word, then
        /// glyph in that order. Outside bubble mode, or for any end other than Start and End, every
        /// position is allowed.
        /// </summary>
        private bool TextSelectionCrossingRestriction(int lineIndex, int wordIndex, int glyphIndex, SelectionEnd end)
        {
            if (IsSelectionBubbleBased)
            {
                if (end == SelectionEnd.Start)
                {
                    if (lineIndex < CurrentEndLineIndex)
                    {
                        return true;
                    }
                    else
                    {
                        if (lineIndex == CurrentEndLineIndex)
                        {
                            if (wordIndex < CurrentEndWordIndex)
                            {
                                return true;
                            }
                            else if (wordIndex == CurrentEndWordIndex)
                            {
                                if (glyphIndex <= CurrentEndCharacterIndex)
                                    return true;
                            }
                        }
                        return false;
                    }
                }
                else if (end == SelectionEnd.End)
                {
                    {
                        // Mirrors the start rule: the end may not move before the start position.
                        if (lineIndex > CurrentStartLineIndex)
                        {
                            return true;
                        }
                        else
                        {
                            if (lineIndex == CurrentStartLineIndex)
                            {
                                if (wordIndex > CurrentStartWordIndex)
                                {
                                    return true;
                                }
                                else if (wordIndex == CurrentStartWordIndex)
                                {
                                    if (glyphIndex >= CurrentStartCharacterIndex)
                                        return true;
                                }
                            }
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// When the active handle changes, copies the indices of the handle named by end over the
        /// other one, leaving a one-glyph range there. Repeat calls with the same end do nothing,
        /// and no rebuild is triggered here.
        /// </summary>
        internal void SwapSelectionInfo(SelectionEnd end)
        {
            if (previousSelectionEnd != end)
            {
                previousSelectionEnd = end;
                if (end == SelectionEnd.Start)
                {
                    CurrentEndLineIndex = CurrentStartLineIndex;
                    CurrentEndWordIndex = CurrentStartWordIndex;
                    CurrentEndCharacterIndex = CurrentStartCharacterIndex;
                }
                else if (end == SelectionEnd.End)
                {
                    CurrentStartLineIndex = CurrentEndLineIndex;
                    CurrentStartWordIndex = CurrentEndWordIndex;
                    CurrentStartCharacterIndex = CurrentEndCharacterIndex;
                }
            }
        }

        /// <summary>
        /// Start and End move one handle on the current page. Any other value starts a fresh
        /// one-glyph selection and is the only case that updates the page number.
        /// </summary>
        private void UpdateSelectionInfo(SelectionEnd end, int pageNumber, int lineIndex, int wordIndex, int charIndex)
        {
            if (end == SelectionEnd.Start)
            {
                CurrentStartLineIndex = lineIndex;
                CurrentStartWordIndex = wordIndex;
                CurrentStartCharacterIndex = charIndex;
            }
            else if (end == SelectionEnd.End)
            {
                CurrentEndLineIndex = lineIndex;
                CurrentEndWordIndex = wordIndex;
                CurrentEndCharacterIndex = charIndex;
            }
            else
            {
                UpdateTextSelectionPageNumber(pageNumber);
                UpdateStartAndEndIndex(lineIndex, lineIndex, wordIndex, wordIndex, charIndex, charIndex);
            }

            // Bounds and text are rebuilt only while the change flag is set.
            if (isSelectionChanged)
            {
                HandleSelectionChanged();
            }
        }

        /// <summary>
        /// Sets all six indices together and then invokes the SelectionStarted and
        /// ContextMenuNeeded handlers if they are assigned.
        /// </summary>
        private void UpdateStartAndEndIndex(int lineIndex1, int lineIndex2, int wordIndex1, int wordIndex2, int charIndex1, int charIndex2)
        {
            CurrentStartLineIndex = lineIndex1;
            CurrentEndLineIndex = lineIndex2;
            CurrentStartWordIndex = wordIndex1;
            CurrentEndWordIndex = wordIndex2;
            CurrentStartCharacterIndex = charIndex1;
            CurrentEndCharacterIndex = charIndex2;
            SelectionStarted?.Invoke(this, EventArgs.Empty);
            ContextMenuNeeded?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateTextSelectionPageNumber(int pageNumber)
        {
            CurrentSelectionPageNumber = pageNumber;
        }

        /// <summary>
        /// Bounds are built before the text, and then listeners are notified; both steps read the
        /// same page and indices.
        /// </summary>
        private void HandleSelectionChanged()
        {
            UpdateSelectedTextBounds();
            UpdateSelectedText();
            SelectionInfoChanged?.Invoke(this, EventArgs.Empty);
            this.SetSelectionChanged(true);
        }

        private void UpdateSelectedTextBounds()
        {
            SelectedTextLineBoundsInPixels.Clear();
            // CurrentSelectionPageNumber must already be a key in pageText for this indexer.
            var tl = pageText[CurrentSelectionPageNumber];
            if (tl == null) return;
            GetSelectedTextBounds(tl);
        }

        /// <summary>
        /// Builds one PDF-space rectangle per selected non-blank line and converts each one to
        /// client pixels.
        /// </summary>
        private void GetSelectedTextBounds(TextLineCollection tl)
        {
            for (var line = CurrentStartLineIndex; line <= CurrentEndLineIndex; line++)
            {
                // Lines that are empty or only whitespace get no rectangle.
                var isEmpty = String.IsNullOrEmpty(tl.TextLine[line].Text.Trim());
                if (isEmpty)
                {
                    continue;
                }

                float x = 0, y = 0, width = 0, height = 0;
                if (line == CurrentStartLineIndex)
                {
                    TextLine l = tl.TextLine[CurrentStartLineIndex];
                    if (l.Text == "Created with a trial version of Syncfusion PDF library.")
                    {
                        continue;
                    }

                    RectangleF lineBounds = l.Bounds;
                    // The start line begins at the left edge of the start glyph. It ends at the
                    // end glyph's right edge for a one-line selection, otherwise at the line's
                    // right edge.
                    x = l.WordCollection[CurrentStartWordIndex].Glyphs[CurrentStartCharacterIndex].Bounds.X;
                    y = lineBounds.Y;
                    height = lineBounds.Height;
                    if (CurrentStartLineIndex == CurrentEndLineIndex)
                        width = l.WordCollection[CurrentEndWordIndex].Glyphs[CurrentEndCharacterIndex].Bounds.Right - x;
                    else
                        width = lineBounds.Right - x;
                }
                else
                {
                    // Later lines begin at the line's left edge, and the last one ends at the end
                    // glyph's right edge; for example, a line X of 50 with the glyph's Right at
                    // 180 gives a width of 130.
                    x = tl.TextLine[line].Bounds.X;
                    y = tl.TextLine[line].Bounds.Y;
                    height = tl.TextLine[line].Bounds.Height;
                    if (line != CurrentEndLineIndex)
                        width = tl.TextLine[line].Bounds.Width;
                    else
                        width = tl.TextLine[CurrentEndLineIndex].WordCollection[CurrentEndWordIndex].Glyphs[CurrentEndCharacterIndex].Bounds.Right - x;
                }

                if (this.documentManager != null)
                {
                    var bounds = this.documentManager.ConvertPdfPageRectToClientPageRect(new RectangleF(x, y, width, height), CurrentSelectionPageNumber - 1);
                    SelectedTextLineBoundsInPixels.Add(bounds);
                }
            }
        }

        /// <summary>
        /// Does nothing when no page is selected. SelectionClearRequested fires before the reset,
        /// and the backing fields are written directly so no change is flagged.
        /// </summary>
        internal void ClearSelectionInfo()
        {
            if (CurrentSelectionPageNumber != 0)
            {
                SelectionClearRequested?.Invoke(this, EventArgs.Empty);
                CurrentSelectionPageNumber = 0;
                _currentStartCharacterIndex = -1;
                _currentEndCharacterIndex = -1;
                _currentStartLineIndex = -1;
                _currentEndLineIndex = -1;
                _currentStartWordIndex = -1;
                _currentEndWordIndex = -1;
                StartCharacterBounds = null;
                previousSelectionEnd = SelectionEnd.Both;
                SelectedTextLineBoundsInPixels.Clear();
                SelectedText.Clear();
            }
        }

        /// <summary>
        /// Empties each stored line's word list and each page's line list before dropping the map,
        /// so every reference to these collections sees them empty. Null placeholders from pending
        /// extractions are skipped.
        /// </summary>
        internal void ClearTextInfo()
        {
            foreach (var tl in pageText.Values)
            {
                if (tl == null) continue;
                foreach (var line in tl.TextLine)
                {
                    line.WordCollection.Clear();
                }
                tl.TextLine.Clear();
            }
            pageText.Clear();
        }
        #endregion
    }
}

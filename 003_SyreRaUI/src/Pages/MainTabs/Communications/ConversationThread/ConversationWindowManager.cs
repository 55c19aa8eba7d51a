/*
 * Renders only a sliding window of the model's ConversationItems as views inside a scroll view,
 * with _windowStartIndex and _windowEndIndex marking which item positions are currently on screen.
 * InitializeWindowBounds must run before BuildInitialWindowAndScrollToBottom, which renders the
 * newest items and scrolls to the bottom. New items, jumps to the latest item, and top or bottom
 * scroll triggers then shift the window and mutate the stack. Loading an older or newer slice
 * covers the list with a PNG snapshot, disables scrolling, swaps views at both ends, and restores
 * the position through an anchor view's Y change before fading the snapshot out. The scroll offset
 * the page reports through UpdateLastScroll is the basis for every anchor lookup.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;

namespace SyreRa.UI.Pages.MainTabs.Communications.ConversationThread;

public sealed class ConversationWindowManager
{
    /// <summary>
    /// Only handed on to the bubble factory; the manager itself never resolves it.
    /// </summary>
    private readonly WeakReference<ConversationThreadPage> _weakPage;

    // UI refs
    private readonly ScrollView _chatScroll;
    private readonly VerticalStackLayout _messagesStack;
    /// <summary>
    /// Overlay image that shows a frozen capture of the list while a slice is swapped underneath
    /// it.
    /// </summary>
    private readonly Image _freezeSnapshot;

    // Model
    private readonly IConversationThreadPageViewModel _model;

    // Window configuration
    private readonly int _windowSize;   // window size
    /// <summary>
    /// Number of items a single slice load adds at one end, and also the number removed from the
    /// other end.
    /// </summary>
    private readonly int _windowShift;   // window shift (comments per slice)

    // Window bounds
    private int _windowStartIndex;  // first comment index in view window
    /// <summary>
    /// Holds -1 (with a start of 0) when the window is empty.
    /// </summary>
    private int _windowEndIndex;    // last comment index in view window

    // Scroll state
    private double _lastScrollY;

    public ConversationWindowManager(
        WeakReference<ConversationThreadPage> weakPage,
        ScrollView chatScroll,
        VerticalStackLayout messagesStack,
        Image freezeSnapshot,
        IConversationThreadPageViewModel model,
        int windowSize,
        int windowShift)
    {
        _weakPage = weakPage;

        // UI refs
        _chatScroll = chatScroll;
        _messagesStack = messagesStack;
        _freezeSnapshot = freezeSnapshot;

        // Model + window config
        _model = model;
        _windowSize = windowSize;
        _windowShift = windowShift;

        // Window indexes not yet computed
        _windowEndIndex = -1;
    }

    /// <summary>
    /// Lets callers see how far the rendered window reaches into ConversationItems.
    /// </summary>
    public int WindowEndIndex => _windowEndIndex;

    /// <summary>
    /// Must be kept current from scroll events, because both anchor lookups and both slice loads
    /// read this value instead of querying the scroll view.
    /// </summary>
    public void UpdateLastScroll(double scrollY) => _lastScrollY = scrollY;

    // -------------------------------------------------------------
    // INITIAL WINDOW BUILD + SCROLL TO BOTTOM
    // -------------------------------------------------------------

    public void InitializeWindowBounds()
    {
        // Picks the newest windowSize items, e.g. 120 items with a size of 50 gives start 70 and
        // end 119, while 30 items gives start 0 and end 29.
        var total = _model.ConversationItems.Count;

        if (total == 0)
        {
            _windowStartIndex = 0;
            _windowEndIndex = -1;
            return;
        }

        var count = Math.Min(_windowSize, total);
        _windowStartIndex = Math.Max(0, total - count);
        _windowEndIndex = total - 1;
    }

    public async void BuildInitialWindowAndScrollToBottom()
    {
        // Clear existing UI
        _messagesStack.Children.Clear();

        // Also returns early when bounds were never initialized, since the end index then stays
        // -1.
        if (_windowEndIndex < _windowStartIndex || _model.ConversationItems.Count == 0)
            return;

        // Add only comments in window
        for (var i = _windowStartIndex; i <= _windowEndIndex; i++)
        {
            var item = _model.ConversationItems[i];

            // Items that are neither a date header nor a comment produce no child view.
            switch (item)
            {
                case DateHeaderRow dh:
                    _messagesStack.Children.Add(ConversationMessageFactory.BuildDateHeader(dh));
                    break;

                case Comment c:
                    _messagesStack.Children.Add(ConversationMessageFactory.BuildCommentBubble(_weakPage, c));
                    break;
            }
        }

        await ScrollToBottomAfterLayoutAsync();
    }

    /// <summary>
    /// The end index advances by one for each view added, which stays aligned with
    /// ConversationItems when the item was also appended there.
    /// </summary>
    public void HandleAppendNewItem(CommentItem item)
    {
        View? view = item switch
        {
            DateHeaderRow dh => ConversationMessageFactory.BuildDateHeader(dh),
            Comment c => ConversationMessageFactory.BuildCommentBubble(_weakPage, c),
            _ => null
        };

        if (view != null)
        {
            _messagesStack.Children.Add(view);
            _windowEndIndex++;
        }

        // Trim from start if above max window size
        if (_messagesStack.Children.Count > _windowSize)
        {
            _messagesStack.Children.RemoveAt(0);
            _windowStartIndex++;
        }

        MainThread.BeginInvokeOnMainThread(async () =>
        {
            // Yielding first lets pending layout run before Height is read as the scroll target.
            await Task.Yield();

            await _chatScroll.ScrollToAsync(0, _messagesStack.Height, false);
        });

    }

    /// <summary>
    /// Uses the same bounds math as InitializeWindowBounds and then rebuilds the stack from
    /// scratch; an empty list leaves the current UI untouched.
    /// </summary>
    public async Task ForceJumpToLatestAsync()
    {
        var total = _model.ConversationItems.Count;
        if (total == 0)
            return;

        var count = Math.Min(_windowSize, total);
        _windowStartIndex = Math.Max(0, total - count);
        _windowEndIndex = total - 1;

        // Clear and rebuild UI
        _messagesStack.Children.Clear();

        for (var i = _windowStartIndex; i <= _windowEndIndex; i++)
        {
            var item = _model.ConversationItems[i];
            var view = item switch
            {
                DateHeaderRow dh => ConversationMessageFactory.BuildDateHeader(dh),
                Comment c => ConversationMessageFactory.BuildCommentBubble(_weakPage, c),
                _ => null,
            };

            if (view != null)
                _messagesStack.Children.Add(view);
        }

        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            await Task.Yield();

            await _chatScroll.ScrollToAsync(0, _messagesStack.Height, false);
        });
    }

    /// <summary>
    /// Called when scrolled to the TOP to load older comments into the window.
    /// </summary>
    public async Task LoadOlderWindowSliceAsync()
    {
        // The loading flag keeps a second top trigger from starting while a load is in progress,
        // and the finally block always clears it.
        if (_windowStartIndex == 0 || _model.IsLoadingOlder) return;

        _model.IsLoadingOlder = true;

        try
        {
            // Freeze the current view as a snapshot
            byte[]? snapshotBytes = null;

            // PNG capture
            var shot = await _chatScroll.CaptureAsync();
            // If the capture yields nothing, the overlay is skipped and views are swapped in plain
            // view.
            if (shot != null)
            {
                await using var s = await shot.OpenReadAsync(ScreenshotFormat.Png, 100);
                using var ms = new MemoryStream();
                await s.CopyToAsync(ms);
                snapshotBytes = ms.ToArray();
            }

            if (snapshotBytes != null)
            {
                // The factory opens a new stream over the same byte array every time the image
                // source asks for one.
                _freezeSnapshot.Source = ImageSource.FromStream(() => new MemoryStream(snapshotBytes));
                _freezeSnapshot.WidthRequest = _chatScroll.Width;
                _freezeSnapshot.HeightRequest = _chatScroll.Height;

                await Task.Delay(DeviceInfo.Platform == DevicePlatform.Android ? 32 : 16);
                _freezeSnapshot.Opacity = 1;
            }

            // Scrolling is off while children are inserted and removed, and the finally block
            // turns it back on.
            _chatScroll.IsEnabled = false;

            // Anchoring init
            var (anchorIndex, anchorOffset, anchorView) = GetFirstVisibleChildWithOffset();
            // The anchor's Y before insertion; comparing it with its later Y shows how far the
            // inserted views pushed it down.
            var oldY = anchorView?.Y ?? 0;
            // The anchor is found again after the mutation by matching this hash against the
            // children; -1 means no anchor was found.
            var anchorHash = anchorView?.GetHashCode() ?? -1;

            var oldScrollY = _lastScrollY;

            // Add items ABOVE window
            var addCount = Math.Min(_windowShift, _windowStartIndex);
            // For example, with start 70 and a shift of 20, twenty items are added and the new
            // start is 50; with start 10, only ten are added and the new start is 0.
            var newStart = _windowStartIndex - addCount;

            // Walking downward and inserting each view at position 0 leaves the new views in list
            // order above the existing ones.
            for (var i = _windowStartIndex - 1; i >= newStart; i--)
            {
                var item = _model.ConversationItems[i];

                var view = item switch
                {
                    DateHeaderRow dh => ConversationMessageFactory.BuildDateHeader(dh),
                    Comment c => ConversationMessageFactory.BuildCommentBubble(_weakPage, c),
                    _ => null
                };

                if (view != null)
                    _messagesStack.Children.Insert(0, view);
            }

            _windowStartIndex = newStart;

            // Enforce max window size (remove from END)
            var removeCount = addCount;
            // Dropping as many views from the bottom as were added keeps the child count
            // unchanged; the end index is then recomputed from the start, e.g. start 50 with a
            // size of 50 gives end 99.
            for (var r = 0; r < removeCount; r++)
            {
                var lastIdx = _messagesStack.Children.Count - 1;
                if (lastIdx >= 0)
                    _messagesStack.Children.RemoveAt(lastIdx);
            }

            // Re-derive end index
            _windowEndIndex = Math.Min(
                _model.ConversationItems.Count - 1,
                _windowStartIndex + (_windowSize - 1));

            // Anchor adjust
            await Task.Delay(64);

            View? newAnchor = null;
            if (anchorHash != -1)
                newAnchor = _messagesStack.Children.FirstOrDefault(v => v.GetHashCode() == anchorHash) as View;

            if (newAnchor != null)
            {
                var newY = newAnchor.Y;
                // Example: the anchor sat at Y 0 and, after views totalling 1800 pixels are
                // inserted, sits at 1800; an old scroll of 10 becomes 1810, so the same content
                // stays on screen.
                var delta = newY - oldY;

                await _chatScroll.ScrollToAsync(0, oldScrollY + delta, false);
            }
            else
            {
                // Without an anchor, the old offset is restored unchanged.
                await _chatScroll.ScrollToAsync(0, oldScrollY, false);
            }

            // Handoff
            await _freezeSnapshot.FadeTo(0, 180, Easing.CubicOut);
            // Clearing the source lets the captured bitmap go once the overlay is invisible.
            _freezeSnapshot.Source = null;
        }
        catch (Exception ex)
        {
            // Failures are only logged; the finally block still re-enables scrolling and clears
            // the flag.
            Console.WriteLine($"[WindowManager.LoadOlderWindowSliceAsync] {ex}");
        }
        finally
        {
            _chatScroll.IsEnabled = true;
            _model.IsLoadingOlder = false;
        }
    }

    public async Task LoadNewerWindowSliceAsync()
    {
        // This path is guarded by IsBusy, while older loads use IsLoadingOlder.
        if (_windowEndIndex >= _model.ConversationItems.Count - 1 || _model.IsBusy) return;

        _model.IsBusy = true;

        try
        {
            // Freeze the current view as a snapshot
            byte[]? snapshotBytes = null;

            var shot = await _chatScroll.CaptureAsync();
            if (shot != null)
            {
                await using var s = await shot.OpenReadAsync(ScreenshotFormat.Png, 100);
                using var ms = new MemoryStream();
                await s.CopyToAsync(ms);
                snapshotBytes = ms.ToArray();
            }

            if (snapshotBytes != null)
            {
                _freezeSnapshot.Source = ImageSource.FromStream(() => new MemoryStream(snapshotBytes));
                _freezeSnapshot.WidthRequest = _chatScroll.Width;
                _freezeSnapshot.HeightRequest = _chatScroll.Height;

                await Task.Delay(DeviceInfo.Platform == DevicePlatform.Android ? 32 : 16);
                _freezeSnapshot.Opacity = 1;
            }

            _chatScroll.IsEnabled = false;

            var (anchorIndex, anchorOffset, anchorView) = GetLastVisibleChildWithOffset();
            var oldY = anchorView?.Y ?? 0;
            var anchorHash = anchorView?.GetHashCode() ?? -1;

            var oldScrollY = _lastScrollY;

            // Compute how many we can add below
            var remainingAfterEnd = _model.ConversationItems.Count - 1 - _windowEndIndex;
            // For example, with 120 items, an end of 99 and a shift of 20, the remaining count is
            // 20, so the new end is 119.
            var addCount = Math.Min(_windowShift, remainingAfterEnd);

            // ADD items below the window
            var newEnd = _windowEndIndex + addCount;

            for (var i = _windowEndIndex + 1; i <= newEnd; i++)
            {
                var item = _model.ConversationItems[i];

                var view = item switch
                {
                    DateHeaderRow dh => ConversationMessageFactory.BuildDateHeader(dh),
                    Comment c => ConversationMessageFactory.BuildCommentBubble(_weakPage, c),
                    _ => null
                };

                if (view != null)
                    _messagesStack.Children.Add(view);
            }

            _windowEndIndex = newEnd;

            // ENFORCE MAX WINDOW SIZE (remove from START)
            var removeCount = addCount;
            // Views are removed from the top in the same number as were added at the bottom, and
            // the start index is then re-derived from the end, e.g. end 119 with a size of 50
            // gives 70.
            for (var r = 0; r < removeCount; r++)
            {
                if (_messagesStack.Children.Count > 0)
                    _messagesStack.Children.RemoveAt(0);
            }

            _windowStartIndex = Math.Max(0, _windowEndIndex - (_windowSize - 1));

            await Task.Delay(64);

            View? newAnchor = null;
            if (anchorHash != -1)
                newAnchor = _messagesStack.Children.FirstOrDefault(v => v.GetHashCode() == anchorHash) as View;

            // Removing top views moves the bottom anchor up, so the delta is negative here and the
            // scroll offset shrinks by the same amount.
            if (newAnchor != null)
            {
                var newY = newAnchor.Y;
                var delta = newY - oldY;

                await _chatScroll.ScrollToAsync(0, oldScrollY + delta, false);
            }
            else
            {
                await _chatScroll.ScrollToAsync(0, oldScrollY, false);
            }

            // Handoff
            await _freezeSnapshot.FadeTo(0, 180, Easing.CubicOut);
            _freezeSnapshot.Source = null;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[WindowManager.LoadNewerWindowSliceAsync] {ex}");
        }
        finally
        {
            _chatScroll.IsEnabled = true;
            _model.IsBusy = false;
        }
    }

    /// <summary>
    /// Returns the first child whose bottom lies below the scroll offset, with its top relative to
    /// that offset. With a scroll of 300 and children spanning 0–200 and 200–450, it returns index
    /// 1 and offset -100. It returns (-1, 0, null) when no child reaches that far.
    /// </summary>
    private (int Index, double Offset, View? View) GetFirstVisibleChildWithOffset()
    {
        var topVisibleY = _lastScrollY;

        for (var i = 0; i < _messagesStack.Children.Count; i++)
        {
            if (_messagesStack.Children[i] is not View child) continue;

            var childTop = child.Y;
            var childBottom = child.Y + child.Height;

            if (childBottom > topVisibleY)
            {
                var offset = childTop - topVisibleY;
                return (i, offset, child);
            }
        }

        return (-1, 0, null);
    }

    /// <summary>
    /// Scans from the top and keeps the last child that starts above the viewport bottom; a scroll
    /// of 300 with a height of 600 gives a bottom of 900.
    /// </summary>
    private (int Index, double Offset, View? View) GetLastVisibleChildWithOffset()
    {
        var viewportBottom = _lastScrollY + _chatScroll.Height;

        var lastIdx = -1;
        View? lastView = null;

        for (var i = 0; i < _messagesStack.Children.Count; i++)
        {
            if (_messagesStack.Children[i] is not View child) continue;

            var childTop = child.Y;

            if (childTop < viewportBottom)
            {
                lastIdx = i;
                lastView = child;
            }
            else
            {
                break; // stop at first completely out-of-view item
            }
        }

        // With no visible child, the index stays -1 and the offset is the negated scroll value.
        var offset = (lastView?.Y ?? 0) - _lastScrollY;
        return (lastIdx, offset, lastView);
    }

  

    /// <summary>
    /// Waits one short delay, forces a measure and layout pass, then waits again before scrolling
    /// to the stack's height, so the target reflects the rebuilt children.
    /// </summary>
    private async Task ScrollToBottomAfterLayoutAsync()
    {
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            await Task.Delay(16); // allow layout

            _chatScroll.InvalidateMeasure();
            _chatScroll.ForceLayout();

            await Task.Delay(16); // second pass

            await _chatScroll.ScrollToAsync(0, _messagesStack.Height, false);
        });
    }
}

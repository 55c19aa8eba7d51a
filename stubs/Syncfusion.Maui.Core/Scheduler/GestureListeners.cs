// Stand-in for Syncfusion.Maui.Core.Internals' gesture, touch and keyboard listeners and their event
// arguments, as the scheduler calls them. A listener added to a view is kept with that view, and the
// detectors hand each tap, double tap, long press, touch or key on that view to its listeners.
using System.Runtime.CompilerServices;

namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>
    /// A listener of gestures on a view.
    /// </summary>
    public interface IGestureListener
    {
        /// <summary>
        /// Gets a value indicating whether a single tap waits until a double tap has failed.
        /// </summary>
        bool IsRequiredSingleTapGestureRecognizerToFail => true;
    }

    /// <summary>
    /// A listener of taps on a view.
    /// </summary>
    public interface ITapGestureListener : IGestureListener
    {
        void OnTap(TapEventArgs e);
    }

    /// <summary>
    /// A listener of double taps on a view.
    /// </summary>
    public interface IDoubleTapGestureListener : IGestureListener
    {
        void OnDoubleTap(TapEventArgs e);
    }

    /// <summary>
    /// A listener of long presses on a view.
    /// </summary>
    public interface ILongPressGestureListener : IGestureListener
    {
        void OnLongPress(LongPressEventArgs e);
    }

    /// <summary>
    /// A listener of touches (press, move, release) on a view.
    /// </summary>
    public interface ITouchListener
    {
        void OnTouch(PointerEventArgs e);
    }

    /// <summary>
    /// A listener of keys pressed while a view has the focus.
    /// </summary>
    public interface IKeyboardListener
    {
        bool CanBecomeFirstResponder => false;

        void OnKeyDown(KeyEventArgs e);

        void OnKeyUp(KeyEventArgs e);

        void OnPreviewKeyDown(KeyEventArgs e) { }
    }

    /// <summary>
    /// A tap at a point of a view.
    /// </summary>
    public class TapEventArgs : EventArgs
    {
        public TapEventArgs(Point tapPoint, int tapCount)
        {
            TapPoint = tapPoint;
            TapCount = tapCount;
        }

        public Point TapPoint { get; }

        public int TapCount { get; }
    }

    /// <summary>
    /// A long press at a point of a view.
    /// </summary>
    public class LongPressEventArgs : EventArgs
    {
        public LongPressEventArgs(Point touchPoint)
        {
            TouchPoint = touchPoint;
        }

        public Point TouchPoint { get; }
    }

    /// <summary>
    /// What a pointer does.
    /// </summary>
    public enum PointerActions
    {
        Pressed,
        Moved,
        Released,
        Cancelled,
        Entered,
        Exited,
    }

    /// <summary>
    /// A pointer action at a point of a view.
    /// </summary>
    public class PointerEventArgs : EventArgs
    {
        public PointerEventArgs(long pointerId, PointerActions action, Point touchPoint)
        {
            PointerId = pointerId;
            Action = action;
            TouchPoint = touchPoint;
        }

        public long PointerId { get; }

        public PointerActions Action { get; }

        public Point TouchPoint { get; }
    }

    /// <summary>
    /// The keys a keyboard listener is told of.
    /// </summary>
    public enum KeyboardKey
    {
        None,
        KeyLeft,
        KeyUp,
        KeyRight,
        KeyDown,
        KeyToDayView,
        KeyToWeekView,
        KeyToWorkWeekView,
        KeyToMonthView,
        KeyToTimelineDayView,
        KeyToTimelineWeekView,
        KeyToTimelineWorkWeek,
        KeyToTimelineMonthView,
        KeyToAgendaView,
    }

    /// <summary>
    /// A key pressed or released.
    /// </summary>
    public class KeyEventArgs : EventArgs
    {
        public KeyEventArgs(KeyboardKey key)
        {
            Key = key;
        }

        public KeyboardKey Key { get; }

        public bool IsShiftKeyPressed { get; set; }

        public bool IsCtrlKeyPressed { get; set; }

        public bool IsAltKeyPressed { get; set; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// Keeps the gesture listeners of each view and hands gestures on the view to them.
    /// </summary>
    public static class GestureDetectorExtension
    {
        static readonly ConditionalWeakTable<IView, List<IGestureListener>> listeners = new();

        public static void AddGestureListener(this IView view, IGestureListener listener)
        {
            var list = listeners.GetOrCreateValue(view);
            if (!list.Contains(listener))
                list.Add(listener);
        }

        public static void RemoveGestureListener(this IView view, IGestureListener listener)
        {
            if (listeners.TryGetValue(view, out var list))
                list.Remove(listener);
        }

        /// <summary>
        /// Hands a tap (one or two taps) at the point of the view to its listeners.
        /// </summary>
        public static void Tap(this IView view, Point point, int tapCount = 1)
        {
            if (!listeners.TryGetValue(view, out var list))
                return;
            var args = new TapEventArgs(point, tapCount);
            foreach (var listener in list.ToList())
            {
                if (tapCount == 2 && listener is IDoubleTapGestureListener doubleTap)
                    doubleTap.OnDoubleTap(args);
                else if (listener is ITapGestureListener tap)
                    tap.OnTap(args);
            }
        }

        /// <summary>
        /// Hands a long press at the point of the view to its listeners.
        /// </summary>
        public static void LongPress(this IView view, Point point)
        {
            if (!listeners.TryGetValue(view, out var list))
                return;
            foreach (var listener in list.OfType<ILongPressGestureListener>().ToList())
                listener.OnLongPress(new LongPressEventArgs(point));
        }
    }

    /// <summary>
    /// Keeps the touch listeners of each view and hands touches on the view to them.
    /// </summary>
    public static class TouchDetectorExtension
    {
        static readonly ConditionalWeakTable<IView, List<ITouchListener>> listeners = new();

        public static void AddTouchListener(this IView view, ITouchListener listener)
        {
            var list = listeners.GetOrCreateValue(view);
            if (!list.Contains(listener))
                list.Add(listener);
        }

        public static void RemoveTouchListener(this IView view, ITouchListener listener)
        {
            if (listeners.TryGetValue(view, out var list))
                list.Remove(listener);
        }

        /// <summary>
        /// Hands a pointer action at the point of the view to its listeners.
        /// </summary>
        public static void Touch(this IView view, PointerActions action, Point point)
        {
            if (!listeners.TryGetValue(view, out var list))
                return;
            foreach (var listener in list.ToList())
                listener.OnTouch(new PointerEventArgs(0, action, point));
        }
    }

    /// <summary>
    /// Keeps the keyboard listeners of each view and hands keys to them.
    /// </summary>
    public static class KeyboardDetectorExtension
    {
        static readonly ConditionalWeakTable<IView, List<IKeyboardListener>> listeners = new();

        public static void AddKeyboardListener(this IView view, IKeyboardListener listener)
        {
            var list = listeners.GetOrCreateValue(view);
            if (!list.Contains(listener))
                list.Add(listener);
        }

        public static void RemoveKeyboardListener(this IView view, IKeyboardListener listener)
        {
            if (listeners.TryGetValue(view, out var list))
                list.Remove(listener);
        }

        /// <summary>
        /// Hands a key press to the view's listeners.
        /// </summary>
        public static void KeyDown(this IView view, KeyEventArgs e)
        {
            if (!listeners.TryGetValue(view, out var list))
                return;
            foreach (var listener in list.ToList())
                listener.OnKeyDown(e);
        }
    }
}

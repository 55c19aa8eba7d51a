/*
 * Gives any View awaitable animations that step an int or a Color between two values and pass each
 * frame's value to the caller's callback. Each public starter builds an interpolation over
 * progress t from 0 to 1 and hands it to a private helper that runs View.Animate under a fixed
 * name. The matching cancel method aborts by that same name. The returned task completes when the
 * animation finishes or is aborted.
 */
namespace SyreRa.Components.Extensions;

public static class ViewExtensions
{
    public static Task<bool> NumberTo(this View self, int fromNumber, int toNumber, Action<int> callback,
        uint length = 250, Easing? easing = null)
    {
        // The cast truncates toward zero: from 0 to 10 at t = 0.55 gives (int)5.5 = 5, so the end
        // value 10 appears only at t = 1.
        Func<double, int> transform = t => (int)(fromNumber + (toNumber - fromNumber) * t);

        return NumberAnimation(self, "NumberTo", transform, callback, length, easing);
    }

    public static void CancelNumberTo(this View self)
    {
        self.AbortAnimation("NumberTo");
    }

    private static Task<bool> NumberAnimation(View frame, string name, Func<double, int> transform,
        Action<int> callback, uint length, Easing? easing)
    {
        easing ??= Easing.Linear;
        var taskCompletionSource = new TaskCompletionSource<bool>();

        // A frame comes every 16 ms; the finished callback's second argument is true when the
        // animation was cancelled, and it becomes the task's result.
        frame.Animate(name, transform, callback, 16, length, easing,
            (_, c) => taskCompletionSource.SetResult(c));

        return taskCompletionSource.Task;
    }
    
    public static Task<bool> ColorTo(this View self, Color fromColor, Color toColor, Action<Color> callback, uint length = 250, Easing? easing = null)
    {
        // Each channel moves linearly: red from 0.2 to 0.6 at t = 0.5 gives 0.2 + 0.5 × 0.4 = 0.4.
        Func<double, Color> transform = t => Color.FromRgba(
            fromColor.Red + (t * (toColor.Red - fromColor.Red)),
            fromColor.Green + (t * (toColor.Green - fromColor.Green)),
            fromColor.Blue + (t * (toColor.Blue - fromColor.Blue)),
            fromColor.Alpha + (t * (toColor.Alpha - fromColor.Alpha)));

        return ColorAnimation(self, "ColorTo", transform, callback, length, easing);
    }

    public static void CancelColorTo(this View self)
    {
        // Unlike CancelNumberTo, this aborts only when an animation of that name is running.
        if (self.AnimationIsRunning("ColorTo")) self.AbortAnimation("ColorTo");
    }

    private static Task<bool> ColorAnimation(View frame, string name, Func<double, Color> transform,
        Action<Color> callback, uint length, Easing? easing)
    {
        easing ??= Easing.Linear;
        var taskCompletionSource = new TaskCompletionSource<bool>();

        frame.Animate(name, transform, callback, 16, length, easing,
            (_, c) => taskCompletionSource.SetResult(c));

        return taskCompletionSource.Task;
    }
}

/*
 * Animates a SearchBar's text color toward a target color and reports completion through a task.
 * TextColorTo builds one parent Animation holding four child animations, one per channel, each
 * spanning the full 0 to 1 range so all channels move together. Each child comes from a Create
 * helper. It reads the element's current channel as its start value and on every tick writes back
 * TextColor with only its own channel replaced. The returned task yields true when the animation
 * finishes, and false if an ArgumentException is thrown while building or committing it.
 */
namespace Microsoft.Maui.Controls
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;
    using CommunityToolkit.Maui.Core.Extensions;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;

    /// <summary>
    /// <see cref="ColorAnimationExtensions_SearchBar"/> controls.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    static internal class ColorAnimationExtensions_SearchBar
    {
        public static Task<bool> TextColorTo(this SearchBar element, Color color, uint rate = 16u, uint length = 250u, Easing? easing = null, CancellationToken token = default)
        {
            ArgumentNullException.ThrowIfNull(element);
            ArgumentNullException.ThrowIfNull(color);

            if (element is not ITextStyle stylable)
            {
                throw new ArgumentException($"Element must implement {nameof(ITextStyle)}", nameof(element));
            }
            
            // The Create helpers read channels from TextColor, so a null color is replaced by
            // Transparent first, which makes every starting channel zero.
            if (element.TextColor is null)
            {
                element.TextColor = Colors.Transparent;
            }
            
            var animationCompletionSource = new TaskCompletionSource<bool>();
            try
            {
                var animation = new Animation();
                
                animation.Add(0, 1, CreateRedAnimation(element, color.Red));
                                        animation.Add(0, 1, CreateGreenAnimation(element, color.Green));
                                        animation.Add(0, 1, CreateBlueAnimation(element, color.Blue));
                                        animation.Add(0, 1, CreateAlphaAnimation(element, color.Alpha));

                // With the defaults, rate 16 and length 250, frames come about every 16 ms over
                // 250 ms. With linear easing, going from Transparent to opaque red puts red and
                // alpha at 0.5 halfway.
                animation.Commit(element, nameof(TextColorTo), rate, length, easing, (d, b) =>
                {
                    animationCompletionSource.SetResult(true);
                });
            }
            catch (ArgumentException e)
            {
                Trace.WriteLine($"{e.GetType().Name} thrown in {typeof(ColorAnimationExtensions_SearchBar).FullName}: {e.Message}");
                animationCompletionSource.SetResult(false);
            }

            // The token cancels only the wait on the returned task; the animation itself is not
            // stopped here.
            return animationCompletionSource.Task.WaitAsync(token);
        }
        
        internal static Animation CreateRedAnimation(SearchBar element,float targetRed) => new(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
        internal static Animation CreateGreenAnimation(SearchBar element, float targetGreen) => new(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
        internal static Animation CreateBlueAnimation(SearchBar element, float targetBlue) => new(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
        internal static Animation CreateAlphaAnimation(SearchBar element ,float targetAlpha) => new(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
        
    }
}

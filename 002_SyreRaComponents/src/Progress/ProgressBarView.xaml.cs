/*
 * Draws a progress bar from two box views in an absolute layout: a full-size background and a
 * foreground whose proportional width follows Progress, read as a percent. Setting Progress or
 * Color runs a change callback that resizes or recolors the foreground. ProgressTo animates
 * Progress toward a clamped target and completes a task when the animation ends.
 */
using SyreRa.Components.Globals;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Threading.Tasks;

namespace SyreRa.Components.Progress
{
    public partial class ProgressBarView : ContentView
    {
        public ProgressBarView()
        {
            InitializeComponent();
        }

        #region Color Property

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(
            nameof(Color),
            typeof(Color),
            typeof(ProgressBarView),
            defaultValue: Colors.Blue,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnColorChanged
        );

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        #endregion

        #region Progress Property

        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(
            nameof(Progress),
            typeof(double),
            typeof(ProgressBarView),
            defaultValue: 0.0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnProgressChanged
        );

        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        #endregion

        /// <summary>
        /// The returned task completes with the boolean that the animation hands to its finish
        /// callback.
        /// </summary>
        public Task<bool> ProgressTo(double value, uint length, Easing easing)
        {
            // Clamps the target so the animation never aims below zero or past 100.
            value = NormalizeValue(value);

            var result = new TaskCompletionSource<bool>();

            Animate((_, finished) => result.SetResult(finished));

            return result.Task;

            void Animate(Action<double, bool> finish)
            {
                // The animation rate is 16 ms per frame, about 60 frames a second, and length is
                // the total duration in milliseconds.
                var tick = 16u;
                // Starts from the current Progress, so each frame goes through the bindable
                // property and therefore through OnProgressChanged.
                this.Animate("Progress", d => Progress = d, Progress, value, tick, length, easing, finish);
            }
        }

        /// <summary>
        /// Zero or negative becomes 1e-10, and above 100 becomes 100; for example, -5 gives 1e-10,
        /// 150 gives 100, and 42 stays 42. The tiny positive value still counts as above zero in
        /// OnProgressChanged, so the foreground stays visible.
        /// </summary>
        private static double NormalizeValue(double value)
        {
            return value switch
            {
                <= 0 => 1e-10,
                > 100 => 100,
                _ => value,
            };
        }

        private static void OnColorChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is not ProgressBarView progressBarView || newvalue is not Color colorNew) return;
            progressBarView.ProgressBoxView.Color = colorNew;
        }

        private static void OnProgressChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not ProgressBarView progressBarView || newValue is not double value) return;

            // Converts the percent to a width fraction: 42 becomes 0.42 and 100 becomes 1.
            var normalizedValue = value * (1d / 100d);

            // The foreground is hidden at zero or below.
            progressBarView.ProgressBoxView.IsVisible = normalizedValue > 0;
            AbsoluteLayout.SetLayoutBounds(progressBarView.BackgroundBoxView, new Rect(0, 0, 1, 1));

            // A value set directly on Progress is not clamped, so anything at or above 100 fills
            // the full width here.
            if (normalizedValue >= 1)
            {
                AbsoluteLayout.SetLayoutBounds(progressBarView.ProgressBoxView, new Rect(0, 0, 1, 1));
            }
            else
            {
                // While the foreground is hidden, its previous bounds are left unchanged.
                if (progressBarView.ProgressBoxView.IsVisible)
                    AbsoluteLayout.SetLayoutBounds(progressBarView.ProgressBoxView, new Rect(0, 0, normalizedValue, 1));
            }

            progressBarView.InvalidateLayout();
        }
    }
}

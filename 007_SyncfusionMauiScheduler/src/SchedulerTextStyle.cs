using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Graphics.Internals;
using ITextElement = Syncfusion.Maui.Graphics.Internals.ITextElement;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the text appearance of a scheduler element.
    /// </summary>
    public class SchedulerTextStyle : Element, ITextElement
    {
        /// <summary>
        /// The BindableProperty for the <see cref="TextColor"/> property.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SchedulerTextStyle), Colors.Black);

        /// <summary>
        /// The BindableProperty for the <see cref="FontSize"/> property.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SchedulerTextStyle), 14d);

        /// <summary>
        /// The BindableProperty for the <see cref="FontFamily"/> property.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SchedulerTextStyle), null);

        /// <summary>
        /// The BindableProperty for the <see cref="FontAttributes"/> property.
        /// </summary>
        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(SchedulerTextStyle), FontAttributes.None);

        /// <summary>
        /// The BindableProperty for the <see cref="FontAutoScalingEnabled"/> property.
        /// </summary>
        public static readonly BindableProperty FontAutoScalingEnabledProperty =
            BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(SchedulerTextStyle), true);

        /// <summary>
        /// Gets or sets a value indicating whether the text follows the system's font scaling.
        /// </summary>
        public bool FontAutoScalingEnabled
        {
            get { return (bool)GetValue(FontAutoScalingEnabledProperty); }
            set { SetValue(FontAutoScalingEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the text.
        /// </summary>
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family of the text.
        /// </summary>
        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font attributes of the text.
        /// </summary>
        public FontAttributes FontAttributes
        {
            get { return (FontAttributes)GetValue(FontAttributesProperty); }
            set { SetValue(FontAttributesProperty, value); }
        }
    }
}

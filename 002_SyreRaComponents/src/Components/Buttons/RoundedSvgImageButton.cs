/*
 * A Border that hosts a single Image whose source, size and margin are bound to the button's own
 * properties. Tinting is done by swapping a CommunityToolkit IconTintColorBehavior on that image.
 * A tap raises Clicked, then runs the command, and only then flashes the background, so handlers
 * never wait on the visual effect.
 */
using System.Windows.Input;
using CommunityToolkit.Maui.Behaviors;

namespace Components.Buttons
{
    /// <summary>
    /// A round (StrokeShape) button showing SvgImageSource tinted SvgImageTintColor, sized
    /// ImageSizeRequest within ImageMargin. A tap flashes RippleBackground (unless
    /// TouchDownEffects is "None"), raises Clicked and runs Command with CommandParameter.
    /// </summary>
    public class RoundedSvgImageButton : Border
    {
        public static readonly BindableProperty SvgImageSourceProperty = BindableProperty.Create(nameof(SvgImageSource), typeof(ImageSource), typeof(RoundedSvgImageButton));
        /// <summary>
        /// Tint is the only image setting applied by callback, because it is a behavior to attach
        /// rather than a property to bind.
        /// </summary>
        public static readonly BindableProperty SvgImageTintColorProperty = BindableProperty.Create(nameof(SvgImageTintColor), typeof(Color), typeof(RoundedSvgImageButton), null, propertyChanged: OnTintChanged);
        /// <summary>
        /// The default image is 24 wide and high, which with the default 12 margin on every side
        /// gives a 48 by 48 content area.
        /// </summary>
        public static readonly BindableProperty ImageSizeRequestProperty = BindableProperty.Create(nameof(ImageSizeRequest), typeof(double), typeof(RoundedSvgImageButton), 24d);
        public static readonly BindableProperty ImageMarginProperty = BindableProperty.Create(nameof(ImageMargin), typeof(Thickness), typeof(RoundedSvgImageButton), new Thickness(12));
        public static readonly BindableProperty RippleBackgroundProperty = BindableProperty.Create(nameof(RippleBackground), typeof(Color), typeof(RoundedSvgImageButton));
        /// <summary>
        /// Only the exact string "None" turns the flash off; the default "Ripple", or any other
        /// value, keeps it.
        /// </summary>
        public static readonly BindableProperty TouchDownEffectsProperty = BindableProperty.Create(nameof(TouchDownEffects), typeof(string), typeof(RoundedSvgImageButton), "Ripple");
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RoundedSvgImageButton));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(RoundedSvgImageButton));

        /// <summary>
        /// The button owns this one image for its whole life; the bindings and the tint behavior
        /// all target it.
        /// </summary>
        private readonly Microsoft.Maui.Controls.Image _image = new() { Aspect = Aspect.AspectFit };

        public RoundedSvgImageButton()
        {
            // With no stroke and a transparent background, only the image and the brief tap flash
            // are visible.
            StrokeThickness = 0;
            BackgroundColor = Colors.Transparent;
            // Each binding uses this button as its source, so the image follows the button's
            // properties and not its inherited binding context.
            _image.SetBinding(Microsoft.Maui.Controls.Image.SourceProperty, new Binding(nameof(SvgImageSource), source: this));
            // Width and height both follow ImageSizeRequest, so the image is always laid out
            // square.
            _image.SetBinding(WidthRequestProperty, new Binding(nameof(ImageSizeRequest), source: this));
            _image.SetBinding(HeightRequestProperty, new Binding(nameof(ImageSizeRequest), source: this));
            _image.SetBinding(MarginProperty, new Binding(nameof(ImageMargin), source: this));
            Content = _image;

            var tap = new TapGestureRecognizer();
            tap.Tapped += OnTapped;
            GestureRecognizers.Add(tap);
        }

        public ImageSource SvgImageSource { get => (ImageSource)GetValue(SvgImageSourceProperty); set => SetValue(SvgImageSourceProperty, value); }
        public Color SvgImageTintColor { get => (Color)GetValue(SvgImageTintColorProperty); set => SetValue(SvgImageTintColorProperty, value); }
        public double ImageSizeRequest { get => (double)GetValue(ImageSizeRequestProperty); set => SetValue(ImageSizeRequestProperty, value); }
        public Thickness ImageMargin { get => (Thickness)GetValue(ImageMarginProperty); set => SetValue(ImageMarginProperty, value); }
        public Color RippleBackground { get => (Color)GetValue(RippleBackgroundProperty); set => SetValue(RippleBackgroundProperty, value); }
        public string TouchDownEffects { get => (string)GetValue(TouchDownEffectsProperty); set => SetValue(TouchDownEffectsProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public event EventHandler Clicked;

        /// <summary>
        /// An async void handler is how an event handler can await the flash without blocking the
        /// tap.
        /// </summary>
        private async void OnTapped(object sender, TappedEventArgs e)
        {
            // Clicked and the command both run before the delay, so neither waits for the 150 ms
            // flash.
            Clicked?.Invoke(this, EventArgs.Empty);
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);

            // With no RippleBackground there is no colour to flash, so the tap is handled without
            // any visual effect.
            if (TouchDownEffects == "None" || RippleBackground is null) return;

            // The current background is saved and restored after the flash, which shows
            // RippleBackground at 30% alpha for 150 ms.
            var background = BackgroundColor;
            BackgroundColor = RippleBackground.WithAlpha(0.3f);
            await Task.Delay(150);
            BackgroundColor = background;
        }

        private static void OnTintChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = (RoundedSvgImageButton)bindable;
            // Clearing first keeps at most one tint behavior on the image; a null or non-Color
            // value leaves the image untinted.
            button._image.Behaviors.Clear();
            if (newValue is Color color)
                button._image.Behaviors.Add(new IconTintColorBehavior { TintColor = color });
        }
    }
}

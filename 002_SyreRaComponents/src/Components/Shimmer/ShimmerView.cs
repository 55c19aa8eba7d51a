/*
 * Builds a loading placeholder as a vertical stack of ItemCount rows, each an optional grey square
 * beside one to three grey bars. All six bindable properties share one change callback that throws
 * away the whole view tree and builds it again, so setting several properties in a row rebuilds
 * once per property. Bar widths come from GetItem, which depends only on the row index, so a given
 * row always gets the same widths.
 */
namespace Components.Shimmer
{
    /// <summary>
    /// Loading placeholder: ItemCount grey rows of ShimmerHeight, each with an optional square of
    /// ImageSize (IsBoxVisible) and one to three bars (IsSecondRowVisible, IsThirdRowVisible)
    /// whose widths vary from row to row.
    /// </summary>
    public class ShimmerView : ContentView
    {
        /// <summary>
        /// ItemCount defaults to 1; zero or a negative count gives an empty stack, because the loop
        /// in Build never runs.
        /// </summary>
        public static readonly BindableProperty ItemCountProperty = BindableProperty.Create(nameof(ItemCount), typeof(int), typeof(ShimmerView), 1, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty IsBoxVisibleProperty = BindableProperty.Create(nameof(IsBoxVisible), typeof(bool), typeof(ShimmerView), false, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty IsSecondRowVisibleProperty = BindableProperty.Create(nameof(IsSecondRowVisible), typeof(bool), typeof(ShimmerView), false, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty IsThirdRowVisibleProperty = BindableProperty.Create(nameof(IsThirdRowVisible), typeof(bool), typeof(ShimmerView), false, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty ShimmerHeightProperty = BindableProperty.Create(nameof(ShimmerHeight), typeof(double), typeof(ShimmerView), 64d, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty ImageSizeProperty = BindableProperty.Create(nameof(ImageSize), typeof(double), typeof(ShimmerView), 45d, propertyChanged: OnLayoutChanged);

        /// <summary>
        /// One shared grey for the square and for every bar.
        /// </summary>
        private static readonly Color PlaceholderColor = Color.FromArgb("#E8E8E8");

        public ShimmerView()
        {
            // A bindable default does not raise its change callback, so this call builds the first
            // layout from the defaults: one row of one bar, 64 high.
            Build();
        }

        public int ItemCount { get => (int)GetValue(ItemCountProperty); set => SetValue(ItemCountProperty, value); }
        public bool IsBoxVisible { get => (bool)GetValue(IsBoxVisibleProperty); set => SetValue(IsBoxVisibleProperty, value); }
        public bool IsSecondRowVisible { get => (bool)GetValue(IsSecondRowVisibleProperty); set => SetValue(IsSecondRowVisibleProperty, value); }
        public bool IsThirdRowVisible { get => (bool)GetValue(IsThirdRowVisibleProperty); set => SetValue(IsThirdRowVisibleProperty, value); }
        public double ShimmerHeight { get => (double)GetValue(ShimmerHeightProperty); set => SetValue(ShimmerHeightProperty, value); }
        public double ImageSize { get => (double)GetValue(ImageSizeProperty); set => SetValue(ImageSizeProperty, value); }

        /// <summary>
        /// The bar widths of row <paramref name="index"/>: each row is a little shorter than the
        /// one before, repeating every three rows, and each bar is shorter than the one above it.
        /// </summary>
        public static ShimmerItem GetItem(int index)
        {
            // The remainder is taken before the multiply, so rows cycle through widths of 220, 190
            // and 160. For index 4, 4 % 3 = 1 gives 190, and the other two bars are 133 and 85.5.
            // Build only passes indexes from 0 upward.
            var first = 220d - index % 3 * 30;
            return new ShimmerItem { FirstRowWidth = first, SecondRowWidth = first * 0.7, ThirdRowWidth = first * 0.45 };
        }

        /// <summary>
        /// All six properties share this callback. The rebuild reads every current value, so the
        /// order in which the properties are set does not matter.
        /// </summary>
        private static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ShimmerView)bindable).Build();
        }

        private void Build()
        {
            var rows = new VerticalStackLayout();

            for (var i = 0; i < ItemCount; i++)
            {
                var item = GetItem(i);
                // Centred, so the bars sit in the middle of the row height whatever their count.
                var bars = new VerticalStackLayout { Spacing = 8, VerticalOptions = LayoutOptions.Center };
                bars.Add(Bar(item.FirstRowWidth));
                if (IsSecondRowVisible) bars.Add(Bar(item.SecondRowWidth));
                if (IsThirdRowVisible) bars.Add(Bar(item.ThirdRowWidth));

                // Each row asks for ShimmerHeight; the square and the bar column are both centred
                // inside it.
                var row = new HorizontalStackLayout { Spacing = 10, HeightRequest = ShimmerHeight };
                if (IsBoxVisible)
                    row.Add(new BoxView { Color = PlaceholderColor, CornerRadius = 4, WidthRequest = ImageSize, HeightRequest = ImageSize, VerticalOptions = LayoutOptions.Center });
                row.Add(bars);
                rows.Add(row);
            }

            // Replacing Content drops the previous rows, so nothing from an earlier build is kept.
            Content = rows;
        }

        /// <summary>
        /// Bars are 12 high and start-aligned, so the width from GetItem is kept rather than
        /// stretched to the row.
        /// </summary>
        private static BoxView Bar(double width) =>
            new() { Color = PlaceholderColor, CornerRadius = 4, WidthRequest = width, HeightRequest = 12, HorizontalOptions = LayoutOptions.Start };
    }
}

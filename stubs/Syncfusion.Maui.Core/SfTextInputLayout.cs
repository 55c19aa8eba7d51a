// Stand-in for Syncfusion.Maui.Core's SfTextInputLayout and LabelStyle: an input view with its hint above it and an optional show/hide toggle for passwords.
namespace Syncfusion.Maui.Core
{
	public enum ContainerType
	{
		Filled,
		Outlined,
		None
	}

	public class LabelStyle : BindableObject
	{
		public static readonly BindableProperty TextColorProperty =
			BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(LabelStyle));

		public static readonly BindableProperty FontSizeProperty =
			BindableProperty.Create(nameof(FontSize), typeof(double), typeof(LabelStyle), 14d);

		public static readonly BindableProperty FontFamilyProperty =
			BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(LabelStyle));

		public Color TextColor
		{
			get => (Color)GetValue(TextColorProperty);
			set => SetValue(TextColorProperty, value);
		}

		public double FontSize
		{
			get => (double)GetValue(FontSizeProperty);
			set => SetValue(FontSizeProperty, value);
		}

		public string FontFamily
		{
			get => (string)GetValue(FontFamilyProperty);
			set => SetValue(FontFamilyProperty, value);
		}
	}

	/// <summary>
	/// Shows the hint as a label above the input view (the Content). With the password toggle on,
	/// an Entry content is masked and a Show/Hide button unmasks it.
	/// </summary>
	public class SfTextInputLayout : ContentView
	{
		/// <summary>
		/// The hint here is a fixed label above the input. Syncfusion's layout floats it instead:
		/// the hint sits inside the empty, unfocused input and moves up on focus or once text is
		/// entered.
		/// </summary>
		public static readonly BindableProperty HintProperty =
			BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), string.Empty,
				propertyChanged: (bindable, _, newValue) => ((SfTextInputLayout)bindable)._hintLabel.Text = (string)newValue);

		public static readonly BindableProperty HintLabelStyleProperty =
			BindableProperty.Create(nameof(HintLabelStyle), typeof(LabelStyle), typeof(SfTextInputLayout),
				propertyChanged: (bindable, _, _) => ((SfTextInputLayout)bindable).ApplyHintLabelStyle());

		/// <summary>
		/// ContainerType, ContainerBackground, Stroke, OutlineCornerRadius and both stroke
		/// thicknesses are only stored, since this stub draws no container. Syncfusion's layout
		/// draws a filled or outlined box around the input from them.
		/// </summary>
		public static readonly BindableProperty ContainerTypeProperty =
			BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled);

		public static readonly BindableProperty ContainerBackgroundProperty =
			BindableProperty.Create(nameof(ContainerBackground), typeof(Brush), typeof(SfTextInputLayout));

		public static readonly BindableProperty StrokeProperty =
			BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(SfTextInputLayout));

		public static readonly BindableProperty OutlineCornerRadiusProperty =
			BindableProperty.Create(nameof(OutlineCornerRadius), typeof(double), typeof(SfTextInputLayout), 0d);

		public static readonly BindableProperty FocusedStrokeThicknessProperty =
			BindableProperty.Create(nameof(FocusedStrokeThickness), typeof(double), typeof(SfTextInputLayout), 2d);

		public static readonly BindableProperty UnfocusedStrokeThicknessProperty =
			BindableProperty.Create(nameof(UnfocusedStrokeThickness), typeof(double), typeof(SfTextInputLayout), 1d);

		public static readonly BindableProperty InputViewPaddingProperty =
			BindableProperty.Create(nameof(InputViewPadding), typeof(Thickness), typeof(SfTextInputLayout), default(Thickness));

		public static readonly BindableProperty EnablePasswordVisibilityToggleProperty =
			BindableProperty.Create(nameof(EnablePasswordVisibilityToggle), typeof(bool), typeof(SfTextInputLayout), false,
				propertyChanged: (bindable, _, _) => ((SfTextInputLayout)bindable).ApplyPasswordToggle());

		/// <summary>
		/// This value is only stored, because no helper or error label exists in this stub.
		/// Syncfusion's layout keeps room below the input for those labels while it is true.
		/// </summary>
		public static readonly BindableProperty ReserveSpaceForAssistiveLabelsProperty =
			BindableProperty.Create(nameof(ReserveSpaceForAssistiveLabels), typeof(bool), typeof(SfTextInputLayout), true);

		public static new readonly BindableProperty ContentProperty =
			BindableProperty.Create(nameof(Content), typeof(View), typeof(SfTextInputLayout),
				propertyChanged: (bindable, _, _) => ((SfTextInputLayout)bindable).Arrange());

		private readonly Label _hintLabel = new();
		private bool _masked;
		/// <summary>
		/// The toggle is a text button that reads Show or Hide, where Syncfusion's toggle is an eye
		/// icon inside the container.
		/// </summary>
		private readonly Button _passwordToggle = new() { Text = "Show" };
		private readonly Grid _layout = new() { RowDefinitions = { new(GridLength.Auto), new(GridLength.Auto) }, ColumnDefinitions = { new(GridLength.Star), new(GridLength.Auto) } };

		public SfTextInputLayout()
		{
			_passwordToggle.Clicked += (_, _) =>
			{
				if (Content is not Entry entry) return;
				entry.IsPassword = !entry.IsPassword;
				_passwordToggle.Text = entry.IsPassword ? "Show" : "Hide";
			};
			_layout.Add(_hintLabel, 0, 0);
			base.Content = _layout;
			ApplyPasswordToggle();
		}

		public new View Content
		{
			get => (View)GetValue(ContentProperty);
			set => SetValue(ContentProperty, value);
		}

		public string Hint
		{
			get => (string)GetValue(HintProperty);
			set => SetValue(HintProperty, value);
		}

		public LabelStyle HintLabelStyle
		{
			get => (LabelStyle)GetValue(HintLabelStyleProperty);
			set => SetValue(HintLabelStyleProperty, value);
		}

		public ContainerType ContainerType
		{
			get => (ContainerType)GetValue(ContainerTypeProperty);
			set => SetValue(ContainerTypeProperty, value);
		}

		public Brush ContainerBackground
		{
			get => (Brush)GetValue(ContainerBackgroundProperty);
			set => SetValue(ContainerBackgroundProperty, value);
		}

		public Color Stroke
		{
			get => (Color)GetValue(StrokeProperty);
			set => SetValue(StrokeProperty, value);
		}

		public double OutlineCornerRadius
		{
			get => (double)GetValue(OutlineCornerRadiusProperty);
			set => SetValue(OutlineCornerRadiusProperty, value);
		}

		public double FocusedStrokeThickness
		{
			get => (double)GetValue(FocusedStrokeThicknessProperty);
			set => SetValue(FocusedStrokeThicknessProperty, value);
		}

		public double UnfocusedStrokeThickness
		{
			get => (double)GetValue(UnfocusedStrokeThicknessProperty);
			set => SetValue(UnfocusedStrokeThicknessProperty, value);
		}

		public Thickness InputViewPadding
		{
			get => (Thickness)GetValue(InputViewPaddingProperty);
			set => SetValue(InputViewPaddingProperty, value);
		}

		public bool EnablePasswordVisibilityToggle
		{
			get => (bool)GetValue(EnablePasswordVisibilityToggleProperty);
			set => SetValue(EnablePasswordVisibilityToggleProperty, value);
		}

		public bool ReserveSpaceForAssistiveLabels
		{
			get => (bool)GetValue(ReserveSpaceForAssistiveLabelsProperty);
			set => SetValue(ReserveSpaceForAssistiveLabelsProperty, value);
		}

		private void Arrange()
		{
			foreach (var child in _layout.Children.Where(c => c != _hintLabel && c != _passwordToggle).ToList())
				_layout.Remove(child);
			if (Content != null)
			{
				Content.Margin = InputViewPadding;
				_layout.Add(Content, 0, 1);
			}
			ApplyPasswordToggle();
		}

		private void ApplyHintLabelStyle()
		{
			var style = HintLabelStyle;
			if (style == null) return;
			_hintLabel.TextColor = style.TextColor;
			_hintLabel.FontSize = style.FontSize;
			_hintLabel.FontFamily = style.FontFamily;
		}

		private void ApplyPasswordToggle()
		{
			var toggle = EnablePasswordVisibilityToggle && Content is Entry;
			// Only a mask this layout put on is taken off again.
			if (Content is Entry entry && (toggle || _masked)) entry.IsPassword = toggle;
			_masked = toggle;
			_passwordToggle.Text = "Show";
			if (toggle && !_layout.Children.Contains(_passwordToggle)) _layout.Add(_passwordToggle, 1, 1);
			else if (!toggle) _layout.Remove(_passwordToggle);
		}
	}
}

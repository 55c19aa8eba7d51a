// Stand-in for CommunityToolkit.Maui's Expander: a header that toggles whether its content shows.
namespace CommunityToolkit.Maui.Views
{
	public class Expander : ContentView
	{
		public static readonly BindableProperty HeaderProperty =
			BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: OnPartChanged);

		public static new readonly BindableProperty ContentProperty =
			BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), propertyChanged: OnPartChanged);

		public static readonly BindableProperty IsExpandedProperty =
			BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
				propertyChanged: (bindable, _, _) => ((Expander)bindable).UpdateContentVisibility());

		private readonly VerticalStackLayout _layout = new();
		private readonly TapGestureRecognizer _headerTap = new();

		public Expander()
		{
			_headerTap.Tapped += (_, _) => IsExpanded = !IsExpanded;
			base.Content = _layout;
		}

		public View Header
		{
			get => (View)GetValue(HeaderProperty);
			set => SetValue(HeaderProperty, value);
		}

		public new View Content
		{
			get => (View)GetValue(ContentProperty);
			set => SetValue(ContentProperty, value);
		}

		public bool IsExpanded
		{
			get => (bool)GetValue(IsExpandedProperty);
			set => SetValue(IsExpandedProperty, value);
		}

		private static void OnPartChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var expander = (Expander)bindable;
			if (oldValue is View oldHeader) oldHeader.GestureRecognizers.Remove(expander._headerTap);
			expander._layout.Clear();
			if (expander.Header != null)
			{
				if (!expander.Header.GestureRecognizers.Contains(expander._headerTap))
					expander.Header.GestureRecognizers.Add(expander._headerTap);
				// The header always sits above the content in this stub, while the toolkit's
				// Expander puts it below when its Direction is Up.
				expander._layout.Add(expander.Header);
			}
			if (expander.Content != null) expander._layout.Add(expander.Content);
			expander.UpdateContentVisibility();
		}

		private void UpdateContentVisibility()
		{
			if (Content != null) Content.IsVisible = IsExpanded;
		}
	}
}

// Stand-in for Syncfusion.Maui.Core's SfShimmer: shows its placeholder view (CustomView) while loading is active.
namespace Syncfusion.Maui.Shimmer
{
	public class SfShimmer : ContentView
	{
		public static readonly BindableProperty CustomViewProperty =
			BindableProperty.Create(nameof(CustomView), typeof(View), typeof(SfShimmer),
				propertyChanged: (bindable, _, _) => ((SfShimmer)bindable).Update());

		public static readonly BindableProperty IsActiveProperty =
			BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(SfShimmer), true,
				propertyChanged: (bindable, _, _) => ((SfShimmer)bindable).Update());

		public View CustomView
		{
			get => (View)GetValue(CustomViewProperty);
			set => SetValue(CustomViewProperty, value);
		}

		public bool IsActive
		{
			get => (bool)GetValue(IsActiveProperty);
			set => SetValue(IsActiveProperty, value);
		}

		/// <summary>
		/// Inactive sets Content to null, unlike Syncfusion's shimmer, which then shows its loaded
		/// Content; while active the placeholder appears without any moving shimmer effect.
		/// </summary>
		private void Update() => Content = IsActive ? CustomView : null;
	}
}

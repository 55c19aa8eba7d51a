// Stand-in for CommunityToolkit.Maui's StatusBarBehavior and IconTintColorBehavior: they keep the colours a phone would apply.
namespace CommunityToolkit.Maui.Core
{
	public enum StatusBarStyle
	{
		Default,
		LightContent,
		DarkContent
	}
}

namespace CommunityToolkit.Maui.Behaviors
{
	using CommunityToolkit.Maui.Core;

	/// <summary>
	/// Only stores the colour and style; nothing here repaints a status bar, unlike the library.
	/// </summary>
	public class StatusBarBehavior : Behavior<Page>
	{
		public static readonly BindableProperty StatusBarColorProperty =
			BindableProperty.Create(nameof(StatusBarColor), typeof(Color), typeof(StatusBarBehavior), Colors.Transparent);

		public static readonly BindableProperty StatusBarStyleProperty =
			BindableProperty.Create(nameof(StatusBarStyle), typeof(StatusBarStyle), typeof(StatusBarBehavior), StatusBarStyle.Default);

		public Color StatusBarColor
		{
			get => (Color)GetValue(StatusBarColorProperty);
			set => SetValue(StatusBarColorProperty, value);
		}

		public StatusBarStyle StatusBarStyle
		{
			get => (StatusBarStyle)GetValue(StatusBarStyleProperty);
			set => SetValue(StatusBarStyleProperty, value);
		}
	}

	public class IconTintColorBehavior : Behavior<View>
	{
		public static readonly BindableProperty TintColorProperty =
			BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(IconTintColorBehavior));

		public Color TintColor
		{
			get => (Color)GetValue(TintColorProperty);
			set => SetValue(TintColorProperty, value);
		}
	}
}

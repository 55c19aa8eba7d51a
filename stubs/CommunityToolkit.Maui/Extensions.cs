// Stand-in for CommunityToolkit.Maui's extension methods: colour channels, ToObservableCollection and the soft keyboard.
using System.Collections.ObjectModel;

namespace CommunityToolkit.Maui.Core.Extensions
{
	public static class ColorConversionExtensions
	{
		public static Color WithRed(this Color baseColor, double newR) => new((float)newR, baseColor.Green, baseColor.Blue, baseColor.Alpha);

		public static Color WithGreen(this Color baseColor, double newG) => new(baseColor.Red, (float)newG, baseColor.Blue, baseColor.Alpha);

		public static Color WithBlue(this Color baseColor, double newB) => new(baseColor.Red, baseColor.Green, (float)newB, baseColor.Alpha);
	}

	public static class ObservableCollectionExtensions
	{
		public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> collection) => new(collection);
	}
}

namespace CommunityToolkit.Maui.Core.Platform
{
	/// <summary>
	/// Without a phone keyboard, the soft keyboard counts as showing while the text field has focus,
	/// and hiding it takes the focus away.
	/// </summary>
	public static class KeyboardExtensions
	{
		public static bool IsSoftKeyboardShowing(this ITextInput targetView) => targetView is IView { IsFocused: true };

		public static Task<bool> HideKeyboardAsync(this ITextInput targetView, CancellationToken token)
		{
			token.ThrowIfCancellationRequested();
			if (targetView is not VisualElement { IsFocused: true } element) return Task.FromResult(false);
			element.Unfocus();
			return Task.FromResult(true);
		}
	}
}

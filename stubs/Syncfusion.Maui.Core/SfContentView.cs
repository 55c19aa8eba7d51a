// Stand-in for Syncfusion.Maui.Core's SfContentView and SfEffectsView: a content view, and one that turns a touch into its TouchUp event and commands.
using System.Windows.Input;

namespace Syncfusion.Maui.Core
{
	public class SfContentView : ContentView
	{
		/// <summary>The view's children: its content, when it has one.</summary>
		public new IList<IView> Children => Content is null ? new List<IView>() : new List<IView> { Content };
	}

	/// <summary>
	/// A touch released on the view raises TouchUp and runs TouchUpCommand with its parameter.
	/// </summary>
	public class SfEffectsView : SfContentView
	{
		public static readonly BindableProperty TouchUpCommandProperty =
			BindableProperty.Create(nameof(TouchUpCommand), typeof(ICommand), typeof(SfEffectsView));

		public static readonly BindableProperty TouchUpCommandParameterProperty =
			BindableProperty.Create(nameof(TouchUpCommandParameter), typeof(object), typeof(SfEffectsView));

		public static readonly BindableProperty LongPressedCommandProperty =
			BindableProperty.Create(nameof(LongPressedCommand), typeof(ICommand), typeof(SfEffectsView));

		public event EventHandler TouchUp;

		public SfEffectsView()
		{
			var touch = new TapGestureRecognizer();
			touch.Tapped += (_, _) => OnTouchUp();
			GestureRecognizers.Add(touch);
		}

		public ICommand TouchUpCommand
		{
			get => (ICommand)GetValue(TouchUpCommandProperty);
			set => SetValue(TouchUpCommandProperty, value);
		}

		public object TouchUpCommandParameter
		{
			get => GetValue(TouchUpCommandParameterProperty);
			set => SetValue(TouchUpCommandParameterProperty, value);
		}

		public ICommand LongPressedCommand
		{
			get => (ICommand)GetValue(LongPressedCommandProperty);
			set => SetValue(LongPressedCommandProperty, value);
		}

		private void OnTouchUp()
		{
			if (!IsEnabled) return;
			TouchUp?.Invoke(this, EventArgs.Empty);
			if (TouchUpCommand?.CanExecute(TouchUpCommandParameter) == true)
				TouchUpCommand.Execute(TouchUpCommandParameter);
		}
	}
}

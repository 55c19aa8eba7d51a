using System.Globalization;
using System.Windows.Input;
using Core.Entities.Shared;
using SyreRa.UI.Entities.Interfaces;

namespace SyreRa.UI.ContentViews;

/// <summary>
/// Frame of every screen's content: the page's own content, with the screen's banner above it,
/// its loading indicator, and the error and offline screens that replace the content while the
/// view model asks for them. BaseAppPage hands it the view model on the first appearance.
/// </summary>
public class TemplatedContentView : ContentView
{
	/// <summary>
	/// What the error screen's retry button runs; without it the view model's own Retry runs.
	/// </summary>
	public static readonly BindableProperty RetryCommandProperty =
		BindableProperty.Create(nameof(RetryCommand), typeof(ICommand), typeof(TemplatedContentView));

	public ICommand RetryCommand
	{
		get => (ICommand)GetValue(RetryCommandProperty);
		set => SetValue(RetryCommandProperty, value);
	}

	/// <summary>
	/// Puts the frame around the content, its parts bound to the given view model.
	/// </summary>
	public void SetModel(INavigatingViewModel model)
	{
		ControlTemplate = new ControlTemplate(() => CreateFrame(model));
	}

	private Grid CreateFrame(INavigatingViewModel model)
	{
		var banner = new Label { AutomationId = "bannerDisplay" };
		banner.SetBinding(Label.TextProperty, new Binding("BannerText", source: model));
		banner.SetBinding(IsVisibleProperty, new Binding("ShouldShowBanner", source: model));

		var content = new ContentPresenter();
		content.SetBinding(IsVisibleProperty, new MultiBinding
		{
			Bindings =
			{
				new Binding(nameof(INavigatingViewModel.ShowErrorScreen), source: model),
				new Binding(nameof(INavigatingViewModel.ShowOfflineNotSupportedScreen), source: model)
			},
			Converter = new NoneSetConverter()
		});

		var errorText = new Label { AutomationId = "errorTextDisplay" };
		errorText.SetBinding(Label.TextProperty, new Binding(nameof(INavigatingViewModel.ErrorText), source: model));
		var retry = new Button
		{
			Text = TranslateHelper.GetValue(CultureInfo.CurrentCulture, "Retry", false, false),
			AutomationId = "retryButtonAction"
		};
		retry.SetBinding(Button.CommandProperty, new Binding(nameof(RetryCommand), source: this,
			converter: new FallbackCommandConverter(model)));
		var errorScreen = new VerticalStackLayout { Children = { errorText, retry } };
		errorScreen.SetBinding(IsVisibleProperty, new Binding(nameof(INavigatingViewModel.ShowErrorScreen), source: model));

		var offlineHeader = new Label();
		offlineHeader.SetBinding(Label.TextProperty, new Binding(nameof(INavigatingViewModel.OfflineAlertViewHeader), source: model));
		var offlineDescription = new Label();
		offlineDescription.SetBinding(Label.TextProperty, new Binding(nameof(INavigatingViewModel.OfflineAlertViewDescription), source: model));
		var offlineScreen = new VerticalStackLayout { Children = { offlineHeader, offlineDescription } };
		offlineScreen.SetBinding(IsVisibleProperty, new Binding(nameof(INavigatingViewModel.ShowOfflineNotSupportedScreen), source: model));

		var loading = new ActivityIndicator { AutomationId = "loadingIndicator" };
		loading.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(INavigatingViewModel.IsBusy), source: model));
		loading.SetBinding(IsVisibleProperty, new Binding(nameof(INavigatingViewModel.IsBusy), source: model));

		var frame = new Grid { RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) } };
		frame.Add(banner, 0, 0);
		frame.Add(content, 0, 1);
		frame.Add(errorScreen, 0, 1);
		frame.Add(offlineScreen, 0, 1);
		frame.Add(loading, 0, 1);
		return frame;
	}

	/// <summary>
	/// True while none of the bound flags is set.
	/// </summary>
	private class NoneSetConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
			!values.OfType<bool>().Any(value => value);

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
			throw new NotSupportedException();
	}

	/// <summary>
	/// The view's RetryCommand when set, else the view model's Retry.
	/// </summary>
	private class FallbackCommandConverter(INavigatingViewModel model) : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
			value ?? model.Retry;

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
			throw new NotSupportedException();
	}
}

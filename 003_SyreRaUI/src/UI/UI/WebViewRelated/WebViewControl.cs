/*
 * Stacks a HybridWebView, a loading indicator, a retry button and an offline panel in one grid,
 * and bindings alone decide which of them is visible. The control's own bindable properties pass
 * through to the web view by bindings made in the constructor, so callers bind to the control and
 * not to WebView. The web view is hidden exactly while ShowOfflineNotSupportedScreen is true, and
 * the offline panel is shown then. The indicator follows the web view's IsLoading, and the retry
 * button follows its NavigationFailed.
 */
using System.Globalization;
using System.Windows.Input;
using Core.Entities.Shared;
using HybridWebView = SyreRa.Components.Web.HybridWebView;
using Microsoft.Maui.Controls;

namespace UI.UI.WebViewRelated;

/// <summary>
/// A web screen's content: the signed-in web view of Uri, a loading indicator while it loads, a
/// retry button when loading failed, and the offline message in its place while the screen is
/// not available offline.
/// </summary>
public class WebViewControl : ContentView
{
    /// <summary>
    /// Passed one way to the web view's UriProperty, so a new value takes effect there through the
    /// binding.
    /// </summary>
    public static readonly BindableProperty UriProperty =
        BindableProperty.Create(nameof(Uri), typeof(string), typeof(WebViewControl));

    public static readonly BindableProperty OAuth2TokenProperty =
        BindableProperty.Create(nameof(OAuth2Token), typeof(string), typeof(WebViewControl));

    public static readonly BindableProperty CustomCommandProperty =
        BindableProperty.Create(nameof(CustomCommand), typeof(ICommand), typeof(WebViewControl));

    /// <summary>
    /// Bound to the retry button's Command, so a tap runs it along with the reload request.
    /// </summary>
    public static readonly BindableProperty RetryCommandProperty =
        BindableProperty.Create(nameof(RetryCommand), typeof(ICommand), typeof(WebViewControl));

    /// <summary>
    /// Defaults to false, so the web view is visible and the offline panel hidden until a binding
    /// sets it.
    /// </summary>
    public static readonly BindableProperty ShowOfflineNotSupportedScreenProperty =
        BindableProperty.Create(nameof(ShowOfflineNotSupportedScreen), typeof(bool), typeof(WebViewControl), false);

    public static readonly BindableProperty OfflineAlertViewIconSourceProperty =
        BindableProperty.Create(nameof(OfflineAlertViewIconSource), typeof(string), typeof(WebViewControl));

    public static readonly BindableProperty OfflineAlertViewHeaderProperty =
        BindableProperty.Create(nameof(OfflineAlertViewHeader), typeof(string), typeof(WebViewControl));

    public static readonly BindableProperty OfflineAlertViewDescriptionProperty =
        BindableProperty.Create(nameof(OfflineAlertViewDescription), typeof(string), typeof(WebViewControl));

    public WebViewControl()
    {
        // The token goes in before the address, so the first load is already signed in.
        WebView = new HybridWebView();
        WebView.SetBinding(HybridWebView.OAuth2TokenProperty, new Binding(nameof(OAuth2Token), source: this));
        WebView.SetBinding(HybridWebView.UriProperty, new Binding(nameof(Uri), source: this));
        WebView.SetBinding(HybridWebView.CustomCommandProperty, new Binding(nameof(CustomCommand), source: this));
        WebView.SetBinding(HybridWebView.ShowOfflineNotSupportedScreenProperty, new Binding(nameof(ShowOfflineNotSupportedScreen), source: this));
        // The flag is also passed to the web view itself on the line above, and here NotConverter
        // inverts it to hide the view. For example, true gives IsVisible false.
        WebView.SetBinding(IsVisibleProperty, new Binding(nameof(ShowOfflineNotSupportedScreen), source: this, converter: new NotConverter()));

        var loading = new ActivityIndicator();
        // These bindings take the web view as their source, so the indicator tracks the view's own
        // IsLoading rather than a property of this control.
        loading.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(HybridWebView.IsLoading), source: WebView));
        loading.SetBinding(IsVisibleProperty, new Binding(nameof(HybridWebView.IsLoading), source: WebView));

        var retry = new Button
        {
            Text = TranslateHelper.GetValue(CultureInfo.CurrentCulture, "Retry", false, false),
            AutomationId = "retryButtonAction"
        };
        // One tap does two things: it runs the bound RetryCommand and it sets ShouldReloadWebView
        // through the Clicked handler.
        retry.SetBinding(Button.CommandProperty, new Binding(nameof(RetryCommand), source: this));
        // The platform view loads the page again when asked to reload.
        retry.Clicked += (_, _) => WebView.ShouldReloadWebView = true;
        // The button shows only while the web view's NavigationFailed is true.
        retry.SetBinding(IsVisibleProperty, new Binding(nameof(HybridWebView.NavigationFailed), source: WebView));

        var offlineIcon = new Image { HeightRequest = 120 };
        offlineIcon.SetBinding(Image.SourceProperty, new Binding(nameof(OfflineAlertViewIconSource), source: this));
        var offlineHeader = new Label();
        offlineHeader.SetBinding(Label.TextProperty, new Binding(nameof(OfflineAlertViewHeader), source: this));
        var offlineDescription = new Label();
        offlineDescription.SetBinding(Label.TextProperty, new Binding(nameof(OfflineAlertViewDescription), source: this));
        var offlineView = new VerticalStackLayout { Children = { offlineIcon, offlineHeader, offlineDescription } };
        // The panel shows exactly when the web view is hidden, because both depend on the same
        // flag.
        offlineView.SetBinding(IsVisibleProperty, new Binding(nameof(ShowOfflineNotSupportedScreen), source: this));

        // With no rows or columns, all four children share one cell, and later children draw over
        // earlier ones. The indicator and retry button therefore sit over the web view, and the
        // offline panel is on top.
        Content = new Grid { Children = { WebView, loading, retry, offlineView } };
    }

    /// <summary>
    /// The web view itself; pages step back in its history before leaving.
    /// </summary>
    public HybridWebView WebView { get; }

    public string Uri
    {
        get => (string)GetValue(UriProperty);
        set => SetValue(UriProperty, value);
    }

    public string OAuth2Token
    {
        get => (string)GetValue(OAuth2TokenProperty);
        set => SetValue(OAuth2TokenProperty, value);
    }

    public ICommand CustomCommand
    {
        get => (ICommand)GetValue(CustomCommandProperty);
        set => SetValue(CustomCommandProperty, value);
    }

    public ICommand RetryCommand
    {
        get => (ICommand)GetValue(RetryCommandProperty);
        set => SetValue(RetryCommandProperty, value);
    }

    public bool ShowOfflineNotSupportedScreen
    {
        get => (bool)GetValue(ShowOfflineNotSupportedScreenProperty);
        set => SetValue(ShowOfflineNotSupportedScreenProperty, value);
    }

    public string OfflineAlertViewIconSource
    {
        get => (string)GetValue(OfflineAlertViewIconSourceProperty);
        set => SetValue(OfflineAlertViewIconSourceProperty, value);
    }

    public string OfflineAlertViewHeader
    {
        get => (string)GetValue(OfflineAlertViewHeaderProperty);
        set => SetValue(OfflineAlertViewHeaderProperty, value);
    }

    public string OfflineAlertViewDescription
    {
        get => (string)GetValue(OfflineAlertViewDescriptionProperty);
        set => SetValue(OfflineAlertViewDescriptionProperty, value);
    }

    private class NotConverter : IValueConverter
    {
        /// <summary>
        /// `value is not true` gives true for false, null or any non-bool value, so an unset source
        /// counts as false and the web view stays visible. ConvertBack applies the same inversion.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;
    }
}

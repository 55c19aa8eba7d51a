/*
 * Extends WebView with bindable state. Setting Uri points Source at it and raises IsLoading. Each
 * Navigated event then clears IsLoading, records NavigationFailed and CurrentUrl, and runs
 * InjectJavaScript after a successful load. TryGoBack gives a subscriber to TryGoBackEvent the
 * first chance; otherwise it steps back in the WebView's own history and records whether it could.
 * ExecuteCustomAction forwards a string to CustomAction. OAuth2Token, ShouldReloadWebView,
 * ShowOfflineNotSupportedScreen, IsFileDisplayWebview and FileDisplayContentDisposition are only
 * stored by this class and are not read by any of its members.
 */
using System.Windows.Input;

namespace SyreRa.Components.Web;

/// <summary>
/// Web view that loads Uri with the OAuth2Token (the platform renderer sends it as the auth
/// header), runs InjectJavaScript after each page load, and hands messages from the page to
/// CustomCommand (or CustomAction when no command is set).
/// </summary>
public class HybridWebView : WebView
{
    public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri),
        typeof(string), typeof(HybridWebView), null, propertyChanged: OnUriChanged);

    public static readonly BindableProperty OAuth2TokenProperty = BindableProperty.Create(nameof(OAuth2Token),
        typeof(string), typeof(HybridWebView));

    /// <summary>
    /// TwoWay is the default binding mode, so a value written to this property on the view also
    /// flows back to the bound source.
    /// </summary>
    public static readonly BindableProperty ShouldReloadWebViewProperty = BindableProperty.Create(nameof(ShouldReloadWebView),
        typeof(bool), typeof(HybridWebView), false, BindingMode.TwoWay);

    /// <summary>
    /// This class sets IsLoading itself, so the two-way default pushes the loading state out to a
    /// bound view model.
    /// </summary>
    public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading),
        typeof(bool), typeof(HybridWebView), false, BindingMode.TwoWay);

    public static readonly BindableProperty NavigationFailedProperty = BindableProperty.Create(nameof(NavigationFailed),
        typeof(bool), typeof(HybridWebView), false, BindingMode.TwoWay);

    public static readonly BindableProperty ShowOfflineNotSupportedScreenProperty = BindableProperty.Create(nameof(ShowOfflineNotSupportedScreen),
        typeof(bool), typeof(HybridWebView), false);

    public static readonly BindableProperty IsFileDisplayWebviewProperty = BindableProperty.Create(nameof(IsFileDisplayWebview),
        typeof(bool), typeof(HybridWebView), false);

    public static readonly BindableProperty FileDisplayContentDispositionProperty = BindableProperty.Create(nameof(FileDisplayContentDisposition),
        typeof(string), typeof(HybridWebView), null, BindingMode.TwoWay);

    public static readonly BindableProperty CustomCommandProperty = BindableProperty.Create(nameof(CustomCommand),
        typeof(ICommand), typeof(HybridWebView));

    public static readonly BindableProperty InjectJavaScriptProperty = BindableProperty.Create(nameof(InjectJavaScript),
        typeof(string), typeof(HybridWebView));

    public HybridWebView()
    {
        // The control listens to its own Navigated event to keep IsLoading, NavigationFailed and
        // CurrentUrl up to date.
        Navigated += OnNavigated;
    }

    /// <summary>
    /// The platform view subscribes to step back in its own history.
    /// </summary>
    public event EventHandler TryGoBackEvent;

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

    public bool ShouldReloadWebView
    {
        get => (bool)GetValue(ShouldReloadWebViewProperty);
        set => SetValue(ShouldReloadWebViewProperty, value);
    }

    public bool IsLoading
    {
        get => (bool)GetValue(IsLoadingProperty);
        set => SetValue(IsLoadingProperty, value);
    }

    public bool NavigationFailed
    {
        get => (bool)GetValue(NavigationFailedProperty);
        set => SetValue(NavigationFailedProperty, value);
    }

    public bool ShowOfflineNotSupportedScreen
    {
        get => (bool)GetValue(ShowOfflineNotSupportedScreenProperty);
        set => SetValue(ShowOfflineNotSupportedScreenProperty, value);
    }

    public bool IsFileDisplayWebview
    {
        get => (bool)GetValue(IsFileDisplayWebviewProperty);
        set => SetValue(IsFileDisplayWebviewProperty, value);
    }

    public string FileDisplayContentDisposition
    {
        get => (string)GetValue(FileDisplayContentDispositionProperty);
        set => SetValue(FileDisplayContentDispositionProperty, value);
    }

    public ICommand CustomCommand
    {
        get => (ICommand)GetValue(CustomCommandProperty);
        set => SetValue(CustomCommandProperty, value);
    }

    public string InjectJavaScript
    {
        get => (string)GetValue(InjectJavaScriptProperty);
        set => SetValue(InjectJavaScriptProperty, value);
    }

    /// <summary>
    /// Runs for a message from the page when no CustomCommand is set.
    /// </summary>
    public Action<string> CustomAction { get; set; }

    /// <summary>
    /// True when the last TryGoBack stepped back inside the web history, so the page stays.
    /// </summary>
    public bool CompletedInternalBack { get; set; }

    public string CurrentUrl { get; set; }

    public void TryGoBack()
    {
        // With a subscriber, the event does all the work and CompletedInternalBack is left
        // unchanged here.
        if (TryGoBackEvent is not null)
        {
            TryGoBackEvent.Invoke(this, EventArgs.Empty);
            return;
        }

        // The flag is recorded before GoBack, so it is true exactly when there was history to step
        // back into.
        CompletedInternalBack = CanGoBack;
        if (CanGoBack) GoBack();
    }

    public void ExecuteCustomAction(string data)
    {
        CustomAction?.Invoke(data);
    }

    private static void OnUriChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var webView = (HybridWebView)bindable;
        // A null or empty Uri is ignored and the current page stays. IsLoading is raised before
        // Source changes, so it is already true when navigation starts.
        if (!string.IsNullOrEmpty((string)newValue))
        {
            webView.IsLoading = true;
            webView.Source = (string)newValue;
        }
    }

    private async void OnNavigated(object sender, WebNavigatedEventArgs e)
    {
        IsLoading = false;
        // Cancel, Timeout and Failure all count as failed.
        NavigationFailed = e.Result != WebNavigationResult.Success;
        // CurrentUrl is updated even when navigation failed.
        CurrentUrl = e.Url;

        // The script runs only after a successful load and only when one is set.
        if (!NavigationFailed && !string.IsNullOrEmpty(InjectJavaScript))
            await EvaluateJavaScriptAsync(InjectJavaScript);
    }
}

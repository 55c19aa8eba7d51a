/*
 * Keeps HybridWebView's loading, failure and current-URL state in step with Android page events,
 * and routes links that leave the page. OnPageStarted sets IsLoading and clears NavigationFailed.
 * OnPageFinished records the URL, injects functions that forward to jsBridge, asks for location or
 * camera permission on certain pages and adjusts one page style. The error callbacks mark
 * main-frame failures. ShouldOverrideUrlLoading sends links outside the hosting site to the system
 * launcher and handles maps, tel and mailto links with Android intents. Once NavigationFailed is
 * set, OnPageFinished does nothing until the next OnPageStarted clears it.
 */
using System;
using Android;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Webkit;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Components.Web;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using MAUI.Core.Messages;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using System.Globalization;
using AAssets = Android.Content.Res.AssetManager;
using Microsoft.Maui.Storage;
using WebView = Android.Webkit.WebView;

namespace SyreRa.Components.Android.Renderers.Web;

public class HybridWebViewClient : WebViewClient
{
    private HybridWebView hybridWebView;
    /// <summary>
    /// Defines invokeCSharpAction and invokePhotosAction only if they are missing; both call
    /// jsBridge.invokeAction, the object the renderer registers under the name "jsBridge".
    /// </summary>
    private const string JavaScriptFunction =
        @"if(typeof(invokeCSharpAction) != ""function"")  { function invokeCSharpAction(data){jsBridge.invokeAction(data);}} if(typeof(invokePhotosAction) != ""function"") {  function invokePhotosAction(data){jsBridge.invokeAction(data);}}";

    private readonly string[] _permissionsCamera;

    /// <summary>
    /// Used as the request code for both location and camera permission requests.
    /// </summary>
    private const int RequestLocationId = 0;

    private readonly string[] _permissionsLocation;

    public HybridWebViewClient(HybridWebView webView)
    {
        hybridWebView = webView;
        _permissionsCamera = new[]
        {
            Manifest.Permission.Camera,
            Manifest.Permission.WriteExternalStorage,
        };

        _permissionsLocation = new[]
        {
            Manifest.Permission.AccessCoarseLocation,
            Manifest.Permission.AccessFineLocation
        };
    }

    public override void OnPageFinished(WebView view, string url)
    {
        if (view is null || string.IsNullOrEmpty(url))
        {
            return;
        }

        if (hybridWebView.NavigationFailed)
        {
            return;
        }

        if (view is not null && view.Url is not null && view.Context is not null)
        {
            hybridWebView.CurrentUrl = view.Url;
            // The cookie value is read but not used.
            CookieManager.Instance?.GetCookie(view.Url);

            // After the renderer's TryGoBack sets CompletedInternalBack, landing on a URL
            // containing "#ppages" asks subscribers to pop the native page; resetting the flag
            // makes this fire only once per back step.
            if (hybridWebView.CompletedInternalBack
                && view.Url.Contains("#ppages", StringComparison.CurrentCultureIgnoreCase))
            {
                MessagingCenter.Instance.Send(this, "popPage");
                hybridWebView.CompletedInternalBack = false;
            }

            // Landing on default.aspx or about:blank ends loading, marks the navigation as failed
            // and clears every cookie; the script injection and permission prompts are skipped.
            if (view.Url.Contains("default.aspx",
                    StringComparison.InvariantCultureIgnoreCase) ||
                view.Url.Contains("about:blank",
                    StringComparison.InvariantCultureIgnoreCase))
            {
                hybridWebView.IsLoading = false;
                hybridWebView.NavigationFailed = true;
                CookieManager.Instance?.RemoveAllCookies(null);
                return;
            }

            hybridWebView.IsLoading = false;
            // Each finished load starts a new page script context, so the bridge functions are
            // injected again; the typeof guards leave any page-defined versions untouched.
            view.LoadUrl(string.Format(CultureInfo.InvariantCulture, "javascript: {0}", JavaScriptFunction));

            // Matching is on the url argument and is case-sensitive; a clock-in page asks for both
            // coarse and fine location.
            if (url.Contains("TimeSheetClockIn") || url.Contains("TimeSheetClockOut"))
            {
                PromptPermissionDialog(view.Context, _permissionsLocation, Manifest.Permission.AccessFineLocation);
            }
            else if (url.Contains("#UploadPhoto"))
            {
                PromptPermissionDialog(view.Context, _permissionsCamera, Manifest.Permission.Camera);
            }

            RemoveLabelsHeightInPhotosPage(view);

            base.OnPageFinished(view, url);
        }
    }

    public override void OnPageStarted(WebView view, string url, global::Android.Graphics.Bitmap favicon)
    {
        // File-display URLs and a null URL leave IsLoading unchanged, so viewing a file shows no
        // loading state; NavigationFailed is still cleared on every start.
        if (url is not null && !url.Contains("mobiledisplayfile") && !url.Contains("displayfile"))
        {
            hybridWebView.IsLoading = true;
        }

        hybridWebView.NavigationFailed = false;
        base.OnPageStarted(view, url, favicon);
    }

    public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
    {
        if (request != null)
        {
            var uriPath = request.Url;
            // Only main-frame failures outside "displayfile" paths count; an error on a
            // sub-resource such as an image leaves the state alone.
            if (uriPath != null && uriPath.Path != null && !request.Url.Path.Contains("displayfile", StringComparison.InvariantCultureIgnoreCase) &&
                request.IsForMainFrame)
            {
                hybridWebView.IsLoading = false;
                hybridWebView.NavigationFailed = true;
            }
        }

        // Exceptions thrown by the base handler are swallowed.
        try
        {
            base.OnReceivedError(view, request, error);
        }
        catch (Exception) { }
    }

    public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
    {
        if (request != null)
        {
            var uriPath = request.Url;
            if (uriPath != null && uriPath.Path != null && !request.Url.Path.Contains("displayfile", StringComparison.InvariantCultureIgnoreCase) &&
                request.IsForMainFrame)
            {
                hybridWebView.IsLoading = false;
                hybridWebView.NavigationFailed = true;
            }
        }

        base.OnReceivedHttpError(view, request, errorResponse);
    }

    public override bool ShouldOverrideUrlLoading(WebView view, string url)
    {
        // Returning false lets the WebView load the URL itself.
        if (view?.Context is null || url is null)
        {
            return false;
        }

        var isNotHostingUrl = !IsHostingUrl(url);

        // The redirect page and any URL outside the hosting site open outside the app and are not
        // loaded here, so the switch below only sees URLs that IsHostingUrl accepts.
        if (url.Contains("mobile/mobilefullsiteredirect.aspx") || isNotHostingUrl)
        {
            Launcher.OpenAsync(new System.Uri(url));
            return true;
        }

        switch (url)
        {
            // Any URL containing "maps" goes to the Google Maps app; because this case is checked
            // first, it wins over the scheme cases below.
            case var _ when url.Contains("maps"):
                var geoUri = global::Android.Net.Uri.Parse(url); //Example: androidLink= geo:37.7749,-122.4194
                var mapIntent = new Intent(Intent.ActionView, geoUri);
                mapIntent.SetPackage("com.google.android.apps.maps");
                view.Context.StartActivity(mapIntent);
                return true;
            case var _ when url.StartsWith("tel:"):
                var intentCall = new Intent(Intent.ActionDial, global::Android.Net.Uri.Parse(url));
                view.Context.StartActivity(intentCall);
                return true;
            case var _ when url.StartsWith("mailto:"):
                var sendEmailIntent = SendEmail(url);
                view.Context.StartActivity(sendEmailIntent);
                return true;
            // http and https links stay inside the WebView.
            case var _ when url.StartsWith("http:") || url.StartsWith("https:"):
                // Do nothing - let the web browser handle it.
                return false;
            // Any other scheme is cancelled: returning true stops the WebView from loading it.
            default:
                return true;
        }
    }

    /// <summary>
    /// An absolute http(s) URL matches when its host equals the base host or ends in "." plus the
    /// base host. With a base host of "example.com", "app.example.com" matches but "badexample.com"
    /// does not. Other strings match if they contain "syrera" (case-sensitive) or the base path
    /// (case-insensitive).
    /// </summary>
    private static bool IsHostingUrl(string url)
    {
        if (System.Uri.TryCreate(url, System.UriKind.Absolute, out var uri) &&
            (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps))
        {
            var baseHost = ClientConstants.SyreRaBaseUri.Host;
            return uri.Host.Equals(baseHost, StringComparison.OrdinalIgnoreCase) ||
                   uri.Host.EndsWith("." + baseHost, StringComparison.OrdinalIgnoreCase);
        }

        return url.Contains("syrera") ||
               url.Contains(ClientConstants.SyreRaBaseUri.AbsolutePath, StringComparison.CurrentCultureIgnoreCase);
    }

    private static void PromptPermissionDialog(Context viewContext, string[] permissionsToRequest,
        string permissionToCheck)
    {
        // The request goes out only when the context is an Activity and the checked permission is
        // currently denied. It asks for the whole group, for example coarse and fine location,
        // even though only one permission is checked.
        if (viewContext is not Activity context
            || ContextCompat.CheckSelfPermission(context, permissionToCheck) !=
            global::Android.Content.PM.Permission.Denied)
        {
            return;
        }
        ActivityCompat.RequestPermissions(context, permissionsToRequest, RequestLocationId);
    }

    private Intent SendEmail(string url)
    {
        url = url.Replace("mailto:", "");
        var urlParameters = url.GetUrlParameters();

        urlParameters.TryGetValue("cc", out var cc);
        urlParameters.TryGetValue("bcc", out var bcc);

        var email = new Intent(Intent.ActionSend);
        email.SetType("application/octet-stream");
        email.PutExtra(Intent.ExtraEmail, new[] { url.Split('?')[0] });
        email.PutExtra(Intent.ExtraCc, new[] { cc ?? "" });
        email.PutExtra(Intent.ExtraBcc, new[] { bcc ?? "" });

        return email;
    }

    /// <summary>
    /// Clears the inline max-height on the first div child of #Li3 when that element exists; this
    /// runs after every successful load, and pages without it are unaffected.
    /// </summary>
    private void RemoveLabelsHeightInPhotosPage(WebView view)
    {
        view.EvaluateJavascript(
            @"javascript:
			(function() {
				// Find the div element with the style max-height
				var divElement = document.querySelector('#Li3 > div');
				// Check if the div element exists
				if (divElement) {
					// Remove the max-height style
					divElement.style.maxHeight = '';
				}
			})();", null);
    }
}

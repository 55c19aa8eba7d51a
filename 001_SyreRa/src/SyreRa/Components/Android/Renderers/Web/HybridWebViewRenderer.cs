/*
 * Hosts HybridWebView in a native Android WebView and connects it to the app. On first attach it
 * turns on JavaScript, DOM storage and zoom, installs the chrome client, a HybridWebViewClient and
 * a download listener, and subscribes to HandleResultMessage so file-chooser results go back
 * through UploadMessage. Each new element gets the jsBridge interface and the back hook, and loads
 * its Uri with the OAuth2 token header once both are set. Later changes to Uri, the token or
 * ShouldReloadWebView load the page again. JsBridge forwards page calls to the element on the main
 * thread, and DownloadListener announces downloads through MessagingCenter.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Java.Interop;
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Components.Web;
using SyreRa.Components.Android.Renderers.Web;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using MAUI.Core.Messages;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Controls;
using WebView = Android.Webkit.WebView;

[assembly: ExportRenderer(typeof(HybridWebView), typeof(HybridWebViewRenderer))]
[assembly: UsesPermission(Android.Manifest.Permission.ReadExternalStorage, MaxSdkVersion = 32)]
[assembly: UsesPermission(Android.Manifest.Permission.Camera)]
[assembly: UsesPermission(Android.Manifest.Permission.Internet)]
[assembly: UsesPermission(Android.Manifest.Permission.Microphone)]
[assembly: UsesPermission(Android.Manifest.Permission.AccessNotificationPolicy)]
[assembly: UsesPermission(Android.Manifest.Permission.WriteExternalStorage, MaxSdkVersion = 32)]
[assembly: UsesPermission(Android.Manifest.Permission.AccessCoarseLocation)]
[assembly: UsesPermission(Android.Manifest.Permission.AccessFineLocation)]
[assembly: UsesFeature("android.hardware.location")]
[assembly: UsesFeature("android.hardware.location.gps")]

namespace SyreRa.Components.Android.Renderers.Web;

public class HybridWebViewRenderer : ViewRenderer<HybridWebView, WebView>
{
    /// <summary>
    /// The URIs last handed to the upload callback; reset to null whenever the element changes.
    /// </summary>
    private global::Android.Net.Uri[] _results;

    public HybridWebViewRenderer(Context context) : base(context)
    {
        
    }

    /// <summary>
    /// When a successful result carries no data, this path is parsed and sent as the single upload
    /// URI.
    /// </summary>
    public string CameraPhotoPath { get; set; }

    /// <summary>
    /// Receives the chosen URIs; it is set to null after every result so each request is answered
    /// once.
    /// </summary>
    public IValueCallback UploadMessage { get; set; }


    /// <summary>
    /// Goes back in the WebView history when possible and sets CompletedInternalBack so
    /// HybridWebViewClient can pop the native page when the back lands on a "#ppages" URL; with no
    /// history the flag is cleared.
    /// </summary>
    public void TryGoBack()
    {
        var hybridWebView = Element;

        if (hybridWebView.IsNull())
        {
            return;
        }

        if (Control.CanGoBack())
        {
            Control.GoBack();
            hybridWebView.CompletedInternalBack = true;
        }
        else
        {
            hybridWebView.CompletedInternalBack = false;
        }
    }

    protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
    {
        base.OnElementChanged(e);

        if (Context is null)
        {
            return;
        }

        var webView = new WebView(Context);

        // Configuration and SetNativeControl happen only the first time, when no control exists
        // yet.
        if (Control is null)
        {
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.AllowFileAccessFromFileURLs = true;
            webView.Settings.DomStorageEnabled = true;
            webView.SetWebChromeClient(new HybridWebViewChromeClient(this));
            // The client is bound to the element present at this first attach.
            webView.SetWebViewClient(new HybridWebViewClient(Element));
            webView.SetDownloadListener(new DownloadListener());

            // The messenger holds this renderer as a weak recipient, and each result message is
            // handed to ResultEventHandler.
            WeakReferenceMessenger.Default.Register<HandleResultMessage>(this, (_, message) =>
            {
                ResultEventHandler(message.Value.RequestCode, message.Value.ResultCode, message.Value.Data);
            });

            webView.Settings.BuiltInZoomControls = true;
            webView.Settings.DisplayZoomControls = false;
            webView.Settings.SetSupportZoom(true);

            // Remote debugging of web contents is turned on only outside production and staging.
            if (!ClientConstants.IsProductionOrStaging)
            {
                WebView.SetWebContentsDebuggingEnabled(true);
            }

            SetNativeControl(webView);
        }

        if (e.NewElement is not null)
        {
            // An added JavaScript interface becomes visible from the next page load on, so it is
            // registered before the initial LoadUrl below.
            Control?.AddJavascriptInterface(new JsBridge(this), "jsBridge");

            var hybridWebView = e.NewElement;

            hybridWebView.TryGoBackEvent += TryGoBack;

            if (hybridWebView.BackgroundColor is not null)
            {
                webView.SetBackgroundColor(hybridWebView.BackgroundColor.ToPlatform());
                webView.SetLayerType(LayerType.Software, null);
            }

            // The first load needs both Uri and token; if either is missing, a later property
            // change starts it.
            if (hybridWebView is not null && hybridWebView.Uri is not null && hybridWebView.OAuth2Token is not null)
            {
                LoadUrl(hybridWebView);
            }

            _results = null;
        }

        if (e.OldElement is not null)
        {
            if (e.NewElement is null)
            {
                // The bridge is removed only when the element goes away without a replacement.
                Control?.RemoveJavascriptInterface("jsBridge");
            }
            // Unhooks the old element so its back requests no longer reach this renderer.
            e.OldElement.TryGoBackEvent -= TryGoBack;
            _results = null;
        }
    }

    protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        base.OnElementPropertyChanged(sender, e);

        var hybridWebView = Element;
        if (hybridWebView is null || Control is null)
        {
            return;
        }

        // Reading these members detects a disposed control or element; an ObjectDisposedException
        // ends handling for this change.
        try
        {
            _ = Control.WebViewClient;
            _ = hybridWebView.CurrentUrl;
        }
        catch (ObjectDisposedException)
        {
            return;
        }

        // ShouldReloadWebView works as a one-shot trigger: it reloads and then sets itself back to
        // false, and the change event that reset raises does not match this condition.
        if (e.PropertyName == HybridWebView.ShouldReloadWebViewProperty.PropertyName &&
            hybridWebView.ShouldReloadWebView)
        {
            LoadUrl(hybridWebView);
            hybridWebView.ShouldReloadWebView = false;
            hybridWebView.NavigationFailed = false;
        }
        else if (e.PropertyName == HybridWebView.UriProperty.PropertyName &&
                 !string.IsNullOrEmpty(hybridWebView.OAuth2Token))
        {
            LoadUrl(hybridWebView);
        }
        else if (e.PropertyName == HybridWebView.OAuth2TokenProperty.PropertyName &&
                 !string.IsNullOrEmpty(hybridWebView.Uri))
        {
            LoadUrl(hybridWebView);
        }
    }

    private void LoadUrl(HybridWebView hybridWebView)
    {
        if (hybridWebView is null)
        {
            return;
        }

        // Offline-not-supported mode marks the navigation as failed without loading anything.
        if (hybridWebView.ShowOfflineNotSupportedScreen)
        {
            hybridWebView.NavigationFailed = true;
            return;
        }

        hybridWebView.NavigationFailed = false;

        // The token goes as a header on this top-level request only.
        var headers = new Dictionary<string, string>
            { { ClientConstants.AuthTokenHeaderKey, hybridWebView.OAuth2Token } };

        Control.LoadUrl(hybridWebView.Uri, headers);
    }

    /// <summary>
    /// For Ok with neither a data URI nor clip data, the camera photo path, if present, becomes the
    /// result. Clip data means a multi-select, and only the non-null URIs are kept: three items
    /// with one null URI give two URIs. Canceled sends null, and other codes send nothing.
    /// </summary>
    private void ResultEventHandler(int codeNumber, Result resultCode, Intent data)
    {
        switch (resultCode)
        {
            case Result.Ok:
                {
                    if (data is null || (data.Data is null && data.ClipData is null))
                    {
                        if (CameraPhotoPath is not null)
                        {
                            _results = new[]
                            {
                                        global::Android.Net.Uri.Parse(CameraPhotoPath)
                                    };
                            UploadMessage?.OnReceiveValue(_results);
                        }
                    }
                    else
                    {
                        if (data.ClipData is not null)
                        {
                            var numSelectedFiles = data.ClipData.ItemCount;
                            var listSelectedFiles = new System.Collections.Generic.List<global::Android.Net.Uri>();
                            for (var i = 0; i < numSelectedFiles; i++)
                            {
                                var uri = data.ClipData.GetItemAt(i)?.Uri;
                                if (uri is not null)
                                {
                                    listSelectedFiles.Add(uri);
                                }
                            }

                            _results = listSelectedFiles.ToArray();
                        }
                        else
                        {
                            _results = new[]
                            {
                                data.Data
                            };
                        }

                        UploadMessage?.OnReceiveValue(_results);
                    }
                    break;
                }
            case Result.Canceled:
                {
                    _results = null;
                    UploadMessage?.OnReceiveValue(null);
                    break;
                }
            default:
                break;
        }

        // Cleared in every case, including result codes that delivered nothing.
        UploadMessage = null;
    }

    /// <summary>
    /// Sends the URL, the filename taken from Content-Disposition and the MIME type under
    /// "downloadFromWebView"; the actual download is left to whoever subscribes.
    /// </summary>
    public class DownloadListener : Java.Lang.Object, IDownloadListener
    {
        public void OnDownloadStart(string? url, string? userAgent, string? contentDisposition, string? mimetype, long contentLength)
        {
            MessagingCenter.Instance.Send<DownloadListener, (string, string, string)>(this, "downloadFromWebView",
                (url, contentDisposition?.GetFilename(), mimetype));
        }
    }

    public class JsBridge : Java.Lang.Object
    {
        /// <summary>
        /// A weak reference, so the bridge object held by the WebView does not keep the renderer
        /// alive.
        /// </summary>
        private readonly System.WeakReference<HybridWebViewRenderer> _hybridWebViewRenderer;

        public JsBridge(HybridWebViewRenderer hybridRenderer)
        {
            _hybridWebViewRenderer = new System.WeakReference<HybridWebViewRenderer>(hybridRenderer);
        }

        /// <summary>
        /// Exposed to page script as jsBridge.invokeAction; WebView calls such methods on a
        /// background thread, which is why the element is reached through the main thread.
        /// </summary>
        [JavascriptInterface]
        [Export("invokeAction")]
        public void InvokeAction(string data)
        {
            if (!_hybridWebViewRenderer.TryGetTarget(out var hybridRender)) { return; }

            // A CustomCommand takes precedence over ExecuteCustomAction. The element is read again
            // inside the queued lambda because it may change before the lambda runs.
            if (hybridRender.Element?.CustomCommand is not null)
            {
                if (Device.IsInvokeRequired)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        hybridRender.Element?.CustomCommand.Execute(data);
                    });
                }
                else
                {
                    hybridRender.Element?.CustomCommand.Execute(data);
                }
                return;
            }
            else
            {
                if (Device.IsInvokeRequired)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        hybridRender.Element?.ExecuteCustomAction(data);
                    });
                }
                else
                {
                    hybridRender?.Element?.ExecuteCustomAction(data);
                }
                return;
            }
        }
    }
}

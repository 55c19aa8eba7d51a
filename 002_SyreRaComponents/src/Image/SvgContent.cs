namespace SyreRa.Components.Image;

/// <summary>
/// Shows the image at Source (an SVG address) in a web view sized ContentWidth by ContentHeight.
/// ScaleType follows the Android names: FitCenter fits the whole image, CenterCrop fills and
/// crops, FitXY stretches; anything else shows it at its own size.
/// </summary>
public class SvgContent : ContentView
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source),
        typeof(string), typeof(SvgContent), null, propertyChanged: OnContentChanged);

    public static readonly BindableProperty ContentHeightProperty = BindableProperty.Create(nameof(ContentHeight),
        typeof(double), typeof(SvgContent), -1d, propertyChanged: OnContentChanged);

    public static readonly BindableProperty ContentWidthProperty = BindableProperty.Create(nameof(ContentWidth),
        typeof(double), typeof(SvgContent), -1d, propertyChanged: OnContentChanged);

    public static readonly BindableProperty ScaleTypeProperty = BindableProperty.Create(nameof(ScaleType),
        typeof(string), typeof(SvgContent), null, propertyChanged: OnContentChanged);

    private readonly WebView _webView = new();

    public SvgContent()
    {
        Content = _webView;
    }

    public string Source
    {
        get => (string)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public double ContentHeight
    {
        get => (double)GetValue(ContentHeightProperty);
        set => SetValue(ContentHeightProperty, value);
    }

    public double ContentWidth
    {
        get => (double)GetValue(ContentWidthProperty);
        set => SetValue(ContentWidthProperty, value);
    }

    public string ScaleType
    {
        get => (string)GetValue(ScaleTypeProperty);
        set => SetValue(ScaleTypeProperty, value);
    }

    /// <summary>
    /// The CSS object-fit value for an Android scale type name.
    /// </summary>
    public static string ToObjectFit(string scaleType) => scaleType switch
    {
        "FitCenter" => "contain",
        "CenterCrop" => "cover",
        "FitXY" => "fill",
        _ => "none",
    };

    private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var view = (SvgContent)bindable;
        view._webView.WidthRequest = view.ContentWidth;
        view._webView.HeightRequest = view.ContentHeight;

        if (string.IsNullOrEmpty(view.Source)) return;

        view._webView.Source = new HtmlWebViewSource
        {
            Html = "<html><body style=\"margin:0\"><img src=\"" + System.Net.WebUtility.HtmlEncode(view.Source) +
                   "\" style=\"width:100%;height:100%;object-fit:" + ToObjectFit(view.ScaleType) + "\"/></body></html>"
        };
    }
}

/*
 * Shows a chat label's text in a native Android TextView, with links detected automatically. When
 * an element is attached, a wrap-content TextView is created if none exists yet, and UpdateText is
 * called. Later changes to Text or FormattedText call UpdateText again. UpdateText applies link
 * detection, font size and link color. It then renders Text as legacy-mode HTML, or, when Text is
 * blank, flattens the FormattedText spans into plain text.
 */
using Android.Text;
using Android.Text.Util;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Text;
using SyreRa.Core.Entities.Extensions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics;
using ContentPage = Microsoft.Maui.Controls.ContentPage;
using Label = Microsoft.Maui.Controls.Label;
using ChatTextLabel = SyreRa.Components.Labels.ChatTextLabel;

namespace SyreRa.Components.Android.Renderers.Labels;

public class ChatTextLabelRenderer : LabelRenderer
{
    public ChatTextLabelRenderer(global::Android.Content.Context context) : base(context)
    {
    }

    protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
    {
        base.OnElementChanged(e);

        if (Element is null)
        {
            return;
        }

        // The TextView is only created when none exists, so attaching a new element reuses the
        // existing control.
        if (Control is null)
        {
            var label = new TextView(global::Android.App.Application.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                    ViewGroup.LayoutParams.WrapContent)
            };

            SetNativeControl(label);
        }

        UpdateText();
    }

    protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        base.OnElementPropertyChanged(sender, e);

        if (e.PropertyName is nameof(Label.Text) or nameof(Label.FormattedText))
        {
            UpdateText();
        }
    }

    private void UpdateText()
    {
        // Only ChatTextLabel elements are handled here; any other Label keeps what the base
        // renderer produced.
        if (Element is not ChatTextLabel baseLabel)
        {
            return;
        }

        if (Control.IsNull())
        {
            return;
        }

        // The mask has to be in place before the text is assigned, because Android finds links
        // (web, email, phone, map) when the text is set.
        Control.AutoLinkMask = MatchOptions.All;
        Control.SetTextSize(ComplexUnitType.Dip, (float)Element.FontSize);

        // The cast expects the application resource "Color01" to hold a Color.
        Control.SetLinkTextColor(((Color)Application.Current.Resources["Color01"]).ToAndroid());

        if (!Element.Text.IsBlank())
        {
            // Set the text directly from the binding (legacy behavior)
            Control.TextFormatted = HtmlCompat.FromHtml(Element.Text, HtmlCompat.FromHtmlModeLegacy);
            return;
        }

        // Handle FormattedText scenario
        var newFont = Font.OfSize(null, Element.FontSize).WithAttributes(Element.FontAttributes);
        var formattedString = new FormattedString();

        // When there is neither Text nor any spans, the TextView keeps whatever text it showed
        // before.
        if (Element.FormattedText?.Spans is null)
        {
            return;
        }

        foreach (var span in Element.FormattedText.Spans)
        {
            formattedString.Spans.Add(new Span
            {
                Text = span.Text,
                FontSize = Element.FontSize,
                FontAttributes = Element.FontAttributes,
                TextColor = Element.TextColor,
                FontFamily = newFont.Family
            });
        }

        // FormattedString.ToString joins the span texts, so spans "Hi " and "there" give the
        // TextView the text "Hi there".
        Control.Text = formattedString.ToString();
    }
}

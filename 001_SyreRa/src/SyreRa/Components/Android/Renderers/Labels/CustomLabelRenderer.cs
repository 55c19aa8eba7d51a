/*
 * Renders a CustomLabel on Android, underlining its whole text when asked and picking one of three
 * font sizes by the device's size class. Both are applied only when a new element is attached.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Components.Android.Renderers.Labels;
using SyreRa.Components.Labels;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Exception = System.Exception;
using View = Android.Views.View;
namespace SyreRa.Components.Android.Renderers.Labels
{
    public class CustomLabelRenderer : LabelRenderer
    {
        private CustomLabel? _customLabel;

        public CustomLabelRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Microsoft.Maui.Controls.Label> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement is null || Control is null)
                return;

            // The cast expects a CustomLabel; any other Label throws here.
            _customLabel = (CustomLabel)e.NewElement;

            if (_customLabel is {IsTextUnderlined: true, Text.Length: > 0})
            {
                var myText = new SpannableString(e.NewElement.Text);
                // The span covers the text from index 0 to its full length; empty or null text
                // skips this step.
                myText.SetSpan(new UnderlineSpan(), 0, myText.Length(), SpanTypes.Composing);
                Control.SetText(myText, TextView.BufferType.Normal);
            }

            // Minus one marks a size as unset; the device-specific size is used only when all
            // three are set.
            if (_customLabel is not { SmallFontSize: not -1, MediumFontSize: not -1, LargeFontSize: not -1 })
                return;

            // Null when no IDevice service is registered; that, or an unlisted size type, keeps
            // the current size.
            var deviceSizeType = ComponentsInitializer.Container.GetService<IDevice>()?.GetDeviceSize();

            //Control set new text size for label
            Control!.TextSize = deviceSizeType switch
            {
                DeviceSizeType.Small => _customLabel.SmallFontSize,
                DeviceSizeType.Medium => _customLabel.MediumFontSize,
                DeviceSizeType.Large => _customLabel.LargeFontSize,
                _ => Control.TextSize
            };
        }
    }

}

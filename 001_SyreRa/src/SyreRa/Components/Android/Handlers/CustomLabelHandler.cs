/*
 * Extends the stock MAUI label mapping for CustomLabel with two extras. One underlines the whole
 * text through an Android span. The other picks one of three font sizes by the device size
 * reported by the IDevice service. Both mappers run when their mapped properties change and write
 * straight to the native TextView.
 */
using AndroidX.AppCompat.Widget;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using _Label = SyreRa.Components.Labels.CustomLabel;

namespace SyreRa.Components.Android.Handlers;

public class CustomLabelHandler : LabelHandler
{
    public static IPropertyMapper<_Label, CustomLabelHandler> Mapper = new PropertyMapper<_Label, CustomLabelHandler>(Microsoft.Maui.Handlers.LabelHandler.Mapper)
    {
        [nameof(_Label.IsTextUnderlined)] = MapUnderline,
        [nameof(_Label.SmallFontSize)] = MapFontSize,
        [nameof(_Label.MediumFontSize)] = MapFontSize,
        [nameof(_Label.LargeFontSize)] = MapFontSize,
    };

    public CustomLabelHandler() : base(Mapper)
    {
        
    }

    public static void MapUnderline(CustomLabelHandler handler, _Label label)
    {
        // When underlining is off or there is no text, nothing is done and the text set by the
        // base mapping stays as it is.
        if (!label.IsTextUnderlined || string.IsNullOrEmpty(label.Text))
            return;

        var text = new global::Android.Text.SpannableString(label.Text);
        text.SetSpan(new global::Android.Text.Style.UnderlineSpan(), 0, label.Text.Length, global::Android.Text.SpanTypes.ExclusiveExclusive);

        handler.PlatformView?.SetText(text, global::Android.Widget.TextView.BufferType.Spannable);
    }

    public static void MapFontSize(CustomLabelHandler handler, _Label label)
    {
        // -1 marks an unset size. All three sizes must be set, otherwise the base label size is
        // kept.
        if (label.SmallFontSize == -1 || label.MediumFontSize == -1 || label.LargeFontSize == -1)
            return;
        
        var deviceInfo = ComponentsInitializer.Container.GetService<IDevice>();
        // Without a registered IDevice the medium size is used. For example, sizes 12/14/16 on a
        // Large device give 16.
        var deviceSize = deviceInfo?.GetDeviceSize() ?? DeviceSizeType.Medium;
        
        handler.PlatformView.TextSize = deviceSize switch
        {
            DeviceSizeType.Small => label.SmallFontSize,
            DeviceSizeType.Medium => label.MediumFontSize,
            DeviceSizeType.Large => label.LargeFontSize,
            _ => handler.PlatformView.TextSize
        };
    }
}

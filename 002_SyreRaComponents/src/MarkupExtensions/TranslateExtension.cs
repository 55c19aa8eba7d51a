/*
 * XAML markup extension that turns a Key into translated text. ProvideValue returns an empty
 * string for a blank key and otherwise calls GetValue, which looks the key up through
 * TranslateHelper with the culture from CurrentCulture. CurrentCulture asks the IDevice service in
 * ComponentsInitializer's container, and falls back to the thread's current culture while no
 * container is set.
 */
using SyreRa.Components.Globals;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using Core.Entities.Shared;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Globalization;

namespace SyreRa.Components.MarkupExtensions
{
    /// <summary>
    /// Lets XAML pass the key as the extension's unnamed content instead of writing Key=
    /// explicitly.
    /// </summary>
    [ContentProperty(nameof(Key))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Key { get; set; }
        public bool AllCaps { get; set; } = false;
        public bool AllLower { get; set; } = false;

        public static CultureInfo CurrentCulture
        {
            get
            {
                if (ComponentsInitializer.Container == null) return CultureInfo.CurrentCulture;

                var device = ComponentsInitializer.Container.GetService<IDevice>();

                return device.GetCurrentCulture();
            }
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Key.IsBlank()) return string.Empty;

            return GetValue(Key, AllCaps, AllLower);
        }

        public static string GetValue(string key, bool allCaps = false, bool allLower = false)
        {            
            return TranslateHelper.GetValue(CurrentCulture, key, allCaps, allLower);
        }
    }
}

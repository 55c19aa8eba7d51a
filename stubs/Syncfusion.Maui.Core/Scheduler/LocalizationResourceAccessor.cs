// Stand-in for Syncfusion.Maui.Core.Localization.LocalizationResourceAccessor: the resource lookup a
// control's localized strings go through.
using System.Globalization;
using System.Resources;

namespace Syncfusion.Maui.Core.Localization
{
    public class LocalizationResourceAccessor
    {
        /// <summary>
        /// Gets or sets the resource manager the strings are read from; null until a control sets
        /// up its default resource.
        /// </summary>
        public static ResourceManager ResourceManager { get; set; }

        /// <summary>
        /// Gets or sets the culture the strings are read in.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Sets up the resource manager of the named resources in the control's assembly, unless
        /// the app has set one already.
        /// </summary>
        public static void InitializeDefaultResource(string baseName, Type controlType)
        {
            if (ResourceManager == null)
                ResourceManager = new ResourceManager(baseName, controlType.Assembly);
        }

        /// <summary>
        /// Gets the string of the key in the current culture, or an empty string where the
        /// resources hold none.
        /// </summary>
        public static string GetString(string key)
        {
            try
            {
                return ResourceManager?.GetString(key, Culture) ?? string.Empty;
            }
            catch (MissingManifestResourceException)
            {
                return string.Empty;
            }
        }
    }
}

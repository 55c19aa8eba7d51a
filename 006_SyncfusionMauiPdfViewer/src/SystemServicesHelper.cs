using Android.Views.Accessibility;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Reads system service state.
    /// </summary>
    internal class SystemServicesHelper
    {
        /// <summary>
        /// Checks whether the screen reader is currently On or Off in the app
        /// </summary>
        /// <returns>True if the screen reader is on; otherwise, false.</returns>
        internal static bool IsScreenReaderOn()
        {
            // Any failure while reading the service is reported as false.
            try
            {
                bool isScreenReaderOn = false;
                var context = Android.App.Application.Context;
                if (context != null)
                {
                    var accessibilityService = context.GetSystemService(Android.Content.Context.AccessibilityService);
                    if (accessibilityService is AccessibilityManager accessibilityManager)
                    {
                        // IsEnabled is true when any accessibility service is on, not only a
                        // screen reader.
                        isScreenReaderOn = accessibilityManager.IsEnabled;
                    }
                }

                return isScreenReaderOn;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

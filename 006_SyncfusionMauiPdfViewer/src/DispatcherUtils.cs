using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Runs actions on the view's UI thread.
    /// </summary>
    internal class DispatcherUtils
    {
        /// <summary>
        /// Provides a utility method for dispatching action to the UI thread.
        /// </summary>
        /// <param name="view">The view to refresh.</param>
        /// <param name="action">The action to be perform in UI thread.</param>
        internal static void Dispatch(Microsoft.Maui.Controls.View view, Action action)
        {
            // Runs inline when already on the UI thread, so the action can finish before Dispatch
            // returns; otherwise it is queued and runs later.
            if (view.Dispatcher.IsDispatchRequired)
            {
                view.Dispatcher.Dispatch(action);
            }
            else
            {
                action.Invoke();
            }
        }
    }
}

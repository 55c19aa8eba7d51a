using System;
using Android.App;
using Android.Widget;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Listens to the global layout changes to detect the appearance of the soft keyboard.
    /// </summary>
    internal class LayoutListener : Java.Lang.Object, Android.Views.ViewTreeObserver.IOnGlobalLayoutListener
    {
        #region Fields

        /// <summary>
        /// The edit text that receives the keyboard input.
        /// </summary>
        EditText editText;

        /// <summary>
        /// The form widget to notify when the keyboard appears.
        /// </summary>
        FormWidget formItem;

        #endregion

        #region Constructor

        public LayoutListener(EditText editText, FormWidget formItem)
        {
            this.editText = editText;
            this.formItem = formItem;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Calculates the keyboard height and notifies the form widget when the keyboard is shown.
        /// </summary>
        public void OnGlobalLayout()
        {
            // Only the focused edit text measures the keyboard, so unfocused fields never report a
            // height.
            if (editText.IsFocused)
            {
                Android.Graphics.Rect visibleFrame = new Android.Graphics.Rect();
                if (editText.Context is Activity activity && activity.Window != null && activity.Window.DecorView != null && activity.Window.DecorView.RootView != null)
                {
                    activity.Window.DecorView.GetWindowVisibleDisplayFrame(visibleFrame);
                    int rootHeight = activity.Window.DecorView.RootView.Height;
                    // The part of the root view below the visible frame is treated as covered by
                    // the keyboard.
                    int keyboardHeight = rootHeight - visibleFrame.Bottom;
                    // Anything up to 20% of the root height is ignored so that smaller changes,
                    // such as system bars, are not reported as a keyboard. For example, with a
                    // root of 2000 px, only heights above 400 px count.
                    if (keyboardHeight > rootHeight * 0.2 && activity.Resources != null && activity.Resources.DisplayMetrics != null)
                    {
                        // Converts pixels to density-independent units; for example, 840 px at
                        // density 2.625 gives 320.
                        int keyboardHeightInDp = (int)(keyboardHeight / activity.Resources.DisplayMetrics.Density);
                        AndroidKeyboardEventArgs args = new AndroidKeyboardEventArgs(keyboardHeightInDp);
                        formItem.OnKeyboardAppeared(args);
                    }
                }
            }
        }

        #endregion
    }
}

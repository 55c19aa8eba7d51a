using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Pdf.Interactive;
using Microsoft.Maui.ApplicationModel;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Class with the editor for text box widget.
    /// </summary>
    internal class TextInputView : Entry
    {
        #region Fields

        /// <summary>
        /// FormWidget instance
        /// </summary>
        FormWidget? textFormWidget;

        /// <summary>
        /// Holds value - TextField
        /// </summary>
        TextFormField? textField;

        /// <summary>
        /// Kept so that the same instance can be removed from the view tree observer in
        /// ClearListeners.
        /// </summary>
        LayoutListener? _layoutListener;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for initialization.
        /// </summary>
        /// <param name="textFormWidget">FormWidget</param>
        internal TextInputView(FormWidget? textFormWidget)
        {
            // Nothing is set up when the widget is null or is not a text field, so such a view has
            // no handlers and no field.
            if (textFormWidget?.Field is TextFormField field)
            {
                textField = field;
                HorizontalTextAlignment = TextBoxWidgetView.GetTextAlignment(field.TextAlignment);
                TextColor = textFormWidget.ForeColor;
                this.textFormWidget = textFormWidget;
                FontSize = field.FontSize * AnnotationConstants.PageSizeMultiplier;
                TextChanged += TextInputView_TextChanged;
                IsPassword = field.IsPassword;
                // A MaxLength of zero or less means no limit, so the entry's default is left as it
                // is.
                if (field.MaxLength > 0)
                    MaxLength = field.MaxLength;
                Margin = 0;
                IsSpellCheckEnabled = false;
                IsTextPredictionEnabled = false;
                VerticalTextAlignment = field.IsMultiLine ? Microsoft.Maui.TextAlignment.Start : Microsoft.Maui.TextAlignment.Center;
                Focused += TextField_Focused;
                Unfocused += TextField_Unfocused;
            }
        }

        #endregion

        #region TextBox AutoGrowCalculator

        private void TextInputView_TextChanged(object? sender, Microsoft.Maui.Controls.TextChangedEventArgs e)
        {
            if (textField != null)
            {
                // Stores the text in progress without committing it; the field's Text is set when
                // focus is lost.
                textField.IntermediateText = e.NewTextValue;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Hide the keyboard while unfocusing.
        /// </summary>
        /// <param name="sender">Object instance</param>
        /// <param name="e">UnfocusedEventArgs</param>
        void TextField_Unfocused(object? sender, FocusEventArgs e)
        {
            HideKeyboard();
        }

        /// <summary>
        /// Show the keyboard while focusing.
        /// </summary>
        /// <param name="sender">Object instance</param>
        /// <param name="e">FocusedEventArgs</param>
        void TextField_Focused(object? sender, FocusEventArgs e)
        {
            ShowKeyboard();
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// This method is used to show the keyboard.
        /// </summary>
        internal void ShowKeyboard()
        {
            if (Handler != null && Handler.PlatformView is TextView textView)
            {
                ShowKeyboard(textView);
            }
        }


        /// <summary>
        /// This method is used to hide the keyboard.
        /// </summary>
        internal void HideKeyboard()
        {
            if (Handler != null && Handler.PlatformView is TextView textView)
            {
                HideKeyboard(textView);
            }
        }

        /// <summary>
        /// Shows the keyboard asynchronously by focusing the view and using the input method manager.
        /// </summary>
        /// <param name="entryEditText">The TextView where keyboard input will be received.</param>
        void ShowKeyboard(TextView entryEditText)
        {
            if (entryEditText.Context == null)
            {
                return;
            }

            // Get the InputMethodManager to request the keyboard to open
            using var imm = (InputMethodManager?)entryEditText.Context.GetSystemService(Context.InputMethodService);

            // Check if the input method manager is not null
            imm?.ShowSoftInput(entryEditText, ShowFlags.Forced);
        }

        /// <summary>
        /// Hides the keyboard by using the input method manager and clearing focus.
        /// </summary>
        /// <param name="entryEditText">The TextView associated with the keyboard.</param>
        void HideKeyboard(Android.Views.View entryEditText)
        {
            if (entryEditText.Context == null)
            {
                return;
            }
            // Get the InputMethodManager to request the keyboard to close
            using var imm = (InputMethodManager?)entryEditText.Context.GetSystemService(Context.InputMethodService);

            // Check if the input method manager is not null
            if (imm != null)
            {
                // Disable the editing mode for the TextInputView
                var windowToken = Platform.CurrentActivity?.CurrentFocus?.WindowToken;
                imm.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);

                //// Clear the focus and close the keyboard
                Platform.CurrentActivity?.Window?.DecorView.ClearFocus();
            }
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Platform setup has to wait until a handler exists, because the native EditText is only
        /// created then.
        /// </summary>
        protected override void OnHandlerChanged()
        {
            base.OnHandlerChanged();
            if (Handler != null)
            {
                if (Handler is EntryHandler entryHandler)
                {
                    // Removes the native underline and background so that only the PDF widget
                    // appearance is visible.
                    entryHandler.PlatformView.SetBackgroundResource(0);
                    if (textField != null)
                    {
                        if (textField.IsMultiLine)
                        {
                            entryHandler.PlatformView.SetSingleLine(false);
                            // Multiline text gets top and bottom padding of 20% of the font size;
                            // for example, a 15 font size gives 3 px on each side.
                            entryHandler.PlatformView.SetPadding(0, (int)(FontSize * 0.2), 0, (int)(FontSize * 0.2));
                        }
                        else if (textFormWidget != null) //added for text height alignment        
                            entryHandler.PlatformView.SetPadding(0, (int)((textFormWidget.Bounds.Height - FontSize) * AnnotationConstants.PageSizeMultiplier / 2), 0, 0);

                    }
                    EditText? editText = entryHandler.PlatformView;
                    if (editText != null && textFormWidget != null)
                    {
                        if (entryHandler.PlatformView.Context is Android.App.Activity activity)
                        {
                            var layoutListener = new LayoutListener(editText, textFormWidget);
                            if (activity == null)
                            {
                                return;
                            }

                            // Registers with the decor view's observer so that keyboard-driven
                            // layout changes reach the form widget; ClearListeners removes the
                            // listener.
                            activity.Window?.DecorView?.ViewTreeObserver?.AddOnGlobalLayoutListener(layoutListener);
                            _layoutListener = layoutListener;
                        }

                        if (OperatingSystem.IsAndroidVersionAtLeast(29))
                        {
                            // Removes the cursor drawable on Android 10 and later, where the
                            // property is available.
                            editText.TextCursorDrawable = null;
                        }

                        if (editText == null)
                        {
                            return;
                        }

                        // Sets the size in pixels because FontSize already includes the page size
                        // multiplier.
                        editText.SetTextSize(ComplexUnitType.Px, (float)FontSize);
                    }
                }
                if (textField != null)
                    Text = textField.Text;
            }
        }

        /// <summary>
        /// Removes the layout listener registered through the previous handler before it is
        /// replaced or detached.
        /// </summary>
        protected override void OnHandlerChanging(HandlerChangingEventArgs args)
        {
            ClearListeners();
            base.OnHandlerChanging(args);
        }

        void ClearListeners()
        {
            // Only removes the listener if a handler is still attached, because the activity is
            // reached through its platform view.
            if (_layoutListener != null
                && Handler is EntryHandler entryHandler)
            {
                if (entryHandler.PlatformView.Context is Android.App.Activity activity)
                {
                    if (activity == null)
                    {
                        return;
                    }

                    activity.Window?.DecorView?.ViewTreeObserver?.RemoveOnGlobalLayoutListener(_layoutListener);
                }
                _layoutListener = null;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Clear and dispose the view.
        /// </summary>
        internal void Dispose()
        {
            // Removes every event subscription and the layout listener so that the view no longer
            // holds the widget or the field.
            textFormWidget = null;
            textField = null;
            TextChanged -= TextInputView_TextChanged;
            Focused -= TextField_Focused;
            Unfocused -= TextField_Unfocused;
            ClearListeners();
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using RectangleF = Microsoft.Maui.Graphics.RectF;
using System.Threading.Tasks;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Class with the editor for Textbox widget.
    /// </summary>
    internal class TextBoxWidgetView : FormWidgetView
    {
        #region Constructor

        internal TextBoxWidgetView(FormWidget widget) : base(widget)
        {
        }

        #endregion

        InputView? textInputView;
        SfTextInputLayout? layout;

        #region Override Methods

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            Padding = Widget.BorderWidth * AnnotationConstants.PageSizeMultiplier;
            if (textInputView == null)
                Initialize();
        }

        internal override void OnFieldPropertyChanged(string propertyName)
        {
            base.OnFieldPropertyChanged(propertyName);
            if (textInputView != null && Widget.Field is TextFormField textField)
            {
                if (propertyName == "Text")
#if IOS || ANDROID   
                    DispatcherUtils.Dispatch(this, () => textInputView.Text = textField.Text);
#else
                    textInputView.Text = textField.Text;
#endif
                else if (propertyName == "ReadOnly")
#if IOS || ANDROID  
                    DispatcherUtils.Dispatch(this, () => textInputView.IsReadOnly = textField.ReadOnly);
#else
                    textInputView.IsReadOnly = textField.ReadOnly;
#endif
            }
        }

        #endregion

        #region Internal Methods

        internal void RemoveFocus()
        {
            if (textInputView is TextInputView textInput)
            {
                textInput.HideKeyboard();
            }
            textInputView?.Unfocus();
        }

        void Initialize()
        {
            textInputView = new TextInputView(Widget);
            if (textInputView != null)
            {
                textInputView.IsReadOnly = Widget.Field.ReadOnly;
                textInputView.Unfocused += TextInputView_Unfocused;
                textInputView.Focused += TextInputView_Focused;
                textInputView.ParentChanged += TextInputView_ParentChanged;
                Children.Add(textInputView);
            }
        }

        private async void TextInputView_ParentChanged(object? sender, EventArgs e)
        {
            if (sender is TextInputView textInputView)
            {
                if (textInputView.Parent == this)
                {
                    await Task.Delay(500);
                    var textField = Widget.Field as TextFormField;
                    if (textField != null && textField.IsMultiLine && textField.IsScrollable)
                    {
                        Children.Remove(textInputView);
                        var scrollView = new ScrollView();
                        scrollView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
                        scrollView.Content = textInputView;
                        Children.Add(scrollView);
                    }
                }
            }

        }

        internal static Microsoft.Maui.TextAlignment GetTextAlignment(PdfTextAlignment alignment)
        {
            switch (alignment)
            {
                case PdfTextAlignment.Left:
                    return Microsoft.Maui.TextAlignment.Start;
                case PdfTextAlignment.Right:
                    return Microsoft.Maui.TextAlignment.End;
                case PdfTextAlignment.Center:
                    return Microsoft.Maui.TextAlignment.Center;
                default:
                    return Microsoft.Maui.TextAlignment.Start;
            }
        }

        void TextInputView_Focused(object? sender, FocusEventArgs e)
        {
            Widget.Field.OnFocusChanged(true);
        }

        void TextInputView_Unfocused(object? sender, FocusEventArgs e)
        {
            if (textInputView != null && Widget.Field is TextFormField textField)
            {
                textField.Text = textInputView.Text;
            }
            Widget.Field.OnFocusChanged(false);
        }

        internal void Dispose()
        {
            if (textInputView != null)
            {
                textInputView.Unfocused -= TextInputView_Unfocused;
                textInputView.Focused -= TextInputView_Focused;
                textInputView.ParentChanged -= TextInputView_ParentChanged;
            }

            if (layout != null)
            {
                layout = null;
            }

            base.Dispose();

            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i] is TextInputView textView)
                {
                    // Remove from parent                    
                    Children.Remove(textView);
                    // Dispose the textView
                    textView.Dispose();
                }
            }

            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i] is UISingleLineTextInputView textView)
                {
                    // Remove from parent                    
                    Children.Remove(textView);
                    // Dispose the textView
                    textView.Dispose();
                }
            }

            textInputView = null;
            Children.Clear();
            Clear();
            Handler?.DisconnectHandler();
        }

        #endregion
    }
}

using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The header's text as a button that opens the drop-down calendar of the date picker.
    /// </summary>
    internal class HeaderPopUpView : ContentView
    {
        private readonly IHeader headerInfo;
        private Button? headerButton;

        internal HeaderPopUpView(IHeader headerInfo)
        {
            this.headerInfo = headerInfo;
            UpdatePopUpView();
        }

        /// <summary>
        /// Builds the header button again.
        /// </summary>
        internal void UpdatePopUpView()
        {
            ClearHeaderPopUpView();
            headerButton = new Button() { Background = Brush.Transparent, Padding = new Thickness(5) };
            headerButton.Clicked += (sender, e) => headerInfo.OpenCalendarView();
            Content = headerButton;
            UpdateStyle();
        }

        /// <summary>
        /// Removes the header button.
        /// </summary>
        internal void ClearHeaderPopUpView()
        {
            Content = null;
            headerButton = null;
        }

        /// <summary>
        /// Shows the header text.
        /// </summary>
        internal void UpdateHeaderText(string text)
        {
            if (headerButton != null)
            {
                headerButton.Text = text;
            }
        }

        /// <summary>
        /// Gives the button the header's text style.
        /// </summary>
        internal void UpdateStyle()
        {
            if (headerButton == null)
            {
                return;
            }

            var textStyle = headerInfo.HeaderView.TextStyle;
            headerButton.TextColor = textStyle.TextColor;
            headerButton.FontSize = textStyle.FontSize;
            headerButton.FontAttributes = textStyle.FontAttributes;
            headerButton.FontFamily = textStyle.FontFamily;
        }

        /// <summary>
        /// Gives the button the background of the header.
        /// </summary>
        internal void UpdatePopUpViewBackground(Color backgroundColor)
        {
            if (headerButton != null)
            {
                headerButton.BackgroundColor = backgroundColor;
            }
        }

        /// <summary>
        /// Lets the button take taps, or not.
        /// </summary>
        internal void UpdateHeaderPopUpViewInteraction(bool isInteractionEnabled)
        {
            InputTransparent = !isInteractionEnabled;
        }

        /// <summary>
        /// Gets the width the header text needs.
        /// </summary>
        internal double HeaderLabelViewWidth()
        {
            var text = headerButton?.Text ?? string.Empty;
            return text.Measure(headerInfo.HeaderView.TextStyle).Width + 10;
        }

        /// <summary>
        /// Measures the header button within the size.
        /// </summary>
        internal void MeasureHeaderTextLabel(double width, double height)
        {
            headerButton?.Measure(width, height);
        }

        /// <summary>
        /// Gets the header button when focus comes to it, or null when focus leaves it.
        /// </summary>
        internal View? GetNextFocusableButton(View view, bool isShiftTab)
        {
            return headerButton != null && view != headerButton ? headerButton : null;
        }
    }
}

namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;
    using Syncfusion.Drawing;
    using Microsoft.Maui.Controls.Shapes;
    using Microsoft.Maui.Layouts;
#if ANDROID
    using Android.Widget;
#endif

    /// <summary>
    /// Button item view that used to render button field. 
    /// </summary>
    internal class ButtonItemView : FormWidgetView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonItemView"/> class.
        /// </summary>
        public ButtonItemView(FormWidget widget) : base(widget)
        {
            this.BackgroundColor = this.IsBackColorWhiteOrTransparent() ? Colors.LightGray: this.Widget.BackColor;

            if (this.Widget.Field is ButtonFormField field)
            {
                var label = new Label()
                {
                    Text = field.Text,
                    TextColor = this.Widget.ForeColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                };

                this.Children.Add(label);
            }
        }

        /// <summary>
        /// Disposes the button item view.
        /// </summary>
        internal void Dispose()
        {
            this.Children.Clear();
            base.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Triggers when size allocated. 
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (this.Children != null && this.Children.Count > 0)
            {
                if (this.Children[0] is Label label)
                {
                    label.FontSize = height * 0.5;
#if ANDROID
                    if (label.Handler != null && label.Handler.PlatformView is TextView view)
                        view.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)label.FontSize);
#endif
                }
            }
        }

        #endregion
    }
}

/*
 * Gives shadowed frames a raised elevation on Android: on each element change, a Frame whose
 * HasShadow is true sets the native view's Z to 30 so Android draws a shadow, while frames without
 * a shadow or a detached element keep the base values.
 */
using Android.Content;
using Android.Views;
using SyreRa.Components.Android.Renderers.Layouts;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls.Platform;

namespace SyreRa.Components.Android.Renderers.Layouts
{
    public class CustomFrameRenderer : FrameRenderer
    {
        public CustomFrameRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            var xamarinFrame = e.NewElement;

            if (xamarinFrame == null)
            {
                return;
            }

            if (!xamarinFrame.HasShadow)
            {
                return;
            }

            SetZ(30);
        }
    }
}

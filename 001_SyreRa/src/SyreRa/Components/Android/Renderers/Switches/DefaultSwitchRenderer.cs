/*
 * Replaces a MAUI Switch with a SwitchCompat that uses the app's own track and thumb drawables,
 * and keeps its checked state in two-way sync with IsToggled. A fresh SwitchCompat is built on
 * each element change, seeded from IsToggled and hooked to CheckedChange. User taps then write
 * IsToggled, and IsToggled changes from the element write Checked. Because a bindable property
 * raises PropertyChanged only on a real change, and SwitchCompat fires CheckedChange only on a
 * real change, the round trip settles instead of looping.
 */
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using SyreRa.Components.Android.Renderers.Switches;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using _Microsoft.Android.Resource.Designer;
using Switch = Microsoft.Maui.Controls.Switch;

namespace SyreRa.Components.Android.Renderers.Switches
{
    public class DefaultSwitchRenderer : ViewRenderer
    {
        public DefaultSwitchRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);

            var xamarinSwitch = Element as Switch;

            var toggleButton = new SwitchCompat(Context);
            toggleButton.CheckedChange -= SwitchButton_CheckedChange;
            toggleButton.CheckedChange += SwitchButton_CheckedChange;

            // A missing or non-Switch element leaves the toggle unchecked.
            if (xamarinSwitch != null)
            {
                // The handler is already attached, so setting Checked to true fires CheckedChange,
                // which writes true back to IsToggled; since that value is unchanged, nothing
                // further happens.
                toggleButton.Checked = xamarinSwitch.IsToggled;
            }

            toggleButton.TrackDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.default_switch_track);
            toggleButton.ThumbDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.default_switch_thumb);

            SetNativeControl(toggleButton);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only IsToggled changes are mirrored; other Switch properties such as colors are not
            // applied to the native control.
            if (e.PropertyName != "IsToggled")
            {
                return;
            }

            if (Control is not SwitchCompat toggleButton || Element is not Switch xamarinSwitch)
            {
                return;
            }

            toggleButton.Checked = xamarinSwitch.IsToggled;
        }

        /// <summary>
        /// Pushes a user toggle back to the MAUI element.
        /// </summary>
        private void SwitchButton_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (Element is Switch xamarinSwitch)
            {
                xamarinSwitch.IsToggled = e.IsChecked;
            }
        }
    }
}

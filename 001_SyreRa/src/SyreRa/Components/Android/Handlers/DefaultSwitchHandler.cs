/*
 * Binds a MAUI Switch to an AndroidX SwitchCompat and keeps the two in step both ways. The mapper
 * pushes IsToggled from the MAUI view to the native Checked state. The CheckedChange subscription
 * made at creation writes user toggles back to IsToggled. ConnectHandler seeds the initial state,
 * and DisconnectHandler drops the subscription.
 */
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using MAUI;
using Switch = Microsoft.Maui.Controls.Switch;


namespace SyreRa.Components.Android.Handlers
{
    public class DefaultSwitchHandler : ViewHandler<Switch, SwitchCompat>
    {
        public DefaultSwitchHandler(IPropertyMapper mapper, CommandMapper commandMapper = null) : base(mapper, commandMapper)
        {
        }

        /// <summary>
        /// Starts from ViewMapper and adds only IsToggled, so no other Switch-specific property
        /// gets a mapping from this handler.
        /// </summary>
        private static readonly IPropertyMapper<Switch, DefaultSwitchHandler> SwitchMapper =
            new PropertyMapper<Switch, DefaultSwitchHandler>(ViewMapper)
            {
                [nameof(Switch.IsToggled)] = MapIsToggled
            };

        public DefaultSwitchHandler() : this(SwitchMapper)
        {
        }

        protected override SwitchCompat CreatePlatformView()
        {
            var switchControl = new SwitchCompat(Context);
            // Subscribed here, before ConnectHandler sets Checked, so that first assignment can
            // raise the event, which then writes the value it was given back to IsToggled.
            switchControl.CheckedChange += OnCheckedChange;

            // Track and thumb are the app's default_switch_track and default_switch_thumb drawables,
            // looked up through the ids the app build generates.
            switchControl.TrackDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.default_switch_track);
            switchControl.ThumbDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.default_switch_thumb);

            return switchControl;
        }

        protected override void ConnectHandler(SwitchCompat platformView)
        {
            base.ConnectHandler(platformView);
            platformView.Checked = VirtualView.IsToggled;
        }

        protected override void DisconnectHandler(SwitchCompat platformView)
        {
            // Unsubscribed before the base call so a detached native switch no longer writes into
            // the virtual view.
            platformView.CheckedChange -= OnCheckedChange;
            base.DisconnectHandler(platformView);
        }

        public static void MapIsToggled(DefaultSwitchHandler handler, Switch view)
        {
            if (handler.PlatformView != null)
            {
                handler.PlatformView.Checked = view.IsToggled;
            }
        }

        void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (VirtualView != null)
            {
                VirtualView.IsToggled = e.IsChecked;
            }
        }
    }
}

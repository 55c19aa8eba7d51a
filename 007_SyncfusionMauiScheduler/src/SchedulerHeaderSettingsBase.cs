/*
 * Stores a header height as a bindable property and reports each change through an internal
 * SchedulerPropertyChanged event that carries the property name. Its two theme callbacks have
 * empty bodies, so a theme switch changes no state here.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Themes;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    ///Represents the base class for header view.
    /// </summary>
    public class SchedulerHeaderSettingsBase : Element, IThemeElement
    {
        #region Events

        /// <summary>
        /// Subscribers get only the property name; OldValue stays null unless the caller passes
        /// one, and OnHeightChanged passes none.
        /// </summary>
        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        /// <summary>
        /// Derived settings such as SchedulerHeaderView call this from their own change callbacks,
        /// so this one event reports changes to their properties too.
        /// </summary>
        internal void RaisePropertyChanged(string propertyName, object? oldValue = null)
        {
            SchedulerPropertyChanged?.Invoke(this, new SchedulerPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
        }
        #endregion

        #region Bindable Properties

        /// <summary>
        /// /// The BindableProperty for the <see cref="Height"/> property.
        /// </summary>
        public static readonly BindableProperty HeightProperty =
            BindableProperty.Create(nameof(Height), typeof(double), typeof(SchedulerHeaderSettingsBase), -1.0, BindingMode.TwoWay,
                propertyChanged: OnHeightChanged);

        /// <summary>
        /// Gets or sets the height of the header view.
        /// </summary>
        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion


        #region Event handlers

        /// <summary>
        /// MAUI runs this callback only when the stored value actually changes, so setting the same
        /// height twice raises no event.
        /// </summary>
        private static void OnHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerHeaderSettingsBase)?.RaisePropertyChanged(nameof(Height));
        }

        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
        #endregion
    }
}

/*
 * Builds a set of chips from scratch every time one of the properties that shape it changes. Build
 * clears the target layout, adds the optional "none" radio chip, adds one templated view per item
 * with that item as its binding context, and makes the layout the control's content. The null
 * chip's command is looked up by reflection only when the chip is checked, which is why
 * SelectItemTappedAction needs no change callback.
 */
using System.Collections;

namespace Components.Buttons
{
    /// <summary>
    /// Chips laid out in ItemsLayout (a wrapping FlexLayout unless set): one ItemTemplate view per
    /// item of ItemsSource. With ShowNullItem a first radio chip titled NullItemTitle in
    /// RadioButtonGroupName stands for "none"; checking it runs the binding context's command
    /// named SelectItemTappedAction + "Command" with no parameter.
    /// </summary>
    public class UnstructuredTemplateChipsDisplay : ContentView
    {
        /// <summary>
        /// ItemsSource and the five properties after it all call OnChanged, so each one set
        /// triggers a full rebuild; setting several in XAML rebuilds several times.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(UnstructuredTemplateChipsDisplay), null, propertyChanged: OnChanged);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(UnstructuredTemplateChipsDisplay), null, propertyChanged: OnChanged);
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(Layout), typeof(UnstructuredTemplateChipsDisplay), null, propertyChanged: OnChanged);
        public static readonly BindableProperty ShowNullItemProperty = BindableProperty.Create(nameof(ShowNullItem), typeof(bool), typeof(UnstructuredTemplateChipsDisplay), false, propertyChanged: OnChanged);
        public static readonly BindableProperty NullItemTitleProperty = BindableProperty.Create(nameof(NullItemTitle), typeof(string), typeof(UnstructuredTemplateChipsDisplay), null, propertyChanged: OnChanged);
        public static readonly BindableProperty RadioButtonGroupNameProperty = BindableProperty.Create(nameof(RadioButtonGroupName), typeof(string), typeof(UnstructuredTemplateChipsDisplay), null, propertyChanged: OnChanged);
        /// <summary>
        /// No callback here: the value is read only when the null chip is checked.
        /// </summary>
        public static readonly BindableProperty SelectItemTappedActionProperty = BindableProperty.Create(nameof(SelectItemTappedAction), typeof(string), typeof(UnstructuredTemplateChipsDisplay));

        public UnstructuredTemplateChipsDisplay()
        {
            // The first build uses the defaults: no ItemsLayout, no null chip and no items, which
            // gives an empty wrapping FlexLayout.
            Build();
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public Layout ItemsLayout { get => (Layout)GetValue(ItemsLayoutProperty); set => SetValue(ItemsLayoutProperty, value); }
        public bool ShowNullItem { get => (bool)GetValue(ShowNullItemProperty); set => SetValue(ShowNullItemProperty, value); }
        public string NullItemTitle { get => (string)GetValue(NullItemTitleProperty); set => SetValue(NullItemTitleProperty, value); }
        public string RadioButtonGroupName { get => (string)GetValue(RadioButtonGroupNameProperty); set => SetValue(RadioButtonGroupNameProperty, value); }
        public string SelectItemTappedAction { get => (string)GetValue(SelectItemTappedActionProperty); set => SetValue(SelectItemTappedActionProperty, value); }

        private static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((UnstructuredTemplateChipsDisplay)bindable).Build();
        }

        private void Build()
        {
            // Without ItemsLayout each build makes a fresh FlexLayout; with one, the same instance
            // is reused, so it is cleared and any children it already had are removed.
            var layout = ItemsLayout ?? new FlexLayout { Wrap = Microsoft.Maui.Layouts.FlexWrap.Wrap };
            layout.Clear();

            if (ShowNullItem)
            {
                // Sharing RadioButtonGroupName makes this chip mutually exclusive with other radio
                // buttons in the same group.
                var nullChip = new RadioButton { Content = NullItemTitle, GroupName = RadioButtonGroupName };
                nullChip.CheckedChanged += OnNullItemChecked;
                layout.Add(nullChip);
            }

            if (ItemsSource is not null && ItemTemplate is not null)
            {
                foreach (var item in ItemsSource)
                {
                    // A DataTemplateSelector picks a template per item, with this control passed
                    // as the container; a plain DataTemplate is used for every item.
                    var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                    // Template content that is not a View, such as a cell, is skipped without
                    // error.
                    if (template.CreateContent() is not View view) continue;

                    // The item is set as the binding context explicitly, so the chip binds to its
                    // item rather than inheriting this control's context.
                    view.BindingContext = item;
                    layout.Add(view);
                }
            }

            // Content is reassigned on every build, which also matters when a fresh FlexLayout was
            // just created.
            Content = layout;
        }

        private void OnNullItemChecked(object sender, CheckedChangedEventArgs e)
        {
            // Only a change to checked counts; unchecking the chip, a missing action name or no
            // binding context does nothing.
            if (!e.Value || string.IsNullOrEmpty(SelectItemTappedAction) || BindingContext is null) return;

            // The command is found by name: an action of "SelectPriority" reads a
            // SelectPriorityCommand property. A missing property, or one that is not an ICommand,
            // gives null.
            var command = BindingContext.GetType().GetProperty(SelectItemTappedAction + "Command")?.GetValue(BindingContext) as System.Windows.Input.ICommand;
            if (command?.CanExecute(null) == true) command.Execute(null);
        }
    }
}

/*
 * Keeps one vertical stack as its Content and refills it whenever any of its four properties
 * changes: the header first, then the inner content only while expanded. The same view instances
 * are removed and added again, so they keep their own state across toggles.
 */
namespace SyreRa.Components.Layouts;

/// <summary>
/// A header with content below it that shows only while IsExpanded; HeaderContentSpacing is the
/// gap between the two.
/// </summary>
public class Expander : ContentView
{
    public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header),
        typeof(View), typeof(Expander), null, propertyChanged: OnPartChanged);

    public static readonly BindableProperty InnerContentProperty = BindableProperty.Create(nameof(InnerContent),
        typeof(View), typeof(Expander), null, propertyChanged: OnPartChanged);

    /// <summary>
    /// TwoWay by default, so a binding set without a mode also receives changes made in code.
    /// </summary>
    public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded),
        typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: OnPartChanged);

    public static readonly BindableProperty HeaderContentSpacingProperty = BindableProperty.Create(nameof(HeaderContentSpacing),
        typeof(double), typeof(Expander), 0d, propertyChanged: OnPartChanged);

    private readonly VerticalStackLayout _stack = new();

    public Expander()
    {
        // Defaults raise no callback, so the stack stays empty until Header or another property is
        // set.
        Content = _stack;
    }

    public View Header
    {
        get => (View)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public View InnerContent
    {
        get => (View)GetValue(InnerContentProperty);
        set => SetValue(InnerContentProperty, value);
    }

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    public double HeaderContentSpacing
    {
        get => (double)GetValue(HeaderContentSpacingProperty);
        set => SetValue(HeaderContentSpacingProperty, value);
    }

    private static void OnPartChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var expander = (Expander)bindable;
        var stack = expander._stack;

        // Spacing shows only between two children, so it has no effect while the expander is
        // collapsed.
        stack.Spacing = expander.HeaderContentSpacing;
        // Clearing before adding keeps the order fixed. With Header and InnerContent set and
        // IsExpanded false, the stack holds only Header; setting IsExpanded to true gives Header,
        // then InnerContent.
        stack.Clear();
        if (expander.Header is not null) stack.Add(expander.Header);
        if (expander.InnerContent is not null && expander.IsExpanded) stack.Add(expander.InnerContent);
    }
}

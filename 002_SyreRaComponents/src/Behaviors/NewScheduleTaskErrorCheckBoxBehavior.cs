/*
 * Keeps a view's visibility in step with a string property of its binding context, found by
 * reflection from the name in TextProperty. It subscribes to PropertyChanged of the current
 * context, moves that subscription whenever the context changes, and re-reads the value only when
 * the named property is reported as changed, so other property changes cost nothing.
 */
using System.ComponentModel;

namespace SyreRa.Components.Behaviors;

/// <summary>
/// Shows the attached view only while the binding-context property named by TextProperty holds
/// text, so the error row appears when there is an error to show.
/// </summary>
public class NewScheduleTaskErrorCheckBoxBehavior : Behavior<View>
{
    private View _view;
    private INotifyPropertyChanged _context;

    public string TextProperty { get; set; }

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);
        _view = bindable;
        bindable.BindingContextChanged += OnBindingContextChanged;
        // Running the handler once here subscribes to a context already set before attaching and
        // applies the first visibility.
        OnBindingContextChanged(bindable, EventArgs.Empty);
    }

    protected override void OnDetachingFrom(View bindable)
    {
        bindable.BindingContextChanged -= OnBindingContextChanged;
        if (_context is not null) _context.PropertyChanged -= OnContextPropertyChanged;
        _context = null;
        _view = null;
        base.OnDetachingFrom(bindable);
    }

    private void OnBindingContextChanged(object sender, EventArgs e)
    {
        // The old context is unhooked first so a previous model can no longer toggle this view.
        if (_context is not null) _context.PropertyChanged -= OnContextPropertyChanged;
        _context = _view.BindingContext as INotifyPropertyChanged;
        if (_context is not null) _context.PropertyChanged += OnContextPropertyChanged;
        UpdateVisibility();
    }

    private void OnContextPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == TextProperty) UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        var context = _view?.BindingContext;
        // With no context or no property name, visibility is left as it was rather than forced
        // hidden.
        if (context is null || string.IsNullOrEmpty(TextProperty)) return;

        // A missing property or a non-string value reads as null; for example a value of
        // "Required" shows the view, while null or "" hides it.
        var text = context.GetType().GetProperty(TextProperty)?.GetValue(context) as string;
        _view.IsVisible = !string.IsNullOrEmpty(text);
    }
}

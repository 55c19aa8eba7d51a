namespace SyreRa.Components.Behaviors;

/// <summary>
/// Checking the work progress box marks the work complete: the progress entry beside it in the
/// same layout is set to 100.
/// </summary>
public class NewScheduleTaskWorkProgressCheckBoxBehavior : Behavior<Microsoft.Maui.Controls.CheckBox>
{
    protected override void OnAttachedTo(Microsoft.Maui.Controls.CheckBox bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.CheckedChanged += OnCheckedChanged;
    }

    protected override void OnDetachingFrom(Microsoft.Maui.Controls.CheckBox bindable)
    {
        bindable.CheckedChanged -= OnCheckedChanged;
        base.OnDetachingFrom(bindable);
    }

    private static void OnCheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        if (!e.Value || ((Element)sender).Parent is not Layout layout) return;

        foreach (var entry in layout.Children.OfType<Entry>())
            entry.Text = "100";
    }
}

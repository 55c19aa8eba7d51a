namespace SyreRa.Components.Labels;

/// <summary>
/// Read-only multi-line text whose platform view takes its colour, size and font file from the
/// editor properties.
/// </summary>
public class CustomTextView : Editor
{
    public CustomTextView()
    {
        IsReadOnly = true;
    }
}

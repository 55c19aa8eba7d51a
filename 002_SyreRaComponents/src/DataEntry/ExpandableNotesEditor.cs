using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace SyreRa.Components.DataEntry;

/// <summary>
/// Expandable Editor that expands to the size of its Text contents
/// </summary>
public class ExpandableNotesEditor : Editor
{
    /// <summary>
    /// Creates Editor whose Height expands along with its Text contents
    /// </summary>
    public ExpandableNotesEditor()
    {
        if (DeviceInfo.Platform == DevicePlatform.Android)
            Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
        TextChanged += OnTextChanged;
    }

    /// <summary>
    /// Detaches from TextChanged event
    /// </summary>
    ~ExpandableNotesEditor()
    {
        TextChanged -= OnTextChanged;
    }

    void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        // Reset to -1 (unset) first, so Measure reports the text's own size and the editor can
        // shrink too.
        HeightRequest = -1;
        SizeRequest size = Measure(double.PositiveInfinity, double.PositiveInfinity, MeasureFlags.None);
        // At or below MinimumHeightRequest, the height request stays unset.
        if (size.Request.Height > MinimumHeightRequest)
            HeightRequest = size.Request.Height;
    }
}

namespace SyreRa.Components.DataEntry;

/// <summary>
/// Picker drawn without the platform's underline.
/// </summary>
public class BorderlessPicker : Picker
{
}

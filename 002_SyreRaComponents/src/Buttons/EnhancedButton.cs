namespace SyreRa.Components.Buttons;

/// <summary>
/// Button whose Padding the platform applies to its native view as given.
/// </summary>
public class EnhancedButton : Button
{
}

namespace SyreRa.Components.Enums;

public enum ShapeType
{
    /// <summary>
    /// Box is the default value for an unset shape.
    /// </summary>
    Box,
    Circle,
    /// <summary>
    /// A rounded shape wider than it is tall, for counts of two digits or more.
    /// </summary>
    Oval,
}

namespace SyreRa.Components.Enums;

public enum ShapeType
{
    /// <summary>
    /// Box is the default value for an unset shape.
    /// </summary>
    Box,
    Circle,
}

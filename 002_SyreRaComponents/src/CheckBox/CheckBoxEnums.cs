/*
 * Two option sets: a design style and a circle-or-rectangle shape.
 */
namespace SyreRa.Components.CheckBox;

public enum Design
{
    Unified,
    Native,
}

public enum Shape
{
    Circle,
    Rectangle,
}

/*
 * Three casing modes; None is zero, so it is the default value.
 */
namespace SyreRa.Components.Converters;

public enum CasingType
{
    None,
    UpperCase,
    LowerCase,
}

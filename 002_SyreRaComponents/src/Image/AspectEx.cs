/*
 * Five image aspect modes; AspectFit is zero, so it is the default value.
 */
namespace SyreRa.Components.Image;

public enum AspectEx
{
    AspectFit,
    AspectFill,
    Fill,
    Uniform,
    None,
}

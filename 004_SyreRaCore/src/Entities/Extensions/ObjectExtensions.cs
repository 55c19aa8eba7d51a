namespace SyreRa.Core.Entities.Extensions;

/// <summary>
/// Null checks that read as words at the call site.
/// </summary>
public static class ObjectExtensions
{
    public static bool IsNull(this object value) => value is null;

    public static bool IsNotNull(this object value) => value is not null;

    /// <summary>
    /// Same as IsNotNull.
    /// </summary>
    public static bool IsAssigned(this object value) => value is not null;

    public static bool IsFalse(this bool value) => !value;
}

namespace Microsoft.Maui.Controls;

/// <summary>
/// Names a constructor parameter that XAML sets as an attribute (CachingStrategy on the list
/// views). MAUI's own attribute of this name is internal to it.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter)]
internal sealed class ParameterAttribute : Attribute
{
    public ParameterAttribute(string name)
    {
        Name = name;
    }

    public string Name { get; }
}

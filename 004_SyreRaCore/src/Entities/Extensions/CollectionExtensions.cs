using System.Collections.ObjectModel;

namespace SyreRa.Core.Entities.Extensions;

/// <summary>
/// Emptiness checks and bulk changes for collections.
/// </summary>
public static class CollectionExtensions
{
    /// <summary>
    /// Null or without items.
    /// </summary>
    public static bool IsEmpty<T>(this IEnumerable<T> source) => source is null || !source.Any();

    /// <summary>
    /// Not null and with at least one item.
    /// </summary>
    public static bool HasItems<T>(this IEnumerable<T> source) => source is not null && source.Any();

    public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
    {
        foreach (var item in items)
            collection.Add(item);
    }

    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
            action(item);
    }

    /// <summary>
    /// The value under key converted to T; a missing key, a null dictionary or a value that does
    /// not convert gives default. Values that came in as text ("12", "true") are converted.
    /// </summary>
    public static T GetValueFromGenericDictionary<T>(this Dictionary<string, object> dictionary, string key)
    {
        if (dictionary is null || key is null || !dictionary.TryGetValue(key, out var value) || value is null)
            return default;

        if (value is T typed)
            return typed;

        try
        {
            return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e) when (e is InvalidCastException or FormatException or OverflowException)
        {
            return default;
        }
    }
}

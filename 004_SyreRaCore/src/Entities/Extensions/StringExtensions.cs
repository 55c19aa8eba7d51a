using System.Globalization;
using Core.Entities.Shared;

namespace SyreRa.Core.Entities.Extensions;

/// <summary>
/// Text checks, file-kind checks by extension, translation lookup and text formatting.
/// </summary>
public static class StringExtensions
{
    private static readonly string[] PdfExtensions = [".pdf"];
    private static readonly string[] DocumentExtensions = [".doc", ".docx", ".txt", ".rtf", ".odt"];
    private static readonly string[] VideoExtensions = [".mp4", ".mov", ".m4v", ".avi", ".wmv", ".3gp", ".mkv", ".webm"];
    private static readonly string[] PresentationExtensions = [".ppt", ".pptx", ".odp"];
    private static readonly string[] SpreadsheetExtensions = [".xls", ".xlsx", ".csv", ".ods"];

    /// <summary>
    /// Null, empty or only white space.
    /// </summary>
    public static bool IsBlank(this string value) => string.IsNullOrWhiteSpace(value);

    /// <summary>
    /// Null or empty; white space counts as content.
    /// </summary>
    public static bool IsEmpty(this string value) => string.IsNullOrEmpty(value);

    /// <summary>
    /// The opposite of IsBlank.
    /// </summary>
    public static bool IsPopulated(this string value) => !string.IsNullOrWhiteSpace(value);

    /// <summary>
    /// The translation of the key in the current culture (empty when there is none).
    /// </summary>
    public static string GetValue(this string key, bool allCaps = false, bool allLower = false) =>
        TranslateHelper.GetValue(CultureInfo.CurrentCulture, key, allCaps, allLower);

    public static bool IsPdfFile(this string fileName) => HasExtension(fileName, PdfExtensions);

    public static bool IsDocumentFile(this string fileName) => HasExtension(fileName, DocumentExtensions);

    public static bool IsVideoFile(this string fileName) => HasExtension(fileName, VideoExtensions);

    public static bool IsPresentationFile(this string fileName) => HasExtension(fileName, PresentationExtensions);

    public static bool IsSpreadsheetFile(this string fileName) => HasExtension(fileName, SpreadsheetExtensions);

    /// <summary>
    /// Replaces length characters from startIndex with replacement; startIndex at or past the end
    /// appends, and a length running past the end replaces up to the end.
    /// </summary>
    public static string GetReplacedString(this string value, int startIndex, string replacement, int length)
    {
        value ??= string.Empty;
        startIndex = Math.Clamp(startIndex, 0, value.Length);
        length = Math.Clamp(length, 0, value.Length - startIndex);
        return value.Remove(startIndex, length).Insert(startIndex, replacement ?? string.Empty);
    }

    private static bool HasExtension(string fileName, string[] extensions)
    {
        if (string.IsNullOrWhiteSpace(fileName))
            return false;

        var extension = Path.GetExtension(fileName.Split('?')[0]);
        return extensions.Contains(extension, StringComparer.OrdinalIgnoreCase);
    }
}

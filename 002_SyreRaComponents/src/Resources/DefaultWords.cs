namespace SyreRa.Core.Entities.Modules.Global;

/// <summary>
/// Translation keys the components look up through TranslateExtension by name.
/// </summary>
public static class DefaultWords
{
    public const string SearchDefaultText = nameof(SearchDefaultText);
}

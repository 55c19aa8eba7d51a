using System.Globalization;
using System.Text.RegularExpressions;
using Core.Entities.Shared;

namespace SyreRa.Tests.Core;

public class TranslateHelperTests
{
    [Fact]
    public void KeysReadTheirTextFromTheResources()
    {
        Assert.Equal("Please try again", TranslateHelper.GetValue(CultureInfo.InvariantCulture, "PleaseTryAgain"));
        Assert.Equal("PLEASE TRY AGAIN", TranslateHelper.GetValue(CultureInfo.InvariantCulture, "PleaseTryAgain", allCaps: true));
    }

    /// <summary>
    /// Every key the code of 001-004 names in a lookup (GetTranslation, GetValue, the XAML
    /// Translate extension) has a text, and one naming its role (a label, text, title, body,
    /// header, blurb or prefix) is more than the key in words.
    /// </summary>
    [Fact]
    public void EveryKeyTheCodeAndTheXamlReadHasAText()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "SyreRa.slnx")))
            root = root.Parent;
        var lookups = new Regex(@"(?:GetTranslation\(|(?:TranslateExtension\.|[^\w.])GetValue\(|TranslateHelper\.GetValue\([^,]+,\s*)""([^""]+)""|""([^""{}]+)""\.GetValue\(|:Translate(?:Extension)? (?:[^}]*Key=)?""?([^,}""]+)");
        var keys = new[] { "001_SyreRa", "002_SyreRaComponents", "003_SyreRaUI", "004_SyreRaCore" }
            .SelectMany(part => Directory.EnumerateFiles(Path.Combine(root.FullName, part), "*.*", SearchOption.AllDirectories))
            .Where(f => (f.EndsWith(".cs") || f.EndsWith(".xaml")) && !f.Contains("/obj/"))
            .SelectMany(f => lookups.Matches(File.ReadAllText(f)))
            .Select(m => (m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value).Trim()).ToHashSet();

        Assert.True(keys.Count > 400, $"{keys.Count} keys found");
        string Words(string key) => Regex.Replace(key, "([a-z0-9])([A-Z])", "$1 $2").Replace('_', ' ').ToLowerInvariant();
        var wanting = keys.Where(k => TranslateHelper.GetValue(CultureInfo.InvariantCulture, k) is var text
            && (text.Length == 0 || Regex.IsMatch(k, ".(Label|Text|Title|Body|Header|Blurb|Prefix)$") && text.ToLowerInvariant() == Words(k)));
        Assert.Empty(wanting);
    }
}

using System.Collections.Generic;

/// <summary>
/// Texts of the loaded language.
/// </summary>
public static class LangXML
{
    public static readonly Dictionary<int, string> labels = new Dictionary<int, string>();

    public static string Label(int id, string fallback)
    {
        string text;
        return labels.TryGetValue(id, out text) ? text : fallback;
    }
}

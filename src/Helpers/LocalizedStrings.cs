/*
 * Looks up strings in the embedded Resources table and formats them with arguments.
 */
using System.Resources;

namespace WindowPilotWinUI.Helpers;

public static class LocalizedStrings
{
    private static readonly ResourceManager Resources = new("WindowPilotWinUI.Strings.Resources", typeof(LocalizedStrings).Assembly);

    /// <summary>
    /// A missing key yields the fallback, or else the key itself.
    /// </summary>
    public static string Get(string key, string? fallback = null) => Resources.GetString(key) ?? fallback ?? key;

    public static string Format(string key, params object[] args) => string.Format(Get(key), args);
}

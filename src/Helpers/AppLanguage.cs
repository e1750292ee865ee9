/*
 * Sets the current and default-thread UI culture from a language code; null or empty keeps the
 * system culture.
 */
using System.Globalization;

namespace WindowPilotWinUI.Helpers;

public static class AppLanguage
{
    public static void ApplyOverride(string? language)
    {
        if (string.IsNullOrEmpty(language)) return;
        CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo(language);
    }
}

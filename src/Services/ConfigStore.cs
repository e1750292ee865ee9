/*
 * Loads config.json from local application data once per instance and exposes its language and
 * presets.
 */
using System.Text.Json;

namespace WindowPilotWinUI.Services;

public record Preset(string Name, int Columns, int Rows);

public class ConfigStore
{
    private readonly Config _config;

    public ConfigStore()
    {
        var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WindowPilot", "config.json");
        // A missing file or a JSON null gives an empty config.
        _config = File.Exists(path) ? JsonSerializer.Deserialize<Config>(File.ReadAllText(path), JsonSerializerOptions.Web) ?? new() : new();
    }

    public string? GetLanguageOverride() => _config.Language;

    /// <summary>
    /// Only an absent presets entry gets the three defaults; an empty list is returned as is.
    /// </summary>
    public List<Preset> GetPresets() => _config.Presets ?? [new("2 x 1", 2, 1), new("3 x 1", 3, 1), new("2 x 2", 2, 2)];

    public static string GetApplicationDir() => AppContext.BaseDirectory;

    private record Config(string? Language = null, List<Preset>? Presets = null);
}

/*
 * Runs the built app as a separate dotnet process with its data folder redirected to a fresh temp
 * directory. The tests check exit codes and combined output for the self-test and autostart
 * commands, plus a direct check of the grid layout.
 */
using System.Diagnostics;
using Windows.Graphics;
using WindowPilotWinUI.Services;
using Xunit;

namespace WindowPilotWinUI.Tests;

public class ProgramTests
{
    private static (int, string) Run(string argument, string? config = null)
    {
        var dataDir = Directory.CreateTempSubdirectory().FullName;
        if (config != null)
        {
            Directory.CreateDirectory(dataDir + "/WindowPilot");
            File.WriteAllText(dataDir + "/WindowPilot/config.json", config);
        }
        var start = new ProcessStartInfo("dotnet", "WindowPilotWinUI.dll " + argument) { RedirectStandardOutput = true, RedirectStandardError = true };
        // On non-Windows systems .NET resolves LocalApplicationData from XDG_DATA_HOME, so
        // ConfigStore reads the config written here.
        start.Environment["XDG_DATA_HOME"] = dataDir;
        using var process = Process.Start(start)!;
        var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
        process.WaitForExit();
        return (process.ExitCode, output.Trim());
    }

    [Fact]
    public void SelfTestPassesOnDefaults() => Assert.Equal((0, ""), Run("--self-test"));

    [Theory]
    [InlineData("de", "Selbsttest fehlgeschlagen: Es sind weniger als drei Vorlagen eingerichtet.")]
    [InlineData("en", "Self-test failed: Fewer than three presets are configured.")]
    public void SelfTestFailsInSavedLanguage(string language, string message) =>
        Assert.Equal((1, message), Run("--self-test", $$"""{"language":"{{language}}","presets":[{"name":"A","columns":1,"rows":1}]}"""));

    [Fact]
    public void InstallAutostartReportsFailure()
    {
        var (exitCode, output) = Run("--install-autostart");
        Assert.Equal(1, exitCode);
        Assert.StartsWith("Autostart could not be changed: ", output);
    }

    [Fact]
    public void GridFillsRowByRowAndLeavesExtraWindowsOut()
    {
        // Nine windows in a 3 x 2 grid yield six cells, each 300/3 by 200/2 = 100 by 100.
        var cells = WindowManager.GetCells(new RectInt32(10, 20, 300, 200), new Preset("3 x 2", 3, 2), 9);
        Assert.Equal(6, cells.Count);
        Assert.Equal(new RectInt32(110, 20, 100, 100), cells[1]);
        // Index 5 is column 2, row 1, giving x = 10 + 200 = 210 and y = 20 + 100 = 120.
        Assert.Equal(new RectInt32(210, 120, 100, 100), cells[5]);
    }
}

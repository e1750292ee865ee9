using Microsoft.UI.Xaml;
using System;
using System.Linq;
using WinRT;
using WindowPilotWinUI.Services;
using WindowPilotWinUI.Helpers;

namespace WindowPilotWinUI;

public static class Program
{
    [STAThread]
    private static int Main(string[] args)
    {
        // Must run before any WinRT or XAML object is created, so C#/WinRT marshaling is in place
        // for everything that follows.
        ComWrappersSupport.InitializeComWrappers();

        try
        {
            // Velopack: sofort beim Start prüfen, ob wir nach einem Update neu gestartet wurden.
            Velopack.VelopackApp.Build().Run();
        }
        catch
        {
            // Velopack-Fehler dürfen den App-Start nie verhindern.
        }

        // Runs before the switches are handled, so self-test and autostart console messages
        // already use the saved language.
        ApplyConfiguredLanguageOverride();

        // Switches are checked in this order; if several are given, only the first match runs and
        // the process exits without opening the interface.
        if (args.Contains("--self-test"))
        {
            return RunSelfTest();
        }

        if (args.Contains("--install-autostart"))
        {
            return RunAutostartInstall();
        }

        if (args.Contains("--remove-autostart"))
        {
            return RunAutostartRemove();
        }

        Application.Start(p =>
        {
            // Installs a dispatcher-backed context on the UI thread so awaits in App resume on
            // that thread.
            var context = new Microsoft.UI.Dispatching.DispatcherQueueSynchronizationContext(
                Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread());

            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            _ = new App();
        });

        // Application.Start blocks until the interface closes, so this exit code is only reached
        // after shutdown.
        return 0;
    }

    /// <summary>
    /// Beim Start wird eine gespeicherte Sprachueberschreibung angewendet.
    /// </summary>
    private static void ApplyConfiguredLanguageOverride()
    {
        try
        {
            var store = new ConfigStore();
            AppLanguage.ApplyOverride(store.GetLanguageOverride());
        }
        catch
        {
            // Sprachdienst nie den App-Start verhindern lassen.
        }
    }

    private static int RunSelfTest()
    {
        try
        {
            var store = new ConfigStore();
            var presets = store.GetPresets();

            // Fewer than three presets counts as a failed self-test, which then exits with code 1.
            if (presets.Count < 3)
            {
                throw new Exception(LocalizedStrings.Get("Program_SelfTest_MissingDefaultPresets", null));
            }

            var windowManager = new WindowManager(Environment.ProcessId);
            if (windowManager.OwnProcessId <= 0)
            {
                throw new Exception(LocalizedStrings.Get("Program_SelfTest_WindowManagerFailed", null));
            }

            return 0;
        }
        catch (Exception exception)
        {
            Console.Error.WriteLine(LocalizedStrings.Format("Program_SelfTest_Failed", exception.Message));
            return 1;
        }
    }

    /// <summary>
    /// Richtet den Autostart ein und gibt das Ergebnis auf der Konsole aus.
    /// </summary>
    private static int RunAutostartInstall()
    {
        // Exit code 0 means success and 1 means failure, so scripts can check the result; the
        // message is printed either way.
        var (success, message) = AutostartService.InstallAutostart();
        Console.WriteLine(message);
        return success ? 0 : 1;
    }

    /// <summary>
    /// Entfernt den Autostart und gibt das Ergebnis auf der Konsole aus.
    /// </summary>
    private static int RunAutostartRemove()
    {
        var (success, message) = AutostartService.RemoveAutostart();
        Console.WriteLine(message);
        return success ? 0 : 1;
    }
}

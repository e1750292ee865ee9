/*
 * Builds a window that lists the saved presets, with an Apply button that tiles other windows
 * through WindowManager and reports the count in a localized message. Closing only hides the
 * window, and the tray controller can reopen it, apply the selected preset with a notification, or
 * exit.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using WindowPilotWinUI.Helpers;
using WindowPilotWinUI.Services;

namespace WindowPilotWinUI;

public class MainWindow : Window
{
    private readonly List<Preset> _presets = new ConfigStore().GetPresets();
    private readonly WindowManager _windowManager = new(Environment.ProcessId);
    private readonly ListView _presetList = new();
    private readonly TrayController _trayController;
    private bool _exiting;

    public MainWindow()
    {
        Title = "Window Pilot";
        foreach (var preset in _presets) _presetList.Items.Add(preset.Name);
        _presetList.SelectedIndex = 0;
        var applyButton = new Button { Content = LocalizedStrings.Get("MainWindow_Apply") };
        applyButton.Click += (_, _) => ApplySelectedPreset();
        Content = new StackPanel { Children = { _presetList, applyButton } };
        // Until ExitApplication sets _exiting, closing is cancelled and the window is hidden, so
        // the app keeps running in the tray.
        AppWindow.Closing += (_, e) =>
        {
            if (_exiting) return;
            e.Cancel = true;
            AppWindow.Hide();
        };
        _trayController = new TrayController(this);
        _trayController.Start();
    }

    public void ShowMainWindow()
    {
        AppWindow.Show();
        Activate();
    }

    public void ApplySelectedPresetFromTray() => _trayController.ShowNotification(ApplySelectedPreset());

    public void ExitApplication()
    {
        _exiting = true;
        _trayController.Dispose();
        Application.Current.Exit();
    }

    private string ApplySelectedPreset()
    {
        // The selected index matches _presets because the list items were added in the same order.
        var preset = _presets[_presetList.SelectedIndex];
        return LocalizedStrings.Format("MainWindow_PresetApplied", preset.Name, _windowManager.ApplyPreset(preset));
    }
}

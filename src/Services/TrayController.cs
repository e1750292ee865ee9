/*
 * Puts a notification-area icon in place for the main window, with a right-click menu (show, apply
 * the selected preset, exit), double-click to show the window, and balloon notifications. Start
 * builds the icon once, and Stop or Dispose tear it down. A later Start then builds a new one.
 * Menu and double-click actions are queued onto the main window's dispatcher instead of running on
 * the thread that raised the event.
 */
using System;
using System.IO;
using H.NotifyIcon;
using H.NotifyIcon.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using WindowPilotWinUI.Helpers;

namespace WindowPilotWinUI.Services
{
    public class TrayController : IDisposable
    {
        private TaskbarIcon? _trayIcon;
        private readonly MainWindow _mainWindow;

        public TrayController(MainWindow mainWindow)
        {
            _mainWindow = mainWindow;
        }

        public void Start()
        {
            // Repeated Start calls do nothing until Stop clears the field.
            if (_trayIcon != null) return;

            _trayIcon = new TaskbarIcon()
            {
                ToolTipText = "Window Pilot",
                NoLeftClickDelay = true
            };

            string iconPath = GetIconPath();
            if (File.Exists(iconPath))
            {
                // If the icon file is missing or fails to load, the icon image is left unset and
                // the error is swallowed.
                try { _trayIcon.Icon = new System.Drawing.Icon(iconPath); } catch { }
            }

            // Create the context menu
            var contextMenu = new MenuFlyout();
            
            var menuShow = new MenuFlyoutItem { Text = LocalizedStrings.Get("TrayController_Show") };
            menuShow.Click += (_, _) => _mainWindow.DispatcherQueue.TryEnqueue(() => _mainWindow.ShowMainWindow());

            var menuApplyPreset = new MenuFlyoutItem { Text = LocalizedStrings.Get("TrayController_ApplySelectedPreset") };
            menuApplyPreset.Click += (_, _) => _mainWindow.DispatcherQueue.TryEnqueue(() => _mainWindow.ApplySelectedPresetFromTray());

            var menuExit = new MenuFlyoutItem { Text = LocalizedStrings.Get("TrayController_Exit") };
            menuExit.Click += (_, _) => _mainWindow.DispatcherQueue.TryEnqueue(() => _mainWindow.ExitApplication());

            contextMenu.Items.Add(menuShow);
            contextMenu.Items.Add(menuApplyPreset);
            contextMenu.Items.Add(new MenuFlyoutSeparator());
            contextMenu.Items.Add(menuExit);

            _trayIcon.ContextFlyout = contextMenu;
            _trayIcon.ContextMenuMode = ContextMenuMode.SecondWindow;
            _trayIcon.DoubleClickCommand = new RelayCommand(() => _mainWindow.DispatcherQueue.TryEnqueue(() => _mainWindow.ShowMainWindow()));

            // Creates the icon now, after its properties and menu are set.
            _trayIcon.ForceCreate();
        }

        public void ShowNotification(string text, string title = "Window Pilot")
        {
            try
            {
                // Does nothing before Start or after Stop, and any failure is ignored.
                _trayIcon?.ShowNotification(title, text);
            }
            catch { }
        }

        public void Stop()
        {
            try { _trayIcon?.Dispose(); } catch { }
            // Clearing the field lets a later Start build a fresh icon.
            _trayIcon = null;
        }

        public void Dispose()
        {
            Stop();
            GC.SuppressFinalize(this);
        }

        private static string GetIconPath()
        {
            string appDir = ConfigStore.GetApplicationDir();
            // Gives the "Assets\app_icon.ico" path under the application directory.
            return Path.Combine(appDir, "Assets", "app_icon.ico");
        }
    }
}

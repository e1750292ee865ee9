// Stand-in for H.NotifyIcon.WinUI's TaskbarIcon, which is not served here: only the members TrayController uses,
// handing the real tray work to H.NotifyIcon's TrayIconWithContextMenu.
using System.Windows.Input;
using H.NotifyIcon.Core;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;

namespace H.NotifyIcon;

public enum ContextMenuMode { SecondWindow }

public class TaskbarIcon : IDisposable
{
    private readonly TrayIconWithContextMenu _trayIcon = new();
    private System.Drawing.Icon? _icon;

    public string ToolTipText { set => _trayIcon.ToolTip = value; }
    public bool NoLeftClickDelay { get; set; }
    public ContextMenuMode ContextMenuMode { get; set; }
    public ICommand? DoubleClickCommand { get; set; }
    public MenuFlyout? ContextFlyout { get; set; }
    // Kept so the icon's handle stays valid.
    public System.Drawing.Icon Icon { set => _trayIcon.Icon = (_icon = value).Handle; }

    public void ForceCreate()
    {
        // The tray runs its own message thread; flyout items are invoked on this, the UI thread.
        var dispatcher = DispatcherQueue.GetForCurrentThread();
        _trayIcon.ContextMenu = new PopupMenu();
        foreach (var item in ContextFlyout?.Items ?? [])
        {
            _trayIcon.ContextMenu.Items.Add(item is MenuFlyoutItem menuItem
                ? new PopupMenuItem(menuItem.Text, (_, _) => dispatcher.TryEnqueue(() => new MenuFlyoutItemAutomationPeer(menuItem).Invoke()))
                : new PopupMenuSeparator());
        }
        _trayIcon.MessageWindow.MouseEventReceived += (_, e) =>
        {
            if (e.MouseEvent == MouseEvent.IconDoubleClick) DoubleClickCommand?.Execute(null);
        };
        _trayIcon.Create();
    }

    public void ShowNotification(string title, string message) => _trayIcon.ShowNotification(title, message);

    public void Dispose() => _trayIcon.Dispose();
}

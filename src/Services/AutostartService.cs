/*
 * Adds or removes a per-user Run registry value holding the quoted executable path, and returns a
 * success flag with a localized message.
 */
using Microsoft.Win32;
using WindowPilotWinUI.Helpers;

namespace WindowPilotWinUI.Services;

public static class AutostartService
{
    private const string ValueName = "WindowPilot";

    public static (bool, string) InstallAutostart() =>
        ChangeAutostart(key => key.SetValue(ValueName, $"\"{Environment.ProcessPath}\""), "AutostartService_Installed");

    public static (bool, string) RemoveAutostart() =>
        ChangeAutostart(key => key.DeleteValue(ValueName, false), "AutostartService_Removed");

    private static (bool, string) ChangeAutostart(Action<RegistryKey> change, string successKey)
    {
        try
        {
            using var key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
            change(key);
            return (true, LocalizedStrings.Get(successKey));
        }
        catch (Exception exception)
        {
            // Any exception, such as denied registry access, becomes a false result carrying its
            // message instead of propagating.
            return (false, LocalizedStrings.Format("AutostartService_Failed", exception.Message));
        }
    }
}

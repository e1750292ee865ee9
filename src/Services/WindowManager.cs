/*
 * Tiles other processes' visible, titled top-level windows over the primary display's work area in
 * a grid, in z-order starting from the topmost. GetCells computes the rectangles, and ApplyPreset
 * pairs windows with them, moves each one and returns how many moves succeeded.
 */
using System.Runtime.InteropServices;
using Microsoft.UI.Windowing;
using Windows.Graphics;

namespace WindowPilotWinUI.Services;

public class WindowManager(int ownProcessId)
{
    public int OwnProcessId { get; } = ownProcessId;

    public int ApplyPreset(Preset preset)
    {
        var windows = new List<nint>();
        // EnumWindows walks the top-level windows in z-order, topmost first.
        EnumWindows((hWnd, _) =>
        {
            GetWindowThreadProcessId(hWnd, out var processId);
            // Skips this app's own windows, hidden windows and untitled ones.
            if (processId != OwnProcessId && IsWindowVisible(hWnd) && GetWindowTextLength(hWnd) > 0) windows.Add(hWnd);
            // Returning true keeps the enumeration going.
            return true;
        }, 0);

        var placed = 0;
        // Zip stops at the shorter list, so windows beyond the grid stay where they are.
        foreach (var (hWnd, cell) in windows.Zip(GetCells(DisplayArea.Primary.WorkArea, preset, windows.Count)))
        {
            if (SetWindowPos(hWnd, 0, cell.X, cell.Y, cell.Width, cell.Height, 0x14)) placed++; // SWP_NOZORDER | SWP_NOACTIVATE
        }
        return placed;
    }

    // Row by row; windows past the grid get no cell.
    public static List<RectInt32> GetCells(RectInt32 area, Preset preset, int windowCount)
    {
        // Integer division drops leftover pixels: a 1001-wide area with 3 columns gives 333-wide
        // cells.
        var (width, height) = (area.Width / preset.Columns, area.Height / preset.Rows);
        // Cell i sits in column i % Columns and row i / Columns.
        return Enumerable.Range(0, Math.Min(windowCount, preset.Columns * preset.Rows))
            .Select(i => new RectInt32(area.X + i % preset.Columns * width, area.Y + i / preset.Columns * height, width, height)).ToList();
    }

    private delegate bool EnumWindowsProc(nint hWnd, nint lParam);

    [DllImport("user32.dll")] private static extern bool EnumWindows(EnumWindowsProc callback, nint lParam);
    [DllImport("user32.dll")] private static extern bool IsWindowVisible(nint hWnd);
    [DllImport("user32.dll", CharSet = CharSet.Unicode)] private static extern int GetWindowTextLength(nint hWnd);
    [DllImport("user32.dll")] private static extern uint GetWindowThreadProcessId(nint hWnd, out int processId);
    [DllImport("user32.dll")] private static extern bool SetWindowPos(nint hWnd, nint insertAfter, int x, int y, int width, int height, uint flags);
}

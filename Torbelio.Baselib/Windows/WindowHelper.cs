using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;

namespace Torbelio.Baselib.Windows;

public static class WindowHelper
{
    /// <summary>
    /// The classic desktop lifetime's main window, or null.
    /// </summary>
    public static Window? GetMainWindow() =>
        (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow;
}

/*
 * Shows a modal yes/no question over the main window. Each button closes the window with its
 * answer, and that answer becomes the result of the returned task.
 */
using System;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;

namespace Torbelio.Baselib.Windows;

public static class MessageBox
{
    /// <summary>
    /// A modal question owned by the main window: 确定 gives true; 取消, or closing the window, false.
    /// </summary>
    public static Task<bool> Confirm(string message, string title)
    {
        // Outside a classic desktop lifetime, or before MainWindow is set, the call throws at once
        // rather than returning a faulted task.
        var owner = WindowHelper.GetMainWindow() ?? throw new InvalidOperationException("主窗口未初始化");
        var window = new Window
        {
            Title = title,
            SizeToContent = SizeToContent.WidthAndHeight,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };

        Button Answer(string text, bool result)
        {
            var button = new Button { Content = text };
            // Close(result) completes the task from ShowDialog with this button's value.
            button.Click += (_, _) => window.Close(result);
            return button;
        }

        // The message sits above a right-aligned row holding 确定 then 取消.
        window.Content = new StackPanel
        {
            Margin = new Thickness(16),
            Spacing = 12,
            Children =
            {
                new TextBlock { Text = message },
                new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Spacing = 8,
                    Children = { Answer("确定", true), Answer("取消", false) }
                }
            }
        };
        return window.ShowDialog<bool>(owner);
    }
}

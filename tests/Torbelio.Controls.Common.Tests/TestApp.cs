/*
 * Sets up a headless Avalonia application with the Fluent theme and a classic desktop lifetime for
 * the test assembly, plus helpers that drive it. Tests wrap their work in WithMainWindow, which
 * installs a shown window as the lifetime's main window. Dialog and Click run pending dispatcher
 * jobs before returning, and Listen gathers messages from the shared dispatcher.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.ReactiveUI;
using Avalonia.Themes.Fluent;
using Avalonia.Threading;
using Torbelio.Baselib.Messaging.Core.Broadcast;

[assembly: AvaloniaTestApplication(typeof(Torbelio.Controls.Common.Tests.TestApp))]
// The tests share MessageDispatcher.Current and the main window, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torbelio.Controls.Common.Tests;

public class TestApp : Application
{
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<TestApp>().UseHeadless(new AvaloniaHeadlessPlatformOptions()).UseReactiveUI();

    public override void Initialize() => Styles.Add(new FluentTheme());

    public override void RegisterServices()
    {
        // Set here so that the cast in WithMainWindow succeeds; any other lifetime type would make
        // that cast throw.
        ApplicationLifetime = new ClassicDesktopStyleApplicationLifetime();
        base.RegisterServices();
    }
}

internal static class Ui
{
    /// <summary>Runs the body with a shown main window, and leaves none behind.</summary>
    public static async Task WithMainWindow(Func<Window, Task> body)
    {
        var desktop = (ClassicDesktopStyleApplicationLifetime)Application.Current!.ApplicationLifetime!;
        var main = new Window();
        main.Show();
        desktop.MainWindow = main;
        try { await body(main); }
        finally
        {
            desktop.MainWindow = null;
            main.Close();
        }
    }

    public static Window Dialog(Window owner)
    {
        // Pending jobs run first so that a dialog opened through the dispatcher exists; Single
        // throws unless the owner has exactly one owned window.
        Dispatcher.UIThread.RunJobs();
        return owner.OwnedWindows.Single();
    }

    public static void Click(Window window, string content)
    {
        // Single throws if no button, or more than one, has content equal to this string.
        window.GetLogicalDescendants().OfType<Button>().Single(b => Equals(b.Content, content))
            .RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        Dispatcher.UIThread.RunJobs();
    }

    public static List<T> Listen<T>()
    {
        var messages = new List<T>();
        // The returned list keeps filling as messages arrive after this call.
        MessageDispatcher.Current.Listen<T>().Subscribe(messages.Add);
        return messages;
    }
}

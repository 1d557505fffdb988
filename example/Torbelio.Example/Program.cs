/*
 * Runs a small desktop demo of the common controls. Its main window has buttons for login, help,
 * exit, optics detection and template extraction, plus a status text. The app listens on
 * MessageDispatcher.Current for notices, exit requests and login results, and SignInStub answers
 * each login request with a successful Operator login. The optics dialog captures through
 * SyntheticCamera, and the extract dialog edits a generated tray image. Each dialog's result, or
 * its cancellation, is written to the status text.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.ReactiveUI;
using Avalonia.Themes.Fluent;
using ReactiveUI;
using Splat;
using Torbelio.Baselib.Messaging.Core.Broadcast;
using Torbelio.Baselib.Messaging.Messages.System;
using Torbelio.Baselib.Model.TrayInfo;
using Torbelio.Controls.Common.Factories;
using Torbelio.Controls.Common.Fetcher;
using Torbelio.Controls.Common.ViewModels.Common;
using Torbelio.Controls.Common.ViewModels.Optics;
using Torbelio.Controls.Common.ViewModels.TrayTemplates;
using Torbelio.Controls.Common.Views;
using Torbelio.Stubs;

namespace Torbelio.Example;

public class App : Application
{
    public override void Initialize()
    {
        Styles.Add(new FluentTheme());
        // Registers the window activation fetcher with Splat so ReactiveUI can use it to track
        // when windows are active.
        Locator.CurrentMutable.RegisterConstant(new GenericWindowActivationFetcher(), typeof(IActivationForViewFetcher));
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // The cast holds because Main starts the app with StartWithClassicDesktopLifetime.
        var desktop = (IClassicDesktopStyleApplicationLifetime)ApplicationLifetime!;
        var titleBar = new TitleBarViewModel();
        var status = new TextBlock();
        var optics = new OpticalDetectWindowFactory(new OpticalDetectViewModel(new SyntheticCamera()),
            () => new OpticalDetectWindow());
        var extract = new TemplateExtractWindowFactory(new TemplateExtractViewModel(), () => new TemplateExtractWindow());
        // A 64 x 48 grey ramp, with the template's ROI at (8, 8).
        var tray = new TemplateInfo
        {
            Image = Enumerable.Range(0, 64 * 48).Select(i => (byte)(i % 64 * 4)).ToArray(),
            Width = 64, Height = 48, RoiX = 8, RoiY = 8, RoiWidth = 16, RoiHeight = 16
        };

        var dispatcher = MessageDispatcher.Current;
        // A notice shows as its level name and text, so NoticeMessage.Info("x") shows "Info: x".
        dispatcher.Listen<NoticeMessage>().Subscribe(n => status.Text = $"{n.Level}: {n.Text}");
        // Any SystemOperationMessage shuts the app down whatever its Operation; Exit is the only
        // value.
        dispatcher.Listen<SystemOperationMessage>().Subscribe(_ => desktop.Shutdown());
        dispatcher.Listen<LoginResultMessage>().Subscribe(titleBar.OnLoggedIn);
        // The constructor subscribes to the static dispatcher, and that subscription stays after
        // the instance is discarded. Each login request is then answered and reaches
        // titleBar.OnLoggedIn.
        _ = new SignInStub();

        var opticsButton = new Button { Content = "光学检测" };
        // Opens optics for camera 1 with exposure 5000, distance 100 and target mean 128; a null
        // result reads as cancelled.
        opticsButton.Click += async (_, _) => status.Text = await optics.ShowOpticsAsync(1, 5000, 100, 128) is { } m
            ? $"曝光 {m.ExposureTime}, 距离 {m.Distance}, 目标均值 {m.TargetMean}"
            : "光学检测: 取消";
        var extractButton = new Button { Content = "模板提取" };
        // Only a result that carries a Template is reported; the preset 16 x 16 ROI would give 256
        // bytes.
        extractButton.Click += async (_, _) => status.Text = await extract.ShowDialogAsync(tray) is { Template: { } t } r
            ? $"模板 ({r.RoiX}, {r.RoiY}) {r.RoiWidth} x {r.RoiHeight}: {t.Length} 字节"
            : "模板提取: 取消";

        desktop.MainWindow = new Window
        {
            Title = "Torbelio.Controls.Common", Width = 640, Height = 240,
            Content = new WrapPanel
            {
                Margin = new Thickness(16),
                Children =
                {
                    new Button { Content = "登录", Command = titleBar.RequestLoginCommand },
                    new Button { Content = "帮助", Command = titleBar.HelpCommand },
                    new Button { Content = "退出", Command = titleBar.ExitCommand },
                    opticsButton, extractButton, status
                }
            }
        };
        base.OnFrameworkInitializationCompleted();
    }
}

public static class Program
{
    [STAThread]
    public static void Main(string[] args) =>
        AppBuilder.Configure<App>().UsePlatformDetect().UseReactiveUI().StartWithClassicDesktopLifetime(args);
}

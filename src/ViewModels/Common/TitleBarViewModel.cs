/*
 * Backs the title bar with reactive properties for the display text, the current role and the
 * login state, plus login, help and exit commands. The commands do not act directly. They send
 * messages through the current message dispatcher, so the login window, notices and shutdown are
 * handled elsewhere. Login results come back through OnLoggedIn, which updates the state on the UI
 * thread.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using Torbelio.Baselib.Enums.System;
using Torbelio.Baselib.Enums.User;
using Torbelio.Baselib.Messaging.Core.Broadcast;
using Torbelio.Baselib.Messaging.Messages.System;
using Torbelio.Baselib.Windows;
using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace Torbelio.Controls.Common.ViewModels.Common;

/// <summary>
///     标题栏视图模型（顶部工具栏）
///     该视图模型用于管理应用程序标题栏上显示的系统信息、用户登录状态、
///     以及相关的命令（如退出、帮助等）。
/// </summary>
public partial class TitleBarViewModel : ReactiveObject
{
    [Reactive] private string? _company = "示例公司";
    [Reactive] private string? _device = "镜片质检机";

    [Reactive] private bool _isLoggedIn;

    [Reactive] private string? _product;

    [Reactive] private RoleType _user = RoleType.Operator;

    public TitleBarViewModel()
    {
        InitializeCommands();
    }

    public ReactiveCommand<Unit, Unit> RequestLoginCommand { get; set; }
    public ReactiveCommand<Unit, Unit> ExitCommand { get; set; }

    public ReactiveCommand<Unit, Unit> HelpCommand { get; set; }

    public void OnLoggedIn(LoginResultMessage msg)
    {
        // The update is posted to the UI thread, so the property changes that bindings observe
        // happen there no matter which thread delivers the message.
        Dispatcher.UIThread.Post(() =>
        {
            // A null user keeps the current role. Any result other than Success marks the title
            // bar as logged out.
            User = msg.User ?? User;
            IsLoggedIn = msg.Result == LoginResult.Success;
        });
    }

    private void InitializeCommands()
    {
        RequestLoginCommand = ReactiveCommand.CreateFromTask(async () =>
        {
            // There are three outcomes. When logged out, Login is sent. When logged in and the
            // user confirms, IsLoggedIn is cleared and ReLogin is sent. When logged in and the
            // user declines, no message is sent.
            LoginAction? action = null;
            if (!IsLoggedIn)
                action = LoginAction.Login;
            else if (await MessageBox.Confirm("您是否决定退出当前登录状态", "请确认"))
            {
                IsLoggedIn = false;
                action = LoginAction.ReLogin;
            }

            if (action is not null)
                MessageDispatcher.Current.Send(new LoginWindowMessage((LoginAction)action));
        }, Observable.Return(true).ObserveOn(AvaloniaScheduler.Instance), AvaloniaScheduler.Instance);
        // Exceptions from the login task are turned into error notices that are sent through the
        // dispatcher.
        RequestLoginCommand.ThrownExceptions.Subscribe(ex =>
            MessageDispatcher.Current.Send(NoticeMessage.Error($"RequestLoginCommand 异常: {ex.Message}")));

        HelpCommand = ReactiveCommand.Create(() =>
        {
            MessageDispatcher.Current.Send(NoticeMessage.Info("帮助功能暂未实现"));
        });
        ExitCommand = ReactiveCommand.Create(() =>
        {
            MessageDispatcher.Current.Send(new SystemOperationMessage(SystemOperation.Exit));
        });
    }
}

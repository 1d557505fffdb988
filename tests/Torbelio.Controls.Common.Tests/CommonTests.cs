/*
 * Tests pieces of the common controls on the Avalonia UI thread: the window activation fetcher,
 * camera viewer lookup, system info editing, and the title bar's login, help and exit. The title
 * bar tests check the messages the commands send and how login results change its state.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using Torbelio.Baselib.Config.Common;
using Torbelio.Baselib.Enums.Common;
using Torbelio.Baselib.Enums.System;
using Torbelio.Baselib.Enums.User;
using Torbelio.Baselib.Messaging.Messages.System;
using Torbelio.Controls.Common.Factories;
using Torbelio.Controls.Common.Fetcher;
using Torbelio.Controls.Common.ViewModels.Common;

namespace Torbelio.Controls.Common.Tests;

public class CommonTests
{
    [AvaloniaFact]
    public void Activation_fetcher_follows_windows()
    {
        var fetcher = new GenericWindowActivationFetcher();
        // The fetcher is expected to score a ReactiveWindow 10 and a UserControl 0.
        Assert.Equal(10, fetcher.GetAffinityForView(typeof(ReactiveWindow<object>)));
        Assert.Equal(0, fetcher.GetAffinityForView(typeof(UserControl)));

        var window = new ReactiveWindow<object>();
        window.Show();
        var values = new List<bool>();
        using var subscription = fetcher.GetActivationForView(window).Subscribe(values.Add);
        // One value is expected at once on subscribing, equal to the window's current IsActive.
        // Closing must then push at least one more value, ending with false.
        Assert.Equal([window.IsActive], values);
        window.Close();
        Assert.True(values.Count > 1);
        Assert.False(values[^1]);
    }

    [AvaloniaFact]
    public void Camera_viewers_have_ids_from_one_and_fall_back_to_the_first()
    {
        var factory = new CameraViewerViewModelFactory(3, "x", "y");
        // Ids run from 1 up to the count of 3, and the unknown id 9 falls back to camera 1.
        Assert.Equal([1, 2, 3], factory.Cameras.Select(c => c.CameraId));
        Assert.Equal(2, factory.GetByCameraId(2).CameraId);
        Assert.Equal(1, factory.GetByCameraId(9).CameraId);
    }

    [AvaloniaFact]
    public void System_info_comes_back_as_loaded_and_edited()
    {
        var given = new SystemInfo
            { SaveImageType = SaveImageType.None, ImageRoot = "/img", WorkstationCount = 2, MinDefectSize = 12.5 };
        var vm = new SystemInfoViewModel(given);
        var loaded = vm.GetSystemInfo();
        Assert.Equal((SaveImageType.None, "/img", 2, 12.5),
            (loaded.SaveImageType, loaded.ImageRoot, loaded.WorkstationCount, loaded.MinDefectSize));

        vm.SaveImageType = SaveImageType.AllImages;
        // A null image root is expected to come back as an empty string.
        vm.ImageRoot = null;
        vm.WorkstationCount = 6;
        vm.MinDefectSize = 40;
        var edited = vm.GetSystemInfo();
        Assert.Equal((SaveImageType.AllImages, "", 6, 40.0),
            (edited.SaveImageType, edited.ImageRoot, edited.WorkstationCount, edited.MinDefectSize));
        // The given SystemInfo keeps 12.5, so editing must not write into the object the view
        // model was built from.
        Assert.Equal(12.5, given.MinDefectSize);
        // The expected order is the declaration order of SaveImageType's fields, the order
        // Enumeration.All yields.
        Assert.Equal([SaveImageType.None, SaveImageType.Defects, SaveImageType.AllImages],
            SystemInfoViewModel.SaveImageTypes);
    }

    [AvaloniaFact]
    public async Task Title_bar_logs_in_and_sends_help_and_exit()
    {
        var logins = Ui.Listen<LoginWindowMessage>();
        var notices = Ui.Listen<NoticeMessage>();
        var operations = Ui.Listen<SystemOperationMessage>();
        var vm = new TitleBarViewModel();

        // When not logged in, the request is expected to go out straight away as Login, with no
        // question asked.
        await vm.RequestLoginCommand.Execute();
        Assert.Equal([new LoginWindowMessage(LoginAction.Login)], logins);

        vm.OnLoggedIn(new LoginResultMessage(LoginResult.Success, RoleType.Engineer));
        // Queued UI-thread jobs run first, so the checks see the outcome of OnLoggedIn.
        Dispatcher.UIThread.RunJobs();
        Assert.True(vm.IsLoggedIn);
        Assert.Equal(RoleType.Engineer, vm.User);
        vm.OnLoggedIn(new LoginResultMessage(LoginResult.Failed, null));
        Dispatcher.UIThread.RunJobs();
        Assert.False(vm.IsLoggedIn);
        // A failed login clears IsLoggedIn but keeps the last user.
        Assert.Equal(RoleType.Engineer, vm.User);

        await vm.HelpCommand.Execute();
        await vm.ExitCommand.Execute();
        // Help is expected to send exactly one Info notice, and Exit one Exit operation.
        Assert.Equal(NoticeLevel.Info, Assert.Single(notices).Level);
        Assert.Equal([new SystemOperationMessage(SystemOperation.Exit)], operations);
    }

    [AvaloniaFact]
    public Task Logged_in_title_bar_asks_before_relogin() => Ui.WithMainWindow(async main =>
    {
        var logins = Ui.Listen<LoginWindowMessage>();
        // When already logged in, a login request first asks a question in a dialog owned by the
        // main window.
        var vm = new TitleBarViewModel { IsLoggedIn = true };

        var run = vm.RequestLoginCommand.Execute().ToTask();
        // Cancelling the question must send nothing and leave the session logged in.
        Ui.Click(Ui.Dialog(main), "取消");
        await run;
        Assert.Empty(logins);
        Assert.True(vm.IsLoggedIn);

        run = vm.RequestLoginCommand.Execute().ToTask();
        // Confirming must send ReLogin and log out.
        Ui.Click(Ui.Dialog(main), "确定");
        await run;
        Assert.Equal([new LoginWindowMessage(LoginAction.ReLogin)], logins);
        Assert.False(vm.IsLoggedIn);
    });
}

// Stand-in for the host app's login window and user store: every LoginWindowMessage is answered at once
// with LoginResultMessage(Success, Operator) through the MessageDispatcher.
using System;
using Torbelio.Baselib.Enums.User;
using Torbelio.Baselib.Messaging.Core.Broadcast;
using Torbelio.Baselib.Messaging.Messages.System;

namespace Torbelio.Stubs;

public sealed class SignInStub
{
    public SignInStub() => MessageDispatcher.Current.Listen<LoginWindowMessage>()
        .Subscribe(_ => MessageDispatcher.Current.Send(new LoginResultMessage(LoginResult.Success, RoleType.Operator)));
}

/*
 * Defines the messages for login requests, login results, system operations and notices. User may
 * be null, as with a failed login. Info and Error are shortcuts that build notices.
 */
using Torbelio.Baselib.Enums.System;
using Torbelio.Baselib.Enums.User;

namespace Torbelio.Baselib.Messaging.Messages.System;

public record LoginWindowMessage(LoginAction Action);

public record LoginResultMessage(LoginResult Result, RoleType? User);

public record SystemOperationMessage(SystemOperation Operation);

public enum NoticeLevel { Info, Error }

public record NoticeMessage(NoticeLevel Level, string Text)
{
    public static NoticeMessage Info(string text) => new(NoticeLevel.Info, text);
    public static NoticeMessage Error(string text) => new(NoticeLevel.Error, text);
}

using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Torbelio.Baselib.Messaging.Core.Broadcast;

// The application-wide message bus: a sent message reaches every listener of its type at once.
public sealed class MessageDispatcher
{
    private readonly Subject<object> _messages = new();

    public static MessageDispatcher Current { get; } = new();

    public void Send(object message) => _messages.OnNext(message);

    public IObservable<T> Listen<T>() => _messages.OfType<T>();
}

/*
 * Tells ReactiveUI when a window view counts as activated. For a window it returns a boolean
 * stream that starts with the window's current active state. The stream emits true on each
 * Activated event and false on each Deactivated or Closed event. The three event streams are
 * merged, so the most recent event decides the state.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Avalonia.Controls;
using ReactiveUI;

namespace Torbelio.Controls.Common.Fetcher;

public class GenericWindowActivationFetcher : IActivationForViewFetcher
{
    /// <summary>
    /// Any type that is not a Window gets affinity 0, so this fetcher is not picked for that type.
    /// </summary>
    public int GetAffinityForView(Type view)
    {
        // 只处理 Window 或 ReactiveWindow<T>
        if (!typeof(Window).IsAssignableFrom(view))
            return 0;

        // 返回大于系统默认 Affinity (<10) 的值
        return 10;
    }

    public IObservable<bool> GetActivationForView(IActivatableView? view)
    {
        // A view that is not a Window reports a single false and the stream completes.
        if (view is not Window window)
            return Observable.Return(false);

        // StartWith emits IsActive before any event, so a window that is already active when
        // subscribed counts as active at once.
        return GetWindowActivatedObservable(window)
            .Merge(GetWindowDeactivatedObservable(window))
            .Merge(GetWindowClosedObservable(window))
            .StartWith(window.IsActive);
    }

    private IObservable<bool> GetWindowActivatedObservable(Window window)
    {
        // Each subscription attaches its own handler and detaches it on disposal, so the handler
        // does not outlive the subscription.
        return Observable
            .FromEventPattern<EventHandler, EventArgs>(
                h => window.Activated += h,
                h => window.Activated -= h)
            .Select(_ => true);
    }

    private IObservable<bool> GetWindowDeactivatedObservable(Window window)
    {
        return Observable
            .FromEventPattern<EventHandler, EventArgs>(
                h => window.Deactivated += h,
                h => window.Deactivated -= h)
            .Select(_ => false);
    }

    private IObservable<bool> GetWindowClosedObservable(Window window)
    {
        return Observable
            .FromEventPattern<EventHandler, EventArgs>(
                h => window.Closed += h,
                h => window.Closed -= h)
            .Select(_ => false);
    }
}

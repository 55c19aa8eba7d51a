using Microsoft.Maui.Dispatching;

namespace SyreRa.Tests.Scheduler;

/// <summary>
/// Runs dispatched work at once on the calling thread, so bound values change inside the test.
/// </summary>
sealed class TestDispatcher : IDispatcher, IDispatcherProvider
{
    public static void Install() => DispatcherProvider.SetCurrent(new TestDispatcher());

    public bool IsDispatchRequired => false;

    public IDispatcher GetForCurrentThread() => this;

    public bool Dispatch(Action action)
    {
        action();
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action) => Dispatch(action);

    public IDispatcherTimer CreateTimer() => throw new NotSupportedException("The scheduler tests start no timers.");
}

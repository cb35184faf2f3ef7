// Stand-in for the phone's UI thread: one thread that runs queued work in order, as MAUI's
// dispatcher, as MainThread's implementation and as the SynchronizationContext of that thread.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace FENVOVEL.Host;

public sealed class MainLoop : SynchronizationContext, IDispatcher, IDispatcherProvider, IDisposable
{
    private readonly BlockingCollection<Action> _queue = new();
    private readonly Thread _thread;
    private int _pending;

    public MainLoop()
    {
        _thread = new Thread(Run) { IsBackground = true, Name = "Main" };
        _thread.Start();
    }

    /// <summary>Unhandled exceptions of queued work, as the platform would report them.</summary>
    public event Action<Exception> UnhandledException;

    public bool IsMainThread => Thread.CurrentThread == _thread;

    public bool IsDispatchRequired => !IsMainThread;

    public IDispatcher GetForCurrentThread() => this;

    public bool Dispatch(Action action)
    {
        Interlocked.Increment(ref _pending);
        try
        {
            _queue.Add(action);
            return true;
        }
        catch (InvalidOperationException)
        {
            // The app has closed: work that arrives late (a timer or a download finishing) is dropped.
            Interlocked.Decrement(ref _pending);
            return false;
        }
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Interlocked.Increment(ref _pending);
        Task.Delay(delay).ContinueWith(_ => { _queue.Add(action); });
        return true;
    }

    public IDispatcherTimer CreateTimer() => new Timer(this);

    public override void Post(SendOrPostCallback d, object state) => Dispatch(() => d(state));

    public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

    /// <summary>Runs the work on the main thread and waits for it.</summary>
    public T Invoke<T>(Func<T> func)
    {
        if (IsMainThread)
        {
            return func();
        }
        var result = new TaskCompletionSource<T>();
        Dispatch(() =>
        {
            try { result.SetResult(func()); }
            catch (Exception ex) { result.SetException(ex); }
        });
        return result.Task.GetAwaiter().GetResult();
    }

    public void Invoke(Action action) => Invoke(() => { action(); return true; });

    /// <summary>Runs the asynchronous work on the main thread and waits for it to finish.</summary>
    public T InvokeAsync<T>(Func<Task<T>> func) => Invoke(func).GetAwaiter().GetResult();

    public void InvokeAsync(Func<Task> func) => Invoke(func).GetAwaiter().GetResult();

    /// <summary>
    /// Waits until the queue has been empty for the given quiet time, or the timeout passed: the
    /// app has settled. Returns false on timeout.
    /// </summary>
    public bool WaitForIdle(TimeSpan timeout, TimeSpan? quiet = null)
    {
        var quietTime = quiet ?? TimeSpan.FromMilliseconds(300);
        var end = DateTime.UtcNow + timeout;
        var idleSince = DateTime.UtcNow;
        while (DateTime.UtcNow < end)
        {
            if (Volatile.Read(ref _pending) > 0)
            {
                idleSince = DateTime.UtcNow;
            }
            else if (DateTime.UtcNow - idleSince >= quietTime)
            {
                return true;
            }
            Thread.Sleep(20);
        }
        return false;
    }

    private void Run()
    {
        SetSynchronizationContext(this);
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                UnhandledException?.Invoke(ex);
            }
            finally
            {
                Interlocked.Decrement(ref _pending);
            }
        }
    }

    public void Dispose() => _queue.CompleteAdding();

    private sealed class Timer(MainLoop loop) : IDispatcherTimer
    {
        private System.Threading.Timer _timer;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            _timer = new System.Threading.Timer(_ => loop.Dispatch(() =>
            {
                Tick?.Invoke(this, EventArgs.Empty);
                if (!IsRepeating) Stop();
            }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}

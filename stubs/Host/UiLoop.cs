// Part of the phone stand-in: the UI thread, one thread whose SynchronizationContext runs posted work and timers in order.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs
{
    /// <summary>
    /// The phone's main thread. Work posted to it (awaits' continuations, BeginInvokeOnMainThread) runs in order;
    /// Device.StartTimer callbacks run on it when due. It counts async void methods still running
    /// (AsyncVoidMethodBuilder calls OperationStarted/OperationCompleted) so the host can tell when the app is idle.
    /// </summary>
    public sealed class UiLoop : SynchronizationContext, IDisposable
    {
        private sealed class TimerItem
        {
            public DateTime Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
        }

        private readonly object _gate = new object();
        private readonly Queue<Action> _queue = new Queue<Action>();
        private readonly List<TimerItem> _timers = new List<TimerItem>();
        private readonly Thread _thread;
        private bool _running = true;
        private bool _busy;
        private int _operations;

        /// <summary>An exception that escaped posted work or a timer (on a phone, a crash).</summary>
        public event Action<Exception> UnhandledException;

        public UiLoop()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool IsUiThread => Thread.CurrentThread == _thread;

        /// <summary>Async void methods started on this thread and not finished yet.</summary>
        public int Operations => Volatile.Read(ref _operations);

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsUiThread) d(state); else Invoke(() => d(state));
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        public void Enqueue(Action action)
        {
            lock (_gate)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_gate);
            }
        }

        /// <summary>Device.StartTimer: the callback runs on this thread every interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (_gate)
            {
                _timers.Add(new TimerItem { Due = DateTime.UtcNow + interval, Interval = interval, Callback = callback });
                Monitor.PulseAll(_gate);
            }
        }

        /// <summary>Runs the function on this thread and waits for its result; exceptions come back to the caller.</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsUiThread) return func();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Enqueue(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception e) { done.SetException(e); }
            });
            // A UI thread blocked for a minute is an app hang (Android's "not responding").
            if (!((IAsyncResult)done.Task).AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(1)))
                throw new TimeoutException("the UI thread has not answered for a minute: the app hangs");
            return done.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action action) => Invoke(() => { action(); return 0; });

        /// <summary>True when nothing is queued or running and at most the given number of async void methods are pending.</summary>
        public bool IsQuiet(int allowedOperations)
        {
            lock (_gate)
                return _queue.Count == 0 && !_busy && Operations <= allowedOperations && HttpWatch.InFlight <= 0;
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action next = null;
                lock (_gate)
                {
                    while (next == null)
                    {
                        if (!_running) return;
                        if (_queue.Count > 0)
                        {
                            next = _queue.Dequeue();
                            break;
                        }
                        TimerItem first = null;
                        foreach (var t in _timers)
                            if (first == null || t.Due < first.Due) first = t;
                        DateTime now = DateTime.UtcNow;
                        if (first != null && first.Due <= now)
                        {
                            _timers.Remove(first);
                            next = () => FireTimer(first);
                            break;
                        }
                        int wait = first == null ? Timeout.Infinite : Math.Max(1, (int)Math.Ceiling((first.Due - now).TotalMilliseconds));
                        Monitor.Wait(_gate, wait);
                    }
                    _busy = true;
                }
                try { next(); }
                catch (Exception e) { UnhandledException?.Invoke(e); }
                finally { lock (_gate) _busy = false; }
            }
        }

        private void FireTimer(TimerItem timer)
        {
            if (!timer.Callback()) return;
            lock (_gate)
            {
                timer.Due = DateTime.UtcNow + timer.Interval;
                _timers.Add(timer);
            }
        }

        public void Dispose()
        {
            lock (_gate)
            {
                _running = false;
                _queue.Clear();
                _timers.Clear();
                Monitor.PulseAll(_gate);
            }
            if (!IsUiThread) _thread.Join(TimeSpan.FromSeconds(5));
        }
    }

    /// <summary>Counts HttpClient requests in flight (through the HttpHandlerDiagnosticListener events).</summary>
    internal sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        private static int s_inFlight;
        private static IDisposable s_subscription;

        public static int InFlight => Volatile.Read(ref s_inFlight);

        public static void Install()
        {
            if (s_subscription == null) s_subscription = DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this);
        }

        void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref s_inFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref s_inFlight);
        }

        void IObserver<DiagnosticListener>.OnCompleted() { }
        void IObserver<DiagnosticListener>.OnError(Exception error) { }
        void IObserver<KeyValuePair<string, object>>.OnCompleted() { }
        void IObserver<KeyValuePair<string, object>>.OnError(Exception error) { }
    }
}

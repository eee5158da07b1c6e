// Stand-in for the device itself (not an Android API): its screen output, the user's answers to
// open dialogs and prompts, the app-data folder and the main (UI) thread. The device shell sets
// these up and drives them; the other stand-ins print and ask through them.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace StandIn
{
    public static class Device
    {
        private static readonly object Gate = new object();
        private static readonly Queue<(string What, TaskCompletionSource<string> Answer)> Questions =
            new Queue<(string, TaskCompletionSource<string>)>();

        /// <summary>Where the device writes what the user would see.</summary>
        public static Action<string> Output { get; set; } = Console.WriteLine;

        /// <summary>The app's private data folder (preferences, secure storage).</summary>
        public static string AppDataFolder { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, ".device");

        public static MainLoop Main { get; } = new MainLoop();

        /// <summary>Whether a fingerprint is enrolled on the sensor (the shell's "finger" command).</summary>
        public static bool FingerprintEnrolled { get; set; } = true;

        /// <summary>The app's AndroidManifest.xml as shipped in the build output.</summary>
        public static string ManifestPath { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");

        public static void Print(string line) => Output(line);

        /// <summary>
        /// Shows a modal question (a dialog or prompt); the task ends with the next line the user
        /// types. The continuation runs on the main thread.
        /// </summary>
        public static Task<string> AskAsync(string what)
        {
            var answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (Gate)
                Questions.Enqueue((what, answer));
            Print(what);
            return answer.Task;
        }

        /// <summary>The question waiting for the user, or null.</summary>
        public static string PendingQuestion
        {
            get { lock (Gate) return Questions.Count > 0 ? Questions.Peek().What : null; }
        }

        /// <summary>Hands the line to the open question; false when none is open.</summary>
        public static bool TryAnswer(string line)
        {
            TaskCompletionSource<string> answer;
            lock (Gate)
            {
                if (Questions.Count == 0)
                    return false;
                answer = Questions.Dequeue().Answer;
            }
            answer.SetResult(line);
            return true;
        }
    }

    /// <summary>
    /// The main thread: one thread running posted work in order, as Android's main looper does.
    /// It counts the async void methods started on it, so the shell can wait until the app is idle.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext
    {
        private readonly BlockingQueue _queue = new BlockingQueue();
        private int _running;
        private static readonly System.Diagnostics.Stopwatch Clock = System.Diagnostics.Stopwatch.StartNew();
        private static long Now => Clock.ElapsedMilliseconds;
        private long _lastActivity;
        private Thread _thread;

        public Thread Thread => _thread;
        // With no loop running (unit tests), the caller's thread counts as the main thread.
        public bool IsMainThread => _thread == null || Thread.CurrentThread == _thread;

        public void Start()
        {
            if (_thread != null)
                return;
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                var work = _queue.Take();
                Touch();
                try { work(); }
                catch (Exception e) { Device.Print($"[device] app exception on main thread: {e}"); }
                Touch();
                _queue.Done();
            }
        }

        private void Touch() => Interlocked.Exchange(ref _lastActivity, Now);

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                _queue.Add(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
                if (error != null) throw error;
            }
        }

        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() { Interlocked.Increment(ref _running); Touch(); }
        public override void OperationCompleted() { Interlocked.Decrement(ref _running); Touch(); }

        public void Run(Action action) => Post(_ => action(), null);

        /// <summary>Runs the action now when on the main thread, else posts it there.</summary>
        public void Execute(Action action)
        {
            if (IsMainThread)
                action();
            else
                Run(action);
        }

        /// <summary>Runs the function on the main thread and waits for its result.</summary>
        public T Invoke<T>(Func<T> function)
        {
            T result = default;
            Send(_ => result = function(), null);
            return result;
        }

        /// <summary>
        /// Waits until no work is queued or running, no async method started here is still running
        /// (or one waits on the user), and nothing ran for the settle time; gives up after the timeout.
        /// </summary>
        public void WaitIdle(TimeSpan settle, TimeSpan timeout)
        {
            var end = Now + (long)timeout.TotalMilliseconds;
            while (Now < end)
            {
                Thread.Sleep(20);
                if (!_queue.IsIdle)
                    continue;
                if (Device.PendingQuestion != null)
                    return;
                if (Volatile.Read(ref _running) > 0)
                    continue;
                if (Now - Interlocked.Read(ref _lastActivity) >= settle.TotalMilliseconds)
                    return;
            }
        }

        private sealed class BlockingQueue
        {
            private readonly Queue<Action> _items = new Queue<Action>();
            // Set from Take until Done: the main thread is running the item it took.
            private bool _busy;
            public bool IsIdle { get { lock (_items) return _items.Count == 0 && !_busy; } }
            public void Done() { lock (_items) _busy = false; }
            public void Add(Action a) { lock (_items) { _items.Enqueue(a); Monitor.Pulse(_items); } }
            public Action Take()
            {
                lock (_items)
                {
                    while (_items.Count == 0) Monitor.Wait(_items);
                    _busy = true;
                    return _items.Dequeue();
                }
            }
        }
    }
}

// Stand-in for Mono.Android's Android.OS: bundles, the build version of a headless device, and the
// main thread's looper with its handlers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        KitkatWatch = 20,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }

    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public ICollection<string> KeySet() => _values.Keys;

        public string GetString(string key) => _values.TryGetValue(key, out var v) ? v?.ToString() : null;
    }

    /// <summary>
    /// The main thread's message queue. The host makes its thread the main thread before it creates
    /// the activity; work posted to it (a Handler's, and the continuations of what the main thread
    /// awaits) then runs on that thread, one message at a time, while the host loops.
    /// </summary>
    public sealed class Looper
    {
        [ThreadStatic]
        static Looper _current;

        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        volatile bool _quit;

        Looper() { }

        public static Looper MainLooper { get; private set; }

        public bool IsCurrentThread => _current == this;

        /// <summary>
        /// Makes the calling thread the main thread. A host that starts the app again (a new
        /// process on a device) prepares a new main looper; what was left in the old one never runs.
        /// </summary>
        public static void PrepareMainLooper()
        {
            var looper = new Looper();
            _current = looper;
            MainLooper = looper;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(looper));
        }

        /// <summary>Runs the messages until Quit.</summary>
        public static void Loop() => LoopUntil(() => false, Timeout.InfiniteTimeSpan);

        /// <summary>
        /// Runs the calling thread's messages until the condition holds (true) or the time is up
        /// (false). An exception a message throws ends the loop, as it would end the app.
        /// </summary>
        public static bool LoopUntil(Func<bool> condition, TimeSpan timeout)
        {
            var looper = _current ?? throw new InvalidOperationException("No looper on this thread.");
            var deadline = timeout == Timeout.InfiniteTimeSpan ? DateTime.MaxValue : DateTime.UtcNow + timeout;
            while (!condition())
            {
                if (looper._quit)
                    return false;
                var left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                    return false;
                if (looper._queue.TryTake(out var message, left < TimeSpan.FromMilliseconds(20) ? left : TimeSpan.FromMilliseconds(20)))
                    message();
            }
            return true;
        }

        public void Quit() => Post(() => _quit = true);

        internal void Post(Action action) => _queue.Add(action);
    }

    /// <summary>Posts work to a looper's thread, now or after a delay.</summary>
    public class Handler : Java.Lang.Object
    {
        readonly Looper _looper;

        public Handler(Looper looper) { _looper = looper; }

        public bool Post(Action action)
        {
            _looper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => _looper.Post(action));
            return true;
        }
    }

    /// <summary>What the main thread awaits continues on the main thread.</summary>
    sealed class LooperSynchronizationContext : SynchronizationContext
    {
        readonly Looper _looper;

        public LooperSynchronizationContext(Looper looper) { _looper = looper; }

        public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (_looper.IsCurrentThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                _looper.Post(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}

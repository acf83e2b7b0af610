using System;
using System.Threading;
using MelviRix.Common.PageTimeoutService;

namespace MelviRix.Droid.Services
{
    /// <summary>
    /// The idle countdown of a page: StartTimer begins it, user interaction (ResetTimer) starts it
    /// over while it runs, StopTimer ends it, and when it runs out TimeoutAction is invoked once.
    /// </summary>
    public class PageTimeoutService : IPageTimeoutService
    {
        readonly object _gate = new object();
        Timer _timer;
        int _generation;

        public Action TimeoutAction { get; set; }

        /// <summary>
        /// How long a page may stay idle.
        /// </summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromMinutes(5);

        public void StartTimer()
        {
            lock (_gate)
            {
                Stop();
                var generation = ++_generation;
                _timer = new Timer(_ => OnElapsed(generation), null, Timeout, System.Threading.Timeout.InfiniteTimeSpan);
            }
        }

        public void StopTimer()
        {
            lock (_gate)
            {
                Stop();
                _generation++;
            }
        }

        public void ResetTimer()
        {
            lock (_gate)
            {
                if (_timer != null)
                    StartTimer();
            }
        }

        void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        void OnElapsed(int generation)
        {
            lock (_gate)
            {
                // A countdown that was stopped or started over meanwhile does not fire.
                if (generation != _generation)
                    return;
                Stop();
            }
            TimeoutAction?.Invoke();
        }
    }
}

/*
 * Runs a callback repeatedly through Device.StartTimer until stopped. Each start ties its timer to
 * the cancellation source current at that moment, and stopTimer swaps in a fresh source and
 * cancels the old one. Timers started before the stop end at their next tick, while later starts
 * run normally.
 */
using System;
using System.Threading;
using Xamarin.Forms;

namespace MelviRix.Common.CommonServices
{
    public class TimerService
    {
        private Action _callback;
        public TimeSpan _timeSpan { get; set; }
        CancellationTokenSource cancellationTokenSource;

        public TimerService(TimeSpan timeSpan, Action callback)
        {
            _timeSpan = timeSpan;
            _callback = callback;

            cancellationTokenSource = new CancellationTokenSource(); //Added to use for timer cancellation
        }

        //Invokes every periods of time set in the timerspan - unlimited timers
        public void startTimer()
        {
            // Capturing the current source in a local keeps this timer bound to it even after
            // stopTimer replaces the field.
            var _cancellationTokenSource = cancellationTokenSource;
            // The first call comes one interval after starting; returning false ends the
            // repetition. The interval is read now, so later changes to _timeSpan affect only
            // later starts.
            Device.StartTimer(_timeSpan, () =>
            {
                if (_cancellationTokenSource.IsCancellationRequested)
                    return false;
                _callback.Invoke();
                return true;
            });
        }


        //Stops any timers running
        public void stopTimer()
        {
            Interlocked.Exchange(ref cancellationTokenSource, new CancellationTokenSource()).Cancel();
        }
    }
}

/*
 * Controls a timer that can be started, stopped and reset, and exposes a settable TimeoutAction
 * callback.
 */
namespace MelviRix.Common.PageTimeoutService
{
    using System;

    public interface IPageTimeoutService
    {
        Action TimeoutAction { get; set; }

        void StartTimer();

        void StopTimer();

        void ResetTimer();
    }
}

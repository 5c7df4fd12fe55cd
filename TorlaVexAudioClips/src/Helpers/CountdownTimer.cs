/*
 * Counts a span down once a second on the UI thread, reporting the time left through TimeChanged
 * and raising Completed when it reaches zero.
 */
using System;
using System.Windows.Threading;

namespace TorlaVex.AudioClips.Helpers
{
    public class CountdownTimer
    {
        private readonly DispatcherTimer r_timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private DateTime _endTime;

        public event Action<TimeSpan> TimeChanged;
        public event Action Completed;

        public CountdownTimer()
        {
            r_timer.Tick += (s, e) =>
            {
                var remaining = _endTime - DateTime.Now;
                if (remaining <= TimeSpan.Zero)
                {
                    Stop();
                    Completed?.Invoke();
                }
                else
                {
                    TimeChanged?.Invoke(remaining);
                }
            };
        }

        public void Start(TimeSpan duration)
        {
            _endTime = DateTime.Now + duration;
            TimeChanged?.Invoke(duration);
            r_timer.Start();
        }

        public void Stop()
        {
            r_timer.Stop();
        }
    }
}

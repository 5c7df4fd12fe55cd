// Stand-in for the maker's TorlaVexCleaner progress helper: estimates a job's progress from time,
// rising evenly to the step value over the given time and completing on Done.
using System;
using System.Threading;

namespace TorlaVexCleaner.Tool
{
    public class ProgressValueChangedEventArgs : EventArgs
    {
        public ProgressValueChangedEventArgs(double value)
        {
            Value = value;
        }

        /// <summary>
        /// Progress as a fraction (0.99 for 99 percent).
        /// </summary>
        public double Value { get; }
    }

    public class ProgressValueCalc
    {
        private const int c_interval = 100;
        private readonly object r_lock = new object();
        private Timer _timer;
        private double _stepValue = 100;
        private int _milliseconds = 1000;
        private DateTime _startTime;

        public event EventHandler<ProgressValueChangedEventArgs> ProgressValueChanged;
        public event EventHandler Completed;

        /// <summary>
        /// The percent the estimate climbs to, and the time it takes to get there.
        /// </summary>
        public void SetStepValue(double stepValue, int milliseconds)
        {
            _stepValue = stepValue;
            _milliseconds = milliseconds;
        }

        public void Start()
        {
            lock (r_lock)
            {
                _startTime = DateTime.Now;
                _timer?.Dispose();
                _timer = new Timer(OnTick, null, 0, c_interval);
            }
        }

        public void Done()
        {
            lock (r_lock)
            {
                _timer?.Dispose();
                _timer = null;
            }
            Completed?.Invoke(this, EventArgs.Empty);
        }

        private void OnTick(object state)
        {
            double percent = Math.Min(_stepValue, _stepValue * (DateTime.Now - _startTime).TotalMilliseconds / _milliseconds);
            ProgressValueChanged?.Invoke(this, new ProgressValueChangedEventArgs(percent / 100));
        }
    }
}

/*
 * Holds settings for changing playback speed over a time range: begin and end times, a speed
 * factor starting at 2 and a quality flag, with commands that step the speed by 0.1.
 */
using NAudio.Wave;
using System;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels
{
    public class SettingAudioSpeedChangeWindowVM:BaseSettingVM
    {
        private TimeSpan _beginTime;
        private TimeSpan _endTime;
        private double _speed = 2;
        private bool _highQuality = false;
        public ICommand IncreaseSpeedCommand => EnsureCommand(IncreaseSpeed); 
        public ICommand DecreaseSpeedCommand => EnsureCommand(DecreaseSpeed);
        public TimeSpan BeginTIme { get => _beginTime; set => SetValue(ref _beginTime, value); }
        public TimeSpan EndTime { get => _endTime; set => SetValue(ref _endTime, value); }
        /// <summary>
        /// The value is clamped to 0.1–5 before storing, so 5.05 is stored as 5 and 0.04 as 0.1.
        /// </summary>
        public double Speed
        {
            get => _speed;
            set {

                double v = value;

                if (v < 0.1)
                    v = 0.1;
                else if (v>5)
                    v = 5;

               SetValue(ref _speed,v); }
        }

        public bool HighQuality { get => _highQuality; set => SetValue(ref _highQuality, value); }

        /// <summary>
        /// Both step commands go through the Speed setter, so increasing at 5 leaves it at 5.
        /// </summary>
        private void IncreaseSpeed()
        {
            Speed += 0.1;
        }
        private void DecreaseSpeed()
        {
            Speed -= 0.1;
        }
    }
}

/*
 * Keeps only a chosen time range of each queued file and saves it as a new file. The begin and end
 * times are stored as separate minute, second and millisecond parts. SelectedBeginTime and
 * SelectedEndTime assemble those parts on read and split values back into them on write, raising
 * change notifications both ways. StartProcess checks the range, clamps the end to the file's
 * length, then on a worker task loads the file into the shared AudioHelper, calls Keep, saves and
 * reports success by whether the output exists. CurrentTime writes through to the helper's
 * CurrentTime, and either end of the range can be copied from it.
 */
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.Model;
using TorlaVex.AudioClips.Tools;
using TorlaVex.AudioClips.Core.Tools;
using TorlaVexUI;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    internal class AudioSegmentationViewModel : AudioBatchProcesslViewModel
    {
        public AudioSegmentationViewModel()
        {
            CurrentAudioToolModel = new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频分割.png"),
                ToolDesc = "批量分割音频文件",
                ToolName = GetXamlResources.GetXamlString("Key3"),
                TooType = AudioToolType.AudioSegmentation,
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }

        protected override string KeepAliveThreadName()
        {
            return "音频分割";
        }

        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            // Same check as VerifyLegalityDateTime, repeated here so a reversed range stops a file
            // before any audio is loaded.
            if (SelectedEndTime < SelectedBeginTime)
            {
                CUI.ShowWarningMessageBox("开始时间不能大于结束时间");
                return false;
            }

            // A file shorter than the end time is cut at its own end; the chosen end stays for the
            // files after it. For example, an end of 2:00 becomes 1:30 for a 90-second file only.
            var endTime = SelectedEndTime;
            if (model.Duration < endTime)
            {
                endTime = model.Duration;
            }

            return await Task.Run(() =>
            {
                var settings = GetSettings();
                AudioHelper.Load(model.SourceFilePath);
                AudioHelper.Keep(SelectedBeginTime, endTime);
                var exportName = Path.GetFileNameWithoutExtension(model.FileName);
                string path = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath, exportName + "." + SelectedExportTypeItem.Desc.ToLower()));
                AudioHelper.Save(path, settings);

                if (File.Exists(path))
                {
                    return true;
                }
                else return false;
            });
        }

        public override bool VerifyLegality(AudioProcessTaskModel model)
        {
            // A file shorter than the begin time has nothing inside the range, so it is reported
            // as not valid.
            if (model.Duration < SelectedBeginTime)
            {
                return false;
            }
            return true;
        }

        public override bool VerifyLegalityDateTime()
        {
            if (SelectedEndTime < SelectedBeginTime)
            {
                CUI.ShowWarningMessageBox("开始时间不能大于结束时间");
                return false;
            }
            else
            {
                return true;
            }
        }

        private TimeSpan _currentTime;
        public TimeSpan CurrentTime
        {
            get => _currentTime;
            set => SetCurrentTime(value, true);
        }

        /// <summary>
        /// setToAudio lets a caller update the bound value without writing it back to AudioHelper;
        /// the CurrentTime setter always passes true. The helper is touched only when the value
        /// actually changed.
        /// </summary>
        void SetCurrentTime(TimeSpan time, bool setToAudio)
        {
            // The property name is passed explicitly so the notification is raised for
            // CurrentTime.
            if (SetValue(ref _currentTime, time, null, nameof(CurrentTime)))
            {
                if (setToAudio)
                    AudioHelper.CurrentTime = time;
            }
        }

        private TimeSpan _totalTime;
        public TimeSpan TotalTime
        {
            get => _totalTime;
            private set => SetValue(ref _totalTime, value);
        }

        /// <summary>
        /// Length of the range, for example begin 0:10 and end 0:25 give 15 seconds; a reversed
        /// range gives a negative value.
        /// </summary>
        public TimeSpan SelectedTimeRange => SelectedEndTime - SelectedBeginTime;

        private TimeSpan _selectedBeginTime;
        public TimeSpan SelectedBeginTime
        {
            get
            {
                // Built from the three parts rather than _selectedBeginTime, so the parts are the
                // source of truth. .Value cannot fail because each part setter replaces null with
                // 0. A milliseconds part of 1500 adds 1.5 seconds.
                TimeSpan result = new TimeSpan(0, SelectedBeginTimeMinutes.Value, SelectedBeginTimeSeconds.Value);
                result = result.Add(TimeSpan.FromMilliseconds(SelectedBeginTimeMilliseconds.Value));
                return result;
            }

            set
            {
                SetValue(ref _selectedBeginTime, value);
                // Keeps only TimeSpan's Minutes, Seconds and Milliseconds components, so hours are
                // dropped: 1:05:00 becomes 5:00. The part setters clamp only from above, so
                // negative parts survive: 0 minus 0.1 seconds gives -100 milliseconds.
                SelectedBeginTimeMinutes = value.Minutes;
                SelectedBeginTimeSeconds = value.Seconds;
                SelectedBeginTimeMilliseconds = value.Milliseconds;

                OnPropertiesChanged(nameof(SelectedBeginTimeMinutes));
                OnPropertiesChanged(nameof(SelectedBeginTimeSeconds));
                OnPropertiesChanged(nameof(SelectedBeginTimeMilliseconds));
            }
        }

        private int? _selectedBeginTimeMinutes = 0;
        public int? SelectedBeginTimeMinutes
        {
            get => _selectedBeginTimeMinutes;
            set
            {
                // Null becomes 0 and anything 60 or above becomes 59, so this part stays at most
                // 59.
                if (value == null)
                {
                    value = 0;
                }
                else if (value >= 60)
                {
                    value = 59;
                }
                SetValue(ref _selectedBeginTimeMinutes, value);
                OnPropertiesChanged(nameof(SelectedBeginTime));
            }
        }


        private int? _selectedBeginTimeSeconds = 0;
        public int? SelectedBeginTimeSeconds
        {
            get => _selectedBeginTimeSeconds;
            set
            {
                if (value == null)
                {
                    value = 0;
                }
                else if (value >= 60)
                {
                    value = 59;
                }
                SetValue(ref _selectedBeginTimeSeconds, value);
                OnPropertiesChanged(nameof(SelectedBeginTime));
            }
        }

        private int? _selectedBeginTimeMilliseconds = 0;
        /// <summary>
        /// Unlike the other parts, begin milliseconds have no upper clamp, so values of 1000 or
        /// more carry into the seconds when SelectedBeginTime is assembled.
        /// </summary>
        public int? SelectedBeginTimeMilliseconds
        {
            get => _selectedBeginTimeMilliseconds;
            set
            {
                if (value == null)
                {
                    value = 0;
                }
                SetValue(ref _selectedBeginTimeMilliseconds, value);
                OnPropertiesChanged(nameof(SelectedBeginTime));
            }
        }


        public void IncreaseSelectedBeginTime()
        {
            // Steps by 0.1 seconds, while the end time steps by 10 milliseconds.
            SelectedBeginTime += TimeSpan.FromSeconds(0.1);
        }

        public void DecreaseSelectedBeginTime()
        {
            SelectedBeginTime -= TimeSpan.FromSeconds(0.1);
        }


        public void SetSelectedBeginTimeFromCurrentTime()
        {
            // Copies the playhead position into the begin time through the splitting setter.
            SelectedBeginTime = CurrentTime;
        }

        private TimeSpan _selectedEndTime;
        public TimeSpan SelectedEndTime
        {
            get
            {
                // Assembled from the three parts in the same way as SelectedBeginTime.
                TimeSpan result = new TimeSpan(0, SelectedEndTimeMinutes.Value, SelectedEndTimeSeconds.Value);
                result = result.Add(TimeSpan.FromMilliseconds(SelectedEndTimeMilliseconds.Value));
                return result;
            }

            set
            {
                SetValue(ref _selectedEndTime, value);
                SelectedEndTimeMinutes = value.Minutes;
                SelectedEndTimeSeconds = value.Seconds;
                SelectedEndTimeMilliseconds = value.Milliseconds;

                OnPropertiesChanged(nameof(SelectedEndTimeMinutes));
                OnPropertiesChanged(nameof(SelectedEndTimeSeconds));
                OnPropertiesChanged(nameof(SelectedEndTimeMilliseconds));
            }
        }

        private int? _selectedEndTimeMinutes = 0;
        public int? SelectedEndTimeMinutes
        {
            get => _selectedEndTimeMinutes;
            set
            {
                if (value == null)
                {
                    value = 0;
                }
                else if (value >= 60)
                {
                    value = 59;
                }
                SetValue(ref _selectedEndTimeMinutes, value);
                OnPropertiesChanged(nameof(SelectedEndTime));
            }
        }


        private int? _selectedEndTimeSeconds = 0;
        public int? SelectedEndTimeSeconds
        {
            get => _selectedEndTimeSeconds;
            set
            {
                if (value == null)
                {
                    value = 0;
                }
                else if (value >= 60)
                {
                    value = 59;
                }
                SetValue(ref _selectedEndTimeSeconds, value);
                OnPropertiesChanged(nameof(SelectedEndTime));
            }
        }

        private int? _selectedEndTimeMilliseconds = 0;
        public int? SelectedEndTimeMilliseconds
        {
            get => _selectedEndTimeMilliseconds;
            set
            {
                if (value == null)
                {
                    value = 0;
                }
                else if (value >= 999)
                {
                    value = 999;
                }
                SetValue(ref _selectedEndTimeMilliseconds, value);
                OnPropertiesChanged(nameof(SelectedEndTime));
            }
        }

        public void IncreaseSelectedEndTime()
        {
            // Goes back through the splitting setter, so 0:59.995 plus 10 ms becomes minutes 1,
            // seconds 0, milliseconds 5.
            SelectedEndTime += TimeSpan.FromMilliseconds(10);
        }

        public void DecreaseSelectedEndTime()
        {
            SelectedEndTime -= TimeSpan.FromMilliseconds(10);
        }


        public void SetSelectedEndTimeFromCurrentTime()
        {
            SelectedEndTime = CurrentTime;
        }
        /// <summary>
        /// Only the end-time steps are exposed as commands in this class.
        /// </summary>
        public ICommand IncreaseSelectedEndTimeCommand => EnsureCommand(IncreaseSelectedEndTime);


        public ICommand DecreaseSelectedEndTimeCommand => EnsureCommand(DecreaseSelectedEndTime);

    }
}

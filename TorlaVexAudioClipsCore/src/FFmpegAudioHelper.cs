/*
 * The IAudioHelper that Factory hands out. Load opens the file as an AudioEditorProvider, the edit
 * chain with its transaction stack; every edit pushes the matching transaction of
 * Editor/Transactions, and Undo/Redo/ResetEditor go through the editor. Playback runs the editor
 * itself through NAudio's WaveOutEvent, so it plays the edited audio from CurrentTime. Save,
 * Compression, Copy and GetWaveform work on a clone of the editor, which leaves the play position
 * alone. Files that AudioFileReader cannot read, and every format other than WAV/MP3/WMA, go
 * through the bundled ffmpeg (Libs/ffmpeg) that AudioWriterHelper runs.
 */
using NAudio.Wave;
using TorlaVex.AudioClips.Core.Editor;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVex.AudioClips.Core.Editor.Transactions;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace TorlaVex.AudioClips.Core
{
    /// <summary>
    /// 基于编辑器与 FFmpeg 的音频帮助类
    /// </summary>
    public class FFmpegAudioHelper : IAudioHelper
    {
        #region 字段
        /// <summary>
        /// 音频拓展名
        /// </summary>
        private static readonly string[] r_s_audioExtensions = { ".mp3", ".wav", ".wma", ".ogg", ".flac", ".mp2", ".m4a", ".ac3", ".amr", ".aac" };
        /// <summary>
        /// 视频拓展名（取其音轨）
        /// </summary>
        private static readonly string[] r_s_videoExtensions = { ".mp4", ".mov", ".avi", ".wmv", ".flv", ".mkv", ".webm", ".3gp", ".rm", ".rmvb", ".mjpeg", ".mjpg", ".dv", ".mpg", ".mpeg", ".gif", ".ts", ".vob", ".swf", ".asf", ".m2ts", ".mts" };
        /// <summary>
        /// 播放时刷新当前时间的间隔
        /// </summary>
        private const int c_timerInterval = 50;

        /// <summary>
        /// Non-null exactly while a file is loaded; IsLoad and most properties check this field.
        /// </summary>
        private AudioEditorProvider _editor;
        /// <summary>
        /// Created on the first Play and reused, and bound to the editor that was current at that
        /// time; Unload disposes it so the next Play binds to the new editor.
        /// </summary>
        private WaveOutEvent _waveOut;
        /// <summary>
        /// Exists only while playing; StopTimer disposes it and sets it to null so that Play's ??=
        /// creates a fresh one.
        /// </summary>
        private Timer _timer;
        private AudioPlayState _state = AudioPlayState.Stopped;
        #endregion

        #region 属性
        public string FileName { get; private set; }

        /// <summary>
        /// 10 audio plus 22 video extensions, 32 in all.
        /// </summary>
        public string[] SupportedExtensions { get; } = r_s_audioExtensions.Concat(r_s_videoExtensions).ToArray();

        /// <summary>
        /// Builds a dialog filter with two groups, e.g. "Audio Files|*.mp3;*.wav;…|Video
        /// Files|*.mp4;…".
        /// </summary>
        public string FileFilterStr { get; } = "Audio Files|" + string.Join(";", r_s_audioExtensions.Select(x => "*" + x))
            + "|Video Files|" + string.Join(";", r_s_videoExtensions.Select(x => "*" + x));

        public bool IsLoad => _editor != null;

        /// <summary>
        /// Falls back to zero when nothing is loaded; setting it with no file loaded does nothing.
        /// </summary>
        public TimeSpan CurrentTime
        {
            get => _editor?.CurrentTime ?? TimeSpan.Zero;
            set
            {
                if (_editor == null) return;
                var time = value;
                // Clamps to the audio: with TotalTime 3:00, setting 3:05 stores 3:00 and −1 s
                // stores zero. The time event fires even when the value does not change.
                if (time < TimeSpan.Zero) time = TimeSpan.Zero;
                else if (time > TotalTime) time = TotalTime;
                _editor.CurrentTime = time;
                OnAudioCurrentTimeChanged();
            }
        }

        public TimeSpan TotalTime => _editor?.TotalTime ?? TimeSpan.Zero;

        /// <summary>
        /// The event is raised only on a real change, so repeating Playing or Stopped notifies
        /// nobody.
        /// </summary>
        public AudioPlayState State
        {
            get => _state;
            private set
            {
                if (_state == value) return;
                _state = value;
                AudioPlayStateChanged?.Invoke(this, new AudioPlayStateChangedEventArgs(value));
            }
        }

        public bool CanUndo => _editor?.CanUndo ?? false;

        public bool CanRedo => _editor?.CanRedo ?? false;
        #endregion

        #region 事件
        public event EventHandler Loaded;
        public event EventHandler Unloaded;
        public event EventHandler<AudioPlayStateChangedEventArgs> AudioPlayStateChanged;
        public event EventHandler<AudioCurrentTimeChangedEventArgs> AudioCurrentTimeChanged;
        public event EventHandler<SelectedRangeTimeChangedEventArgs> SelectedRangeTimeChanged;
        public event EventHandler NewEdit;

        private void OnAudioCurrentTimeChanged()
        {
            AudioCurrentTimeChanged?.Invoke(this, new AudioCurrentTimeChangedEventArgs(CurrentTime));
        }
        /// <summary>
        /// Re-raises the editor's events with this helper as sender, so listeners never need a
        /// reference to the editor.
        /// </summary>
        private void Editor_NewEdit(object sender, EventArgs e)
        {
            NewEdit?.Invoke(this, e);
        }
        private void Editor_SelectedRangeTimeChanged(object sender, SelectedRangeTimeChangedEventArgs e)
        {
            SelectedRangeTimeChanged?.Invoke(this, e);
        }
        #endregion

        #region 加载
        public void Load(string fileName)
        {
            Verify.IsNullOrWhiteSpace(fileName, nameof(fileName));

            // Unloading first detaches the old editor's handlers and disposes the device bound to
            // it.
            if (IsLoad) Unload();

            _editor = new AudioEditorProvider(fileName);
            _editor.NewEdit += Editor_NewEdit;
            _editor.SelectedRangeTimeChanged += Editor_SelectedRangeTimeChanged;
            FileName = fileName;
            Loaded?.Invoke(this, EventArgs.Empty);
        }

        public void Unload()
        {
            // Stop runs before disposal so the timer is gone and the state is Stopped before the
            // editor goes away.
            if (!IsLoad) return;

            Stop();
            _waveOut?.Dispose();
            _waveOut = null;
            _editor.NewEdit -= Editor_NewEdit;
            _editor.SelectedRangeTimeChanged -= Editor_SelectedRangeTimeChanged;
            _editor.Dispose();
            _editor = null;
            FileName = null;
            Unloaded?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region 保存
        /// <summary>
        /// Expects a loaded file, since _editor is used directly. When settings is null, the format
        /// of the edit chain is used and Quality falls back to −1.
        /// </summary>
        public void Save(string savePath, SaveSettings settings)
        {
            // A null rate or channel count keeps the source's, so a plain WAV export writes the
            // chain as it is and the chosen bitrate still reaches the encoder.
            var format = _editor.WaveFormat;
            var writerSettings = new AudioWriterSettings
            {
                WaveFormat = WaveFormat.CreateIeeeFloatWaveFormat(settings?.SampleRate ?? format.SampleRate, settings?.Channels ?? format.Channels),
                Quality = settings?.BitRate ?? -1,
            };
            // The clone is used so that writing does not move the play position. The prefix is
            // added only to the clone, which leaves the user's undo stack unchanged.
            using (var clone = (AudioEditorProvider)_editor.Clone())
            {
                if (!string.IsNullOrEmpty(settings?.PrefixAudioFile))
                {
                    // A zero-length range at zero inserts the prefix file in front of everything
                    // and replaces nothing.
                    clone.PushTrans(new InsertTransaction(TimeSpan.Zero, TimeSpan.Zero, settings.PrefixAudioFile));
                }
                IWaveProvider output = settings?.ProgressCallback == null ? clone : new ProgressWaveProvider(clone, settings.ProgressCallback);
                AudioWriterHelper.Save(savePath, output, writerSettings);
            }
            settings?.ProgressCallback?.Invoke(100);
        }

        /// <summary>
        /// Reports in percent how much of the audio the writer has read; it stays below 100, which
        /// Save reports once the file is written (a conversion may still follow the read).
        /// </summary>
        private class ProgressWaveProvider : IWaveProvider
        {
            private readonly BaseAudioEditToolProvider r_source;
            private readonly Action<double> r_callback;

            public ProgressWaveProvider(BaseAudioEditToolProvider source, Action<double> callback)
            {
                r_source = source;
                r_callback = callback;
            }

            public WaveFormat WaveFormat => r_source.WaveFormat;

            /// <summary>
            /// Example: Position 5,000,000 of Length 10,000,000 reports 50. The end of the audio
            /// would give 100 but is capped at 99. A zero length reports nothing.
            /// </summary>
            public int Read(byte[] buffer, int offset, int count)
            {
                int read = r_source.Read(buffer, offset, count);
                long length = r_source.Length;
                if (length > 0) r_callback(Math.Min(99, r_source.Position * 100.0 / length));
                return read;
            }
        }

        /// <summary>
        /// Expects a loaded file. The edited audio is first written to a temporary WAV file, which
        /// is then converted with the editor's own format, so the rate and channel count are kept.
        /// </summary>
        public void Compression(int CompressionLevel, string savePath)
        {
            // The level goes to ffmpeg as AudioWriterHelper's compression quality (0 to 1000).
            string tempPath = AudioTempFileHelper.GetNewTempFilePath(".wav");
            try
            {
                using (var clone = _editor.Clone())
                {
                    AudioWriterHelper.Save(tempPath, clone);
                }
                AudioWriterHelper.Convert(tempPath, savePath, new AudioWriterSettings { WaveFormat = _editor.WaveFormat, Quality = CompressionLevel });
            }
            finally
            {
                // The temporary file is removed whether or not the conversion succeeds.
                Utils.GetFileHelper().TryDeleteFile(tempPath);
            }
        }
        #endregion

        #region 播放
        public void Play(TimeSpan? startTime = null)
        {
            if (!IsLoad) return;

            // An explicit start goes through the clamping setter.
            if (startTime.HasValue)
            {
                CurrentTime = startTime.Value;
            }
            else if (State == AudioPlayState.Stopped && CurrentTime >= TotalTime)
            {
                CurrentTime = TimeSpan.Zero;
            }

            if (_waveOut == null)
            {
                _waveOut = new WaveOutEvent();
                _waveOut.PlaybackStopped += WaveOut_PlaybackStopped;
                // The device reads the editor itself, so it plays the current edit chain from
                // CurrentTime.
                _waveOut.Init(_editor);
            }
            _waveOut.Play();
            State = AudioPlayState.Playing;
            // A System.Threading.Timer fires at once and then every 50 ms on a thread-pool thread.
            // AudioCurrentTimeChanged handlers may therefore run off the UI thread. The ??= keeps
            // a resumed pause from starting a second timer.
            _timer ??= new Timer(_ => OnAudioCurrentTimeChanged(), null, 0, c_timerInterval);
        }

        public void Pause()
        {
            // Pausing works only while playing; in any other state the call does nothing.
            if (State != AudioPlayState.Playing) return;
            _waveOut?.Pause();
            StopTimer();
            State = AudioPlayState.Paused;
            // One last time event after the timer stops, so listeners see the exact paused
            // position.
            OnAudioCurrentTimeChanged();
        }

        public void Stop()
        {
            if (State == AudioPlayState.Stopped) return;
            // Stopped is set first, so the PlaybackStopped raised by Stop keeps the position reset.
            State = AudioPlayState.Stopped;
            StopTimer();
            _waveOut?.Stop();
            // Going through the setter raises a time event for the rewind to zero.
            CurrentTime = TimeSpan.Zero;
        }

        /// <summary>
        /// Raised when the device stops, also at the end of the audio.
        /// </summary>
        private void WaveOut_PlaybackStopped(object sender, StoppedEventArgs e)
        {
            // Returns early when Stop caused the event. When the audio ran out instead, the
            // position is left at the end, and Play later rewinds it.
            if (State == AudioPlayState.Stopped) return;
            StopTimer();
            State = AudioPlayState.Stopped;
            OnAudioCurrentTimeChanged();
        }

        private void StopTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
        #endregion

        #region 编辑
        /// <summary>
        /// Playback is stopped before an edit, since the edit swaps the audio the device reads.
        /// </summary>
        private void PushTrans(ITransaction trans)
        {
            Stop();
            _editor.PushTrans(trans);
        }

        /// <summary>
        /// Playback stops here for the same reason as before an edit, and so it does in Undo and
        /// Redo.
        /// </summary>
        public void ResetEditor()
        {
            Stop();
            _editor.Reset();
        }

        public void Cut(TimeSpan beginTime, TimeSpan endTime)
        {
            PushTrans(new CutTransaction(beginTime, endTime));
        }

        public void Copy(TimeSpan beginTime, TimeSpan endTime)
        {
            // Reads from a clone so that copying does not move the play position.
            using (var clone = _editor.Clone())
            {
                AudioClipboard.SetData(clone, beginTime, endTime);
            }
        }

        public void Keep(TimeSpan beginTime, TimeSpan endTime)
        {
            PushTrans(new SelectRangeTransaction(beginTime, endTime));
        }

        public void FadeIn(TimeSpan beginTime, TimeSpan endTime)
        {
            PushTrans(new FadeInTransaction(beginTime, endTime));
        }

        public void FadeOut(TimeSpan beginTime, TimeSpan endTime)
        {
            PushTrans(new FadeOutTransaction(beginTime, endTime));
        }

        public void PasteToTime(TimeSpan time)
        {
            // Equal begin and end inserts the clipboard file at that point; PasteToTimeRnage with
            // a real range replaces that range instead.
            PushTrans(new InsertTransaction(time, time, AudioClipboard.CurrentCopyFilePath));
        }

        public void PasteToTimeRnage(TimeSpan beginTime, TimeSpan endTime)
        {
            PushTrans(new InsertTransaction(beginTime, endTime, AudioClipboard.CurrentCopyFilePath));
        }

        public void Noise(TimeSpan beginTime, TimeSpan endTime, NoiseLevel level)
        {
            PushTrans(new NoiseTransaction(beginTime, endTime, level));
        }

        public void PitchShift(TimeSpan beginTime, TimeSpan endTime, int pitchShift)
        {
            PushTrans(new PitchShiftTransaction(beginTime, endTime, pitchShift));
        }

        public void ChangeSpeed(TimeSpan beginTime, TimeSpan endTime, float speed, bool highQuality)
        {
            PushTrans(new AudioSpeedChangeTransaction(beginTime, endTime, speed, highQuality));
        }

        public void InsertAudio(TimeSpan time, string fileName)
        {
            PushTrans(new InsertTransaction(time, time, fileName));
        }

        public void InsertSilence(TimeSpan time, TimeSpan silenceTime)
        {
            // The zero-length range makes this an insert; ReplaceSilence passes a real range,
            // which is replaced by the given length of silence.
            PushTrans(new InsertSilenceTransaction(time, time, silenceTime));
        }

        public void ReplaceAudio(TimeSpan beginTime, TimeSpan endTime, string fileName)
        {
            PushTrans(new InsertTransaction(beginTime, endTime, fileName));
        }

        public void ReplaceSilence(TimeSpan beginTime, TimeSpan endTime, TimeSpan silenceTime)
        {
            PushTrans(new InsertSilenceTransaction(beginTime, endTime, silenceTime));
        }

        public void RemoveSilence(TimeSpan beginTime, TimeSpan endTime)
        {
            PushTrans(new RemoveSilenceTransaction(beginTime, endTime));
        }

        public void SetVolume(TimeSpan beginTime, TimeSpan endTime, float volume)
        {
            PushTrans(new VolumeTransaction(beginTime, endTime, volume));
        }

        public void SetBGM(TimeSpan beginTime, TimeSpan endTime, string fileName, float volume, bool repeat)
        {
            PushTrans(new BGMTransaction(beginTime, endTime, fileName, volume, repeat));
        }

        public void ExtractingVocals(TimeSpan beginTime, TimeSpan endTime)
        {
            PushTrans(new ExtractingVocalsTransaction(beginTime, endTime));
        }

        public void ExtractingBGM(TimeSpan beginTime, TimeSpan endTime)
        {
            PushTrans(new ExtractingBGMTransaction(beginTime, endTime));
        }

        public bool HasCopyAudioData()
        {
            // Clipboard data counts as present only while its file exists on disk.
            return File.Exists(AudioClipboard.CurrentCopyFilePath);
        }

        public void Undo()
        {
            Stop();
            _editor.UndoTrans();
        }

        public void Redo()
        {
            Stop();
            _editor.RedoTrans();
        }
        #endregion

        #region 波形
        /// <summary>
        /// One column per unit of width: each column gives its highest sample and, below the
        /// centre line, its lowest one, both at the column's start time.
        /// </summary>
        public IEnumerable<WaveformItem> GetWaveform(double waveformWidth)
        {
            var items = new List<WaveformItem>();
            int columns = (int)Math.Ceiling(waveformWidth);
            // A width of 0.5 still gives one column; a zero or negative width, or no loaded file,
            // gives an empty list.
            if (!IsLoad || columns <= 0) return items;

            using (var clone = _editor.Clone())
            {
                var format = clone.WaveFormat;
                // Four bytes per IEEE-float sample. Example: 1,764,000 bytes of stereo give
                // 220,500 frames. At width 800, a column holds ceil(275.6) = 276 frames, a buffer
                // of 552 floats, and 799 columns are read.
                long totalFrames = clone.Length / 4 / format.Channels;
                long framesPerColumn = Math.Max(1, (long)Math.Ceiling(totalFrames / (double)columns));
                var buffer = new float[framesPerColumn * format.Channels];
                long frame = 0;
                int read;
                while ((read = ReadFull(clone, buffer)) > 0)
                {
                    float max = 0, min = 0;
                    // Channels are interleaved, so max and min are taken across all channels of
                    // the column.
                    for (int i = 0; i < read; i++)
                    {
                        if (buffer[i] > max) max = buffer[i];
                        else if (buffer[i] < min) min = buffer[i];
                    }
                    var time = TimeSpan.FromSeconds(frame / (double)format.SampleRate);
                    // A silent column adds one zero point instead of two, so the item count is not
                    // twice the number of columns.
                    if (max == 0 && min == 0)
                    {
                        items.Add(new WaveformItem { Time = time, Value = 0 });
                    }
                    else
                    {
                        items.Add(new WaveformItem { Time = time, Value = max });
                        items.Add(new WaveformItem { Time = time, Value = min });
                    }
                    // Advances in frames, not samples, so that the next column's time is frame /
                    // SampleRate.
                    frame += read / format.Channels;
                }
            }
            return items;
        }

        /// <summary>
        /// Keeps reading until the buffer is full or the audio ends, since a chain may hand out
        /// less than asked for.
        /// </summary>
        private static int ReadFull(ISampleProvider provider, float[] buffer)
        {
            int total = 0, read;
            // The buffer is short only at the end of the audio, and a result of 0 ends the
            // caller's loop.
            while (total < buffer.Length && (read = provider.Read(buffer, total, buffer.Length - total)) > 0)
            {
                total += read;
            }
            return total;
        }
        #endregion
    }
}

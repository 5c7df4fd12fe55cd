/*
 * Produces a block of silence for the insert-silence edit. LoadReplaceAudio writes a
 * SilenceWaveProvider of the requested length, in the editor's wave format, to a new temp file. It
 * then opens that file as the replacement audio for the replace-style base class.
 * SilenceWaveProvider is a finite stream of zero bytes: its byte length is fixed at construction,
 * and its Position advances as Read hands the bytes out.
 */
using NAudio.Wave;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using System;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 插入静音编辑工具提供组件
    /// </summary>
    public class InsertSilenceEditToolProvider : BaseReplaceEditToolProvider
    {
        /// <summary>
        /// 静音时间长度
        /// </summary>
        protected TimeSpan r_duration;
        /// <summary>
        /// 实例化插入静音编辑工具提供组件
        /// </summary>
        /// <param name="start">起始时间点</param>
        /// <param name="end">结束时间点</param>
        /// <param name="duration">静音时长</param>
        public InsertSilenceEditToolProvider(TimeSpan start, TimeSpan end, TimeSpan duration) : base(start, end)
        {
            r_duration = duration;
        }
        /// <summary>
        /// 创建新的编辑工具提供组件实例
        /// </summary>
        /// <returns>编辑工具提供组件实例</returns>
        protected override BaseReplaceEditToolProvider CreateNewInstance()
        {
            return new InsertSilenceEditToolProvider(BeginTime, EndTime, r_duration);
        }
        /// <summary>
        /// 加载用于替换的音频
        /// </summary>
        /// <returns>音频读取器</returns>
        protected override AudioFileReader LoadReplaceAudio()
        {
            string tempFile = AudioTempFileHelper.GetNewTempFilePath(".wav");
            // Each save gets a fresh provider starting at Position 0, because a provider whose
            // Position has reached Length yields no data.
            AudioWriterHelper.Save(tempFile, new SilenceWaveProvider(WaveFormat, r_duration));
            return new AudioFileReader(tempFile);
        }
    }
    /// <summary>
    /// 静音音频提供组件
    /// </summary>
    public class SilenceWaveProvider : IWaveProvider
    {
        /// <summary>
        /// 实例化静音音频提供组件
        /// </summary>
        /// <param name="waveFormat"></param>
        /// <param name="duration"></param>
        public SilenceWaveProvider(WaveFormat waveFormat, TimeSpan duration)
        {
            WaveFormat = waveFormat;
            int sampleRate = WaveFormat.SampleRate;
            int bitsPerSample = WaveFormat.BitsPerSample;
            int channels = WaveFormat.Channels;
            // Frames per channel are truncated to an int, so 44100 Hz for 1.5 s gives 66150.
            int totalSamples = (int)(sampleRate * duration.TotalSeconds);
            // Bytes are frames times bytes per sample times channels. For 16-bit stereo, 66150
            // frames give 66150 × 16 / 8 × 2 = 264600 bytes.
            Length = totalSamples * bitsPerSample / 8 * channels;
            TotalTime = duration;
        }
        /// <summary>
        /// 音频格式
        /// </summary>
        public WaveFormat WaveFormat { get; }
        /// <summary>
        /// 总长度
        /// </summary>
        public int Length { get; }
        /// <summary>
        /// 总播放时长
        /// </summary>
        public TimeSpan TotalTime { get; }
        /// <summary>
        /// 播放位置
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// 读取播放数据
        /// </summary>
        /// <param name="buffer">读取缓存</param>
        /// <param name="offset">偏移量</param>
        /// <param name="count">数量</param>
        /// <returns>实际读取到的数据字节数</returns>
        public int Read(byte[] buffer, int offset, int count)
        {
            // Two limits apply: the bytes left (Length - Position) and the room after offset in
            // the buffer. For example, Length 1000, Position 900 and count 4096 give 100.
            int actualCount = Math.Min(count, Length - Position);
            actualCount = Math.Min(actualCount, buffer.Length - offset);
            // Zero or less means the stream is used up or the buffer has no room, and returning 0
            // reports the end of data.
            if (actualCount <= 0)
            {
                return 0;
            }
            // Only the slice being returned is zeroed, and the rest of the caller's buffer is left
            // as it was.
            Array.Clear(buffer, offset, actualCount);
            // Position moves forward by the bytes handed out and is capped at Length.
            int curPos = Position + actualCount;
            if (curPos > Length)
            {
                curPos = Length;
            }
            Position = curPos;
            return actualCount;
        }
    }
}

using System;

namespace TorlaVex.AudioClips.Core
{
    /// <summary>
    /// 播放状态改变事件参数
    /// </summary>
    public class AudioPlayStateChangedEventArgs : EventArgs
    {
        public AudioPlayState State { get; }
        public AudioPlayStateChangedEventArgs(AudioPlayState state)
        {
            State = state;
        }
    }

    /// <summary>
    /// 当前时间改变事件参数
    /// </summary>
    public class AudioCurrentTimeChangedEventArgs : EventArgs
    {
        public TimeSpan CurrentTime { get; }
        public AudioCurrentTimeChangedEventArgs(TimeSpan currentTime)
        {
            CurrentTime = currentTime;
        }
    }

    /// <summary>
    /// 波形点：时间与幅度（-1 到 1）
    /// </summary>
    public class WaveformItem
    {
        public TimeSpan Time { get; set; }
        public float Value { get; set; }
    }

    /// <summary>
    /// 保存设置；为 null 的项沿用源音频的值
    /// </summary>
    public class SaveSettings
    {
        public int BitRate { get; set; } = -1;
        public int? Channels { get; set; }
        public int? SampleRate { get; set; }
        /// <summary>
        /// 放在导出音频前面的音频文件；为 null 时不加
        /// </summary>
        public string PrefixAudioFile { get; set; }
        /// <summary>
        /// 写入进度回调（0 到 100），写完时报 100
        /// </summary>
        public Action<double> ProgressCallback { get; set; }
    }
}

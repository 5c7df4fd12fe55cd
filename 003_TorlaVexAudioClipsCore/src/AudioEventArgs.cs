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
    }
}

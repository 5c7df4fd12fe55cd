using NAudio.Wave;

namespace TorlaVex.AudioClips.Core.Editor.Helpers
{
    /// <summary>
    /// 音频写入设置
    /// </summary>
    public class AudioWriterSettings
    {
        /// <summary>
        /// 使用的音频格式
        /// </summary>
        public WaveFormat? WaveFormat { get; set; }

        /// <summary>
        /// 音频质量
        /// </summary>
        public int Quality { get; set; } = -1;
    }
}

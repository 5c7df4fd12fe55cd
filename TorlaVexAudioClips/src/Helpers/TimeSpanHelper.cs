/*
 * Formats audio times for display.
 */
using System;

namespace TorlaVex.AudioClips.Helpers
{
    /// <summary>
    /// 时间显示帮助类
    /// </summary>
    public static class TimeSpanHelper
    {
        /// <summary>
        /// 音频时间文字，与编辑器时间显示一致：时:分:秒.百分秒
        /// </summary>
        public static string MusicTimeToString(this TimeSpan time)
        {
            // 65.25 s gives "00:01:05.25". hh shows only the hours component, so the days of a
            // span are not shown.
            return time.ToString(@"hh\:mm\:ss\.ff");
        }
    }
}

/*
 * Removes the selected range: with no replacement stream, the base class joins the audio before
 * BeginTime directly to the audio after EndTime, leaving an empty selection at BeginTime.
 */
using NAudio.Wave;
using System;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 始末裁剪工具
    /// </summary>
    public class CutEditToolProvider : BaseReplaceEditToolProvider
    {
        public CutEditToolProvider(TimeSpan start, TimeSpan end) : base(start, end)
        {

        }
        protected override BaseReplaceEditToolProvider CreateNewInstance()
        {
            return new CutEditToolProvider(BeginTime, EndTime);
        }
        protected override AudioFileReader LoadReplaceAudio()
        {
            return null;
        }
    }
}

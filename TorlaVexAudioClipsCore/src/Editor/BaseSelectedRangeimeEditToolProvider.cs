/*
 * Holds the fixed time range an edit tool acts on and reports the selection to show after the
 * edit. By default that is the same range with a true result, and replacement tools override it.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor
{
    public abstract class BaseSelectedRangeimeEditToolProvider : BaseAudioEditToolProvider
    {
        public TimeSpan BeginTime { get; }
        public TimeSpan EndTime { get; }
        public BaseSelectedRangeimeEditToolProvider(TimeSpan beginTime,TimeSpan endTime)
        {
            BeginTime = beginTime;
            EndTime = endTime;
        }

        public virtual bool GetNewSelectedRange(out TimeSpan beginTime, out TimeSpan endTime)
        {
            beginTime = BeginTime;
            endTime = EndTime;
            return true;
        }
    }
}

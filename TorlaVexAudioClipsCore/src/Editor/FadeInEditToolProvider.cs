/*
 * Fades the selected range in by scaling each sample with a gain that rises linearly from 0 at
 * BeginTime to 1 at EndTime, while samples outside the range pass through unchanged. Init converts
 * the range to float indexes, and Read derives each sample's index from the source position taken
 * before reading.
 */
using NAudio.Wave;
using System;
using System.Windows.Media.Animation;

namespace TorlaVex.AudioClips.Core.Editor
{
    public class FadeInEditToolProvider : BaseSelectedRangeimeEditToolProvider
    {
        private long _startFloatPos;
        private long _endFloatPos;
        public FadeInEditToolProvider(TimeSpan start, TimeSpan end) : base(start, end)
        {
        }

        /// <summary>
        /// Byte offsets are aligned to whole frames, then divided by 4 to get float indexes; unlike
        /// replacement tools, the range is not clamped to the source length.
        /// </summary>
        public override void Init(ISampleProvider sourceProvider)
        {
            base.Init(sourceProvider);

            var startPos = (long)(BeginTime.TotalSeconds * WaveFormat.AverageBytesPerSecond);
            var endPos = (long)(EndTime.TotalSeconds * WaveFormat.AverageBytesPerSecond);
            //对齐
            startPos = SourceToDest(startPos);
            endPos = SourceToDest(endPos);

            _startFloatPos = startPos / 4;
            _endFloatPos = endPos / 4;
        }

        /// <summary>
        /// Copies the computed indexes, so the clone needs no Init.
        /// </summary>
        public override BaseAudioEditToolProvider Clone()
        {
            return new FadeInEditToolProvider(BeginTime, EndTime)
            {
                SourceProvider = CloneSourceProvider(),
                _startFloatPos = _startFloatPos,
                _endFloatPos = _endFloatPos,
            };
        }

        public override int Read(float[] buffer, int offset, int count)
        {
            // Position is in bytes, so dividing by 4 gives the index of the first float about to
            // be read. With the range at floats 1000 to 2000, float 1500 is scaled by 0.5.
            var pos = Position / 4;
            var read = SourceProvider.Read(buffer, offset, count);
            for (int i = 0; i < read; i++)
            {
                // An empty range is skipped to avoid dividing by zero. The gain steps per float,
                // so the channels of one frame get slightly different values.
                if (pos >= _startFloatPos && pos <= _endFloatPos && _endFloatPos != _startFloatPos)
                {
                    var n = (float)(pos - _startFloatPos) / (_endFloatPos - _startFloatPos);
                    buffer[offset + i] *= n;
                }
                pos++;
            }
            return read;
        }
    }
}

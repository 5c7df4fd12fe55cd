/*
 * Fades the selected range out by scaling each sample with a gain that falls linearly from 1 at
 * BeginTime to 0 at EndTime, while samples outside the range pass through unchanged. Init turns
 * the range into float indexes, and Read tracks each sample's index from the source position taken
 * before reading.
 */
using NAudio.MediaFoundation;
using NAudio.Wave;
using System;

namespace TorlaVex.AudioClips.Core.Editor
{
    public class FadeOutEditToolProvider : BaseSelectedRangeimeEditToolProvider
    {
        private long _startFloatPos;
        private long _endFloatPos;
        public FadeOutEditToolProvider(TimeSpan start, TimeSpan end) : base(start, end)
        {
        }

        /// <summary>
        /// Byte offsets are aligned to whole frames before division by 4 turns them into float
        /// indexes.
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
        /// Copies the computed indexes and clones the source chain, so the clone plays
        /// independently without another Init.
        /// </summary>
        public override BaseAudioEditToolProvider Clone()
        {
            return new FadeOutEditToolProvider(BeginTime, EndTime)
            {
                SourceProvider = CloneSourceProvider(),
                _startFloatPos = _startFloatPos,
                _endFloatPos = _endFloatPos,
            };
        }

        public override int Read(float[] buffer, int offset, int count)
        {
            // Position counts bytes, so dividing by 4 gives the index of the first float this read
            // returns.
            var pos = Position / 4;
            var read = SourceProvider.Read(buffer, offset, count);
            for (int i = 0; i < read; i++)
            {
                if (pos >= _startFloatPos && pos <= _endFloatPos && _endFloatPos != _startFloatPos)
                {
                    // With the range at floats 1000 to 2000, float 1250 keeps 0.75 of its level
                    // and float 2000 becomes silent. An empty range is skipped to avoid dividing
                    // by zero.
                    var n = 1 - (float)(pos - _startFloatPos) / (_endFloatPos - _startFloatPos);
                    buffer[offset + i] *= n;
                }
                pos++;
            }
            return read;
        }
    }
}

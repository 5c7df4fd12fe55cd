/*
 * Base for edits that swap the selected range for other audio. After Init, the output is three
 * consecutive segments: the source from zero to BeginTime, an optional replacement reader from
 * LoadReplaceAudio, and the source from EndTime to its end. The two outer segments each read from
 * their own clone of the source. Length, Position and Read treat the segments as one byte stream,
 * and Position decides which segment a read goes to. A null replacement leaves only the outer
 * segments, which removes the range.
 */
using NAudio.Wave;
using System;

namespace TorlaVex.AudioClips.Core.Editor
{
    public abstract class BaseReplaceEditToolProvider : BaseSelectedRangeimeEditToolProvider
    {
        /// <summary>
        /// Set on clones so that a later Init reuses the copied replacement file instead of
        /// producing it again.
        /// </summary>
        protected bool isClone;
        protected AudioFileReader _replaceReader;
        /// <summary>
        /// Range start and end as float indexes, derived in Init from the byte positions below.
        /// </summary>
        protected long _startFloatPos;
        protected long _endFloatPos;
        /// <summary>
        /// Range start and end in bytes, aligned to whole frames and clamped to the source length.
        /// </summary>
        protected long _startPos;
        protected long _endPos;
        protected SelectedRangeEditToolProvider _beginSampleProvider;
        protected SelectedRangeEditToolProvider _endSampleProvider;

        public override long Length
        {
            get
            {
                if (_replaceReader == null)
                {
                    return _beginSampleProvider.Length + _endSampleProvider.Length;
                }
                return _beginSampleProvider.Length + _replaceReader.Length + _endSampleProvider.Length;
            }
        }
        /// <summary>
        /// Reports the position inside the first segment that still has data left, plus the lengths
        /// of the segments before it.
        /// </summary>
        public override long Position
        {
            get
            {
                if (_beginSampleProvider.Position < _beginSampleProvider.Length) return _beginSampleProvider.Position;
                if (_replaceReader != null && _replaceReader.Position < _replaceReader.Length)
                {
                    return _beginSampleProvider.Length + _replaceReader.Position;
                }

                if (_replaceReader != null) return _beginSampleProvider.Length + _replaceReader.Length + _endSampleProvider.Position;
                return _beginSampleProvider.Length + _endSampleProvider.Position;
            }
            // Clamps the value to 0..Length and positions every segment to match: earlier segments
            // at their end, later ones at zero. With segment lengths 1000, 500 and 2000, a value
            // of 1200 puts the first at 1000, the replacement at 200 and the last at 0.
            set
            {
                var val = value;
                if (val < 0)
                {
                    val = 0;
                }
                else if (val > Length)
                {
                    val = Length;
                }

                if (_replaceReader == null)
                {
                    if (val > _beginSampleProvider.Length)
                    {
                        _beginSampleProvider.Position = _beginSampleProvider.Length;
                        _endSampleProvider.Position = val - _beginSampleProvider.Length;
                    }
                    else
                    {
                        _beginSampleProvider.Position = val;
                        _endSampleProvider.Position = 0;
                    }
                }
                else
                {
                    if (val > _beginSampleProvider.Length + _replaceReader.Length)
                    {
                        _beginSampleProvider.Position = _beginSampleProvider.Length;
                        _replaceReader.Position = _replaceReader.Length;
                        _endSampleProvider.Position = val - _beginSampleProvider.Length - _replaceReader.Length;
                    }
                    else if (val > _beginSampleProvider.Length)
                    {
                        _beginSampleProvider.Position = _beginSampleProvider.Length;
                        _replaceReader.Position = val - _beginSampleProvider.Length;
                        _endSampleProvider.Position = 0;
                    }
                    else
                    {
                        _beginSampleProvider.Position = val;
                        _replaceReader.Position = 0;
                        _endSampleProvider.Position = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Times are derived from byte counts, so they describe the spliced output rather than the
        /// source.
        /// </summary>
        public override TimeSpan TotalTime => TimeSpan.FromSeconds(Length / (double)WaveFormat.AverageBytesPerSecond);
        public override TimeSpan CurrentTime
        {
            get
            {
                return TimeSpan.FromSeconds(Position / (double)WaveFormat.AverageBytesPerSecond);
            }
            set
            {
                Position = (long)(value.TotalSeconds * WaveFormat.AverageBytesPerSecond);
            }
        }

        public BaseReplaceEditToolProvider(TimeSpan start, TimeSpan end) : base(start, end)
        {

        }

        protected abstract BaseReplaceEditToolProvider CreateNewInstance();
        /// <summary>
        /// Copies the computed positions and reopens the replacement file by name instead of
        /// running LoadReplaceAudio again. The new outer segments are built from fresh clones of
        /// this instance's source.
        /// </summary>
        public override BaseAudioEditToolProvider Clone()
        {
            var clone = CreateNewInstance();
            clone.SourceProvider = CloneSourceProvider();
            clone._startFloatPos = _startFloatPos;
            clone._endFloatPos = _endFloatPos;
            clone._startPos = _startPos;
            clone._endPos = _endPos;
            clone.isClone = true;
            if (_replaceReader != null)
            {
                clone._replaceReader = new AudioFileReader(_replaceReader.FileName);
            }
            CreateSampleProvider(out clone._beginSampleProvider, out clone._endSampleProvider);
            return clone;
        }

        #region 初始化
        /// <summary>
        /// Must run before any read, since it creates the outer segments. base.Length reads the
        /// source's length rather than the spliced Length, so the clamps keep both positions inside
        /// the original audio.
        /// </summary>
        public override void Init(ISampleProvider sourceProvider)
        {
            base.Init(sourceProvider);

            if (!isClone)
            {
                _replaceReader = LoadReplaceAudio();
            }

            _startPos = (long)(BeginTime.TotalSeconds * WaveFormat.AverageBytesPerSecond);
            _endPos = (long)(EndTime.TotalSeconds * WaveFormat.AverageBytesPerSecond);
            //对齐
            _startPos = SourceToDest(_startPos);
            _endPos = SourceToDest(_endPos);
            //裁剪
            if (_startPos > base.Length)
            {
                _startPos = base.Length;
            }
            if (_endPos > base.Length)
            {
                _endPos = base.Length;
            }

            _startFloatPos = _startPos / 4;
            _endFloatPos = _endPos / 4;
            // Segments that Clone already made are released before new ones replace them.
            _beginSampleProvider?.Dispose();
            _endSampleProvider?.Dispose();
            CreateSampleProvider(out _beginSampleProvider, out _endSampleProvider);
        }

        /// <summary>
        /// The end segment runs from EndTime to the source's total time. Each segment gets its own
        /// source clone, so their positions do not interfere.
        /// </summary>
        private void CreateSampleProvider(out SelectedRangeEditToolProvider begin, out SelectedRangeEditToolProvider end)
        {
            begin = new SelectedRangeEditToolProvider(TimeSpan.Zero, BeginTime);
            begin.Init(CloneSourceProvider());

            end = new SelectedRangeEditToolProvider(EndTime, base.TotalTime);
            end.Init(CloneSourceProvider());
        }

        /// <summary>
        /// 载入替代音频流
        /// </summary>
        /// <returns></returns>
        protected abstract AudioFileReader LoadReplaceAudio();

        #endregion

        /// <summary>
        /// Picks the segment that holds Position and returns in maxCount the floats left in it,
        /// never less than 1, so one read does not cross into the next segment. With a 10000-byte
        /// first segment and Position 4000, maxCount is 1500. Without a replacement, the first
        /// segment's limit is measured up to _startPos.
        /// </summary>
        protected virtual ISampleProvider GetCurrentProvider(out int maxCount)
        {
            var pos = Position;
            if (_replaceReader == null)
            {
                if (pos < _beginSampleProvider.Length)
                {
                    maxCount = (int)(_startPos - pos) / 4;
                    if (maxCount < 1)
                    {
                        maxCount = 1;
                    }
                    return _beginSampleProvider;
                }
                else
                {
                    maxCount = (int)(Length - pos) / 4;
                    if (maxCount < 1)
                    {
                        maxCount = 1;
                    }
                    return _endSampleProvider;
                }
            }
            else
            {
                if (pos < _beginSampleProvider.Length)
                {
                    maxCount = (int)(_beginSampleProvider.Length - pos) / 4;
                    if (maxCount < 1)
                    {
                        maxCount = 1;
                    }
                    return _beginSampleProvider;
                }
                else if (pos < _beginSampleProvider.Length + _replaceReader.Length)
                {
                    maxCount = (int)(_beginSampleProvider.Length + _replaceReader.Length - pos) / 4;
                    if (maxCount < 1)
                    {
                        maxCount = 1;
                    }
                    // A new wrapper is made on each call; reading through it advances
                    // _replaceReader itself, which is what Position consults.
                    return _replaceReader.ToSampleProvider();
                }
                else
                {
                    maxCount = (int)(_beginSampleProvider.Length + _replaceReader.Length + _endSampleProvider.Length - pos) / 4;
                    if (maxCount < 1)
                    {
                        maxCount = 1;
                    }
                    return _endSampleProvider;
                }
            }
        }
        /// <summary>
        /// Reads segment by segment until the request is filled or the end of the spliced stream is
        /// reached.
        /// </summary>
        public override int Read(float[] buffer, int offset, int count)
        {
            var readCount = 0;
            var r = Math.Min(count, Length - Position);
            while (readCount < r && Position < Length)
            {
                var c = count - readCount;
                var p = GetCurrentProvider(out var maxCount);
                c = Math.Min(c, maxCount);

                var r1 = p.Read(buffer, offset + readCount, c);
                // When a segment yields nothing while data remains, Position advances by the
                // requested floats times 4 bytes to step past the gap. At the end, the loop stops.
                if (r1 == 0)// 上一段音频读取完到下一段读取不到的情况
                {
                    if (Position < Length)
                    {
                        Position += c * 4;
                    }
                    else
                    {
                        break;
                    }
                }
                readCount += r1;
            }
            return readCount;
        }
        /// <summary>
        /// After the edit, the selection starts at BeginTime and lasts as long as the replacement:
        /// a cut leaves an empty selection at BeginTime, and a 5 s replacement at 2 s gives 2 s to
        /// 7 s.
        /// </summary>
        public override bool GetNewSelectedRange(out TimeSpan beginTime, out TimeSpan endTime)
        {
            beginTime = BeginTime;
            if (_replaceReader == null)
            {
                endTime = beginTime;
            }
            else
            {
                endTime = beginTime + _replaceReader.TotalTime;
            }
            return true;
        }

        /// <summary>
        /// Releases the replacement and both outer segments; the base class then disposes the
        /// source.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            _replaceReader?.Dispose();

            _beginSampleProvider?.Dispose();
            _endSampleProvider?.Dispose();
        }
    }
}

/*
 * Exposes only a chosen time range of a source as a sample provider. Init turns the begin and end
 * times into byte offsets, using the source's average byte rate and SourceToDest, clamped to the
 * source length. Position, Length and CurrentTime are then reported relative to the range start,
 * while Read keeps the source position inside the range. Other code uses it to save a slice to
 * disk, and after a range edit it reports the whole slice as the new selection.
 */
using NAudio.Wave;
using System;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 选中范围编辑提供组件
    /// </summary>
    public class SelectedRangeEditToolProvider : BaseSelectedRangeimeEditToolProvider
    {
        /// <summary>
        /// 开始的浮点数位置（浮点数操作时需使用）
        /// </summary>
        private long _startFloatPos;
        /// <summary>
        /// 结束的浮点数位置（浮点数操作时需使用）
        /// </summary>
        private long _endFloatPos;
        /// <summary>
        /// 开始的位置
        /// </summary>
        private long _startPos;
        /// <summary>
        /// 结束的位置
        /// </summary>
        private long _endPos;
        /// <summary>
        /// 播放位置
        /// </summary>
        public override long Position
        {
            get
            { 
                // The relative position is the source position minus the range start, floored at 0
                // when the source is still before the range and capped at the range's Length.
                long pos = base.Position - _startPos;

                if (pos < 0) pos = 0;
                if (pos > Length) pos = Length;
                return pos;
            }
            set
            {
                // Setting adds the range start back and clamps to the source length only. The
                // range end is enforced by Read.
                long pos = value + this._startPos;

                if (pos < 0) pos = 0;
                else if (pos > base.Length) pos = base.Length;
                base.Position = pos;
            }
        }
        /// <summary>
        /// 总播放长度
        /// </summary>
        public override long Length { get => _endPos - _startPos; }
        /// <summary>
        /// 总播放时间
        /// </summary>
        public override TimeSpan TotalTime { get => EndTime - BeginTime; }
        /// <summary>
        /// 当前播放时间
        /// </summary>
        public override TimeSpan CurrentTime
        {
            get
            {
                // Time is scaled from the byte position: Position 50000 of Length 100000 over a 4
                // s range gives 2 s. A zero Length yields NaN, which TimeSpan.FromSeconds rejects
                // with an exception.
                return TimeSpan.FromSeconds(Position / (double)Length * TotalTime.TotalSeconds);
            }
            set
            {
                // This is the inverse of the getter, and the result then passes through the
                // Position setter's clamping.
                this.Position = (long)((value.TotalSeconds / TotalTime.TotalSeconds) * Length);
            }
        }

        /// <summary>
        /// 选中范围编辑提供组件
        /// </summary>
        /// <param name="start">开始时间</param>
        /// <param name="end">结束时间</param>
        public SelectedRangeEditToolProvider(TimeSpan start, TimeSpan end) : base(start, end)
        {
        }
        /// <summary>
        /// 组件初始化（被外部调用）
        /// </summary>
        /// <param name="sourceProvider">音频播放输出器</param>
        public override void Init(ISampleProvider sourceProvider)
        {
            // This runs before the conversions below, which read WaveFormat and base.Length.
            base.Init(sourceProvider);
            // Seconds times average bytes per second gives a byte offset. For example, 2.5 s at
            // 352800 B/s (44.1 kHz stereo float) is 882000.
            this._startPos = (long)(BeginTime.TotalSeconds * WaveFormat.AverageBytesPerSecond);
            this._endPos = (long)(EndTime.TotalSeconds * WaveFormat.AverageBytesPerSecond);
            // The offsets go through SourceToDest before they are compared with base.Length and
            // base.Position.
            this._startPos = SourceToDest(this._startPos);
            this._endPos = SourceToDest(this._endPos);
            // A range that runs past the end is cut back to the source length.
            if (_startPos > base.Length) _startPos = base.Length;
            if (_endPos > base.Length) _endPos = base.Length;
            // Byte offsets are divided by 4, the size of one float sample. These values are only
            // copied by Clone.
            this._startFloatPos = this._startPos / 4;
            this._endFloatPos = this._endPos / 4;
        }
        /// <summary>
        /// 复制当前编辑组件
        /// </summary>
        /// <returns>编辑组件</returns>
        public override BaseAudioEditToolProvider Clone()
        {
            // The clone gets its own copy of the source plus the offsets already worked out, so it
            // needs no Init call.
            return new SelectedRangeEditToolProvider(BeginTime, EndTime)
            {
                SourceProvider = this.CloneSourceProvider(),
                _startFloatPos = _startFloatPos,
                _endFloatPos = _endFloatPos,
                _startPos = _startPos,
                _endPos = _endPos,
            };
        }
        /// <summary>
        /// 读取播放数据
        /// </summary>
        /// <param name="buffer">读取数据缓冲器</param>
        /// <param name="offset">偏移量（从缓存的offset位置开始写入）</param>
        /// <param name="count">读取的最大数量</param>
        /// <returns>实际读取的数量</returns>
        public override int Read(float[] buffer, int offset, int count)
        {
            // Read works on absolute positions: it returns nothing at or past the range end, and a
            // position before the start jumps to the start.
            if (base.Position >= _endPos) return 0;
            if (base.Position < _startPos) base.Position = _startPos;
            // count is in floats of 4 bytes each. With base.Position 800000, _endPos 882000 and
            // count 44100, the request would end at 976400, so count is cut to (882000 - 800000) /
            // 4 = 20500.
            if (base.Position + count * 4 > _endPos)
            {
                count = (int)(_endPos - base.Position) / 4;
            }
            // Samples come straight from SourceProvider, and the bounds above are the only limit
            // applied.
            return SourceProvider.Read(buffer, offset, count);
        }
        /// <summary>
        /// 获取新的选中范围
        /// </summary>
        /// <param name="beginTime">起始时间点</param>
        /// <param name="endTime">结束时间点</param>
        /// <returns>true成功获取,false获取失败</returns>
        public override bool GetNewSelectedRange(out TimeSpan beginTime, out TimeSpan endTime)
        {
            // Once this slice becomes the editor's audio, the selection covers all of it, from
            // zero to the range length. The method therefore always succeeds.
            beginTime = TimeSpan.Zero;
            endTime = TotalTime;
            return true;
        }
    }
}

using TorlaVex.AudioClips.Core.Editor;
using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace TorlaVex.AudioClips.Core
{
    /// <summary>
    /// 音频帮助类
    /// </summary>
    public interface IAudioHelper
    {
        /// <summary>
        /// 文件名
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// 音频支持的拓展名
        /// </summary>
        string[] SupportedExtensions { get; }

        /// <summary>
        /// 文件过滤字符串
        /// </summary>
        string FileFilterStr { get; }

        /// <summary>
        /// 是否已加载文件
        /// </summary>
        bool IsLoad { get; }

        /// <summary>
        /// 当前时间
        /// </summary>
        TimeSpan CurrentTime { get; set; }

        /// <summary>
        /// 总时长
        /// </summary>
        TimeSpan TotalTime { get; }

        /// <summary>
        /// 播放状态
        /// </summary>
        AudioPlayState State { get; }

        /// <summary>
        /// 能否撤销操作
        /// </summary>
        bool CanUndo { get; }

        /// <summary>
        /// 能否重做操作
        /// </summary>
        bool CanRedo { get; }

        /// <summary>
        /// 当成功加载音频后触发的时间
        /// </summary>
        event EventHandler Loaded;

        /// <summary>
        /// 当卸载音频后触发的时间
        /// </summary>
        event EventHandler Unloaded;

        /// <summary>
        /// 当播放状态发生改变触发的事件
        /// </summary>
        event EventHandler<AudioPlayStateChangedEventArgs> AudioPlayStateChanged;

        /// <summary>
        /// 当音频当前时间改变时触发的事件
        /// </summary>
        event EventHandler<AudioCurrentTimeChangedEventArgs> AudioCurrentTimeChanged;

        /// <summary>
        /// 选择的时间段改变时触发的事件
        /// </summary>
        event EventHandler<SelectedRangeTimeChangedEventArgs> SelectedRangeTimeChanged;

        /// <summary>
        /// 产生新编辑时触发的事件
        /// </summary>
        event EventHandler NewEdit;

        /// <summary>
        /// 加载音频
        /// </summary>
        /// <param name="fileName"></param>
        void Load(string fileName);

        /// <summary>
        /// 卸载当前加载的音频
        /// </summary>
        void Unload();

        /// <summary>
        /// 将编辑后音频保存到指定位置
        /// </summary>
        /// <param name="savePath"></param>
        void Save(string savePath, SaveSettings settings);

        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="startTime"></param>
        void Play(TimeSpan? startTime = null);

        /// <summary>
        /// 暂停音频播放
        /// </summary>
        void Pause();

        /// <summary>
        /// 停止音频播放
        /// </summary>
        void Stop();

        /// <summary>
        /// 重置编辑器编辑状态
        /// </summary>
        void ResetEditor();

        /// <summary>
        /// 剪切
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        void Cut(TimeSpan beginTime, TimeSpan endTime);

        /// <summary>
        /// 复制音频
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        void Copy(TimeSpan beginTime, TimeSpan endTime);

        /// <summary>
        /// 保留时间范围内的音频
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        void Keep(TimeSpan beginTime, TimeSpan endTime);

        /// <summary>
        /// 音频淡入
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        void FadeIn(TimeSpan beginTime, TimeSpan endTime);

        /// <summary>
        /// 音频淡出
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        void FadeOut(TimeSpan beginTime, TimeSpan endTime);

        /// <summary>
        /// 将剪切或复制的音频粘贴到指定时间
        /// </summary>
        /// <param name="time"></param>
        void PasteToTime(TimeSpan time);

        /// <summary>
        /// 将剪切或复制的音频替换到指定时间段
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        void PasteToTimeRnage(TimeSpan beginTime, TimeSpan endTime);

        /// <summary>
        /// 降噪处理
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="level"></param>
        void Noise(TimeSpan beginTime, TimeSpan endTime, NoiseLevel level);

        /// <summary>
        /// 音调高低
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="pitchShift"></param>
        void PitchShift(TimeSpan beginTime, TimeSpan endTime, int pitchShift);

        /// <summary>
        /// 音频速度
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="speed"></param>
        /// <param name="highQuality"></param>
        void ChangeSpeed(TimeSpan beginTime, TimeSpan endTime, float speed, bool highQuality);

        /// <summary>
        /// 插入另一个音频
        /// </summary>
        /// <param name="time"></param>
        /// <param name="fileName"></param>
        void InsertAudio(TimeSpan time, string fileName);

        /// <summary>
        /// 插入静音
        /// </summary>
        /// <param name="time"></param>
        /// <param name="silenceTime"></param>
        void InsertSilence(TimeSpan time, TimeSpan silenceTime);

        /// <summary>
        /// 使用另一个音频替换范围内容
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="fileName"></param>
        void ReplaceAudio(TimeSpan beginTime, TimeSpan endTime, string fileName);

        /// <summary>
        /// 使用静音替换范围内容
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="silenceTime"></param>
        void ReplaceSilence(TimeSpan beginTime, TimeSpan endTime, TimeSpan silenceTime);

        /// <summary>
        /// 删除时间范围内的静音段
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        void RemoveSilence(TimeSpan beginTime, TimeSpan endTime);

        /// <summary>
        /// 设置音量
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="volume"></param>
        void SetVolume(TimeSpan beginTime, TimeSpan endTime, float volume);

        /// <summary>
        /// 设置背景音乐
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="fileName"></param>
        /// <param name="volume"></param>
        /// <param name="repeat"></param>
        void SetBGM(TimeSpan beginTime, TimeSpan endTime, string fileName, float volume, bool repeat);

        /// <summary>
        /// 提取人声
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        void ExtractingVocals(TimeSpan beginTime, TimeSpan endTime);

        /// <summary>
        /// 提取伴奏
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        void ExtractingBGM(TimeSpan beginTime, TimeSpan endTime);

        /// <summary>
        /// 将音频压实指定压缩比
        /// </summary>
        /// <param name="CompressionLevel"></param>
        /// <param name="savePath"></param>
        void Compression(int CompressionLevel,string savePath);

        /// <summary>
        /// 问询是否还存放着复制的音频
        /// </summary>
        /// <returns></returns>
        bool HasCopyAudioData();

        /// <summary>
        /// 撤销操作
        /// </summary>
        void Undo();

        /// <summary>
        /// 重做操作
        /// </summary>
        void Redo();


        /// <summary>
        /// 获取音频波形
        /// </summary>
        /// <param name="waveformWidth"></param>
        /// <returns></returns>
        IEnumerable<WaveformItem> GetWaveform(double waveformWidth);
    }
}

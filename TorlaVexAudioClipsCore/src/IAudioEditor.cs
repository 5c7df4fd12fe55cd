using TorlaVex.AudioClips.Core.Editor.Transactions;
using TorlaVex.AudioClips.Core.Tools;
using System;
using TorlaVex.AudioClips.Core.Editor;

namespace TorlaVex.AudioClips.Core
{
    /// <summary>
    /// 音频编辑器
    /// </summary>
    public interface IAudioEditor
    {

        /// <summary>
        /// 能否撤销操作
        /// </summary>
        bool CanUndo { get; }

        /// <summary>
        /// 能否重做操作
        /// </summary>
        bool CanRedo { get; }

        /// <summary>
        /// 当产生新编辑时触发的事件
        /// </summary>
        event EventHandler NewEdit;

        /// <summary>
        /// 选定范围改变时触发的事件
        /// </summary>
        event EventHandler<SelectedRangeTimeChangedEventArgs> SelectedRangeTimeChanged;

        /// <summary>
        /// 克隆编辑器
        /// </summary>
        /// <returns></returns>
        IAudioEditor CloneEditor();

        /// <summary>
        /// 读取音频
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        int Read(float[] buffer, int offset, int count);

        /// <summary>
        /// 读取音频
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        int Read(byte[] buffer, int offset, int count);

        /// <summary>
        /// 提交事务
        /// </summary>
        /// <param name="trans"></param>
        void PushTrans(ITransaction trans);

        /// <summary>
        /// 撤销事务
        /// </summary>
        void UndoTrans();

        /// <summary>
        /// 重做事务
        /// </summary>
        void RedoTrans();

        /// <summary>
        /// 重置编辑器所有记录
        /// </summary>
        void Reset();

        /// <summary>
        /// 获取选择的时间
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        bool GetSelectedTime(out TimeSpan begin, out TimeSpan end);
    }
}

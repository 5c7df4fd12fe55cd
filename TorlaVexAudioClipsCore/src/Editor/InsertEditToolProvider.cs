/*
 * Supplies the audio for an insert edit. The chosen file is converted to the editor's wave format
 * and handed to the replace-style base class, which places it using the begin and end times.
 * CreateNewInstance copies the same times and file path into a fresh provider.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 插入编辑工具提供组件
    /// </summary>
    public class InsertEditToolProvider : BaseReplaceEditToolProvider
    {
        /// <summary>
        /// 插入文件
        /// </summary>
        protected string r_insertFile;
        /// <summary>
        /// 实例化插入编辑工具提供组件
        /// </summary>
        /// <param name="start">起始时间点</param>
        /// <param name="end">结束时间点</param>
        /// <param name="insertFile">插入文件</param>
        public InsertEditToolProvider(TimeSpan start, TimeSpan end, string insertFile) : base(start, end)
        {
            r_insertFile = insertFile;
        }
        /// <summary>
        /// 创建新的编辑工具提供组件实例
        /// </summary>
        /// <returns>编辑工具提供组件实例</returns>
        protected override BaseReplaceEditToolProvider CreateNewInstance()
        {
            return new InsertEditToolProvider(BeginTime, EndTime, r_insertFile);
        }
        /// <summary>
        /// 加载用于替换的音频
        /// </summary>
        /// <returns>音频读取器</returns>
        protected override NAudio.Wave.AudioFileReader LoadReplaceAudio()
        {
            // ConvertAudio writes a new converted temp file under the shared lock and opens a
            // reader on it, so each call makes its own file and reader.
            return Helpers.AudioTempFileHelper.ConvertAudio(r_insertFile, WaveFormat);
        }
    }
}

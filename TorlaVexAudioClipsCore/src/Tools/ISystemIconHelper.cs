using TorlaVex.AudioClips.Core.Attributes;
using TorlaVex.AudioClips.Core.Tools.Impls;
using System.Drawing;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 系统图标帮助类
    /// </summary>
    [DefaultImplementType(typeof(SystemIconHelper))]
    public interface ISystemIconHelper : IHelper
    {
        /// <summary>
        /// 获取指定文件类型的图标
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="isSmallIcon"></param>
        /// <returns></returns>
        Icon GetFileIcon(string fileName, bool isSmallIcon);

        /// <summary>
        /// 获取一个文件夹图标
        /// </summary>
        /// <param name="isSmallIcon"></param>
        /// <returns></returns>
        Icon GetFolderIcon(bool isSmallIcon);

        /// <summary>
        /// 获取一个真实存在的文件夹图标
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="isSmallIcon"></param>
        /// <returns></returns>
        Icon GetFolderIcon(string folderName, bool isSmallIcon);

        /// <summary>
        /// 获取硬盘分区图标
        /// </summary>
        /// <param name="driverMark"></param>
        /// <param name="isSmallIcon"></param>
        /// <returns></returns>
        Icon GetDriverIcon(char driverMark, bool isSmallIcon);
    }
}

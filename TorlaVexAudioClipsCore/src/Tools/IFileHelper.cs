using TorlaVex.AudioClips.Core.Attributes;
using TorlaVex.AudioClips.Core.Tools.Impls;
using System.Collections.Generic;
using System.IO;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 文件帮助类
    /// </summary>
    [DefaultImplementType(typeof(FileHelper))]
    public interface IFileHelper : IHelper
    {
        /// <summary>
        /// 尝试删除指定文件，如果失败返回false
        /// </summary>
        /// <param name="filePath"></param>
        bool TryDeleteFile(string filePath);

        /// <summary>
        /// 获取指定目录第一层的文件信息
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        IEnumerable<FileSystemInfo> GetFileSystemInfos(string directory);

        /// <summary>
        /// 将指定大小单位转换为另一种大小单位
        /// </summary>
        /// <param name="size"></param>
        /// <param name="sizeUnit"></param>
        /// <param name="outputSizeUnit"></param>
        /// <returns></returns>
        double ChangeFileSizeUnit(double size, FileSizeUnit sizeUnit, FileSizeUnit outputSizeUnit);

        /// <summary>
        /// 将指定大小单位转换为另一种大小单位并自动检测合适单位
        /// </summary>
        /// <param name="size"></param>
        /// <param name="sizeUnit"></param>
        /// <param name="outputSizeUnit"></param>
        /// <returns></returns>
        double ChangeFileSizeUnitAuto(double size, FileSizeUnit sizeUnit, out FileSizeUnit outputSizeUnit);

        /// <summary>
        /// 将指定大小单元的文件大小转换为字符串
        /// </summary>
        /// <param name="size"></param>
        /// <param name="sizeUnit"></param>
        /// <param name="outputSizeUnit"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        string FileSizeToString(double size, FileSizeUnit sizeUnit, FileSizeUnit outputSizeUnit, string format = "0.00");

        /// <summary>
        /// 将指定大小单元的文件大小转换为字符串，并且自动检测合适的单位
        /// </summary>
        /// <param name="size"></param>
        /// <param name="sizeUnit"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        string FileSizeToStringAuto(double size, FileSizeUnit sizeUnit = FileSizeUnit.Bytes, string format = "0.00");
    }
}

/*
 * Small file-system helpers: they delete a file without throwing, list a folder's entries, and
 * convert byte sizes between units in steps of 1024 and format them. The Auto versions pick the
 * unit that brings the value into [1, 1024) where the unit range allows.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TorlaVex.AudioClips.Core.Tools.Impls
{
    /// <summary>
    /// 文件帮助类
    /// </summary>
    public class FileHelper : IFileHelper
    {
        public bool TryDeleteFile(string filePath)
        {
            try
            {
                // A file that is already absent counts as success; any exception gives false.
                if (File.Exists(filePath)) File.Delete(filePath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public IEnumerable<FileSystemInfo> GetFileSystemInfos(string directory)
        {
            return new DirectoryInfo(directory).GetFileSystemInfos();
        }

        public double ChangeFileSizeUnit(double size, FileSizeUnit sizeUnit, FileSizeUnit outputSizeUnit)
        {
            // Works on the enum's numeric values, e.g. with consecutive units, 3 in MB to KB is 3
            // × 1024^1 = 3072.
            return size * Math.Pow(1024, (int)sizeUnit - (int)outputSizeUnit);
        }

        public double ChangeFileSizeUnitAuto(double size, FileSizeUnit sizeUnit, out FileSizeUnit outputSizeUnit)
        {
            outputSizeUnit = sizeUnit;
            // Example: 1,572,864 Bytes becomes 1536 KB, then 1.5 MB.
            while (Math.Abs(size) >= 1024 && outputSizeUnit < FileSizeUnit.PB)
            {
                size /= 1024;
                outputSizeUnit++;
            }
            // Scales small values down a unit, e.g. 0.5 KB to 512 Bytes. Zero is excluded because
            // it would loop down to Bytes for nothing.
            while (Math.Abs(size) < 1 && size != 0 && outputSizeUnit > FileSizeUnit.Bytes)
            {
                size *= 1024;
                outputSizeUnit--;
            }
            return size;
        }

        public string FileSizeToString(double size, FileSizeUnit sizeUnit, FileSizeUnit outputSizeUnit, string format = "0.00")
        {
            // The unit's enum name is appended with no space, e.g. "1.50MB".
            return ChangeFileSizeUnit(size, sizeUnit, outputSizeUnit).ToString(format) + outputSizeUnit;
        }

        public string FileSizeToStringAuto(double size, FileSizeUnit sizeUnit = FileSizeUnit.Bytes, string format = "0.00")
        {
            var value = ChangeFileSizeUnitAuto(size, sizeUnit, out var unit);
            return value.ToString(format) + unit;
        }
    }
}

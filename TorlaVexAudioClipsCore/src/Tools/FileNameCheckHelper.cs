/*
 * Gives a path that no file uses yet, by numbering the file name while keeping the folder and
 * extension.
 */
using System.IO;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 文件名检查帮助类
    /// </summary>
    public static class FileNameCheckHelper
    {
        /// <summary>
        /// 路径已存在时在文件名后追加 (1)、(2)… 直到得到不存在的路径
        /// </summary>
        public static string GetNewPathForDupes(string path)
        {
            // A free path is returned unchanged.
            if (!File.Exists(path)) return path;
            string directory = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);
            int index = 1;
            string newPath;
            do
            {
                // Example: when "song.mp3" exists, "song (1).mp3" is tried first, because index++
                // yields 1 before incrementing, and then "song (2).mp3" if that one is taken too.
                newPath = Path.Combine(directory, $"{name} ({index++}){ext}");
            } while (File.Exists(newPath));
            return newPath;
        }
    }
}

/*
 * Keeps named on/off flags as empty files in a Flags folder under the user config directory: a
 * flag is set when its file exists. Set and Remove report failure as false instead of throwing,
 * and removing an absent flag returns true. The name is used as a file name, so it must be valid
 * as one.
 */
using System.IO;

namespace TorlaVex.AudioClips.Core.Tools.Impls
{
    /// <summary>
    /// 标记帮助类：每个标记是标记目录下的一个空文件
    /// </summary>
    public class FlagHelper : IFlagHelper
    {
        public string FlagDirectory => Path.Combine(AppInfo.Current.UserConfigDirectory, "Flags");

        public bool SetFlag(string name)
        {
            try
            {
                Directory.CreateDirectory(FlagDirectory);
                File.WriteAllBytes(Path.Combine(FlagDirectory, name), new byte[0]);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool RemoveFlag(string name)
        {
            return Utils.GetFileHelper().TryDeleteFile(Path.Combine(FlagDirectory, name));
        }

        public bool HasFlag(string name)
        {
            return File.Exists(Path.Combine(FlagDirectory, name));
        }
    }
}

/*
 * Plain data holder for a shortcut's file path, target, working folder, icon location and
 * description.
 */
namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 快捷方式信息
    /// </summary>
    public class ShortcutInfo
    {
        public string ShortcutPath { get; set; }
        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public string IconLocation { get; set; }
        public string Description { get; set; }
    }
}

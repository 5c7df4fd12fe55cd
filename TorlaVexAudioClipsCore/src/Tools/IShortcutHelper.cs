using TorlaVex.AudioClips.Core.Attributes;
using TorlaVex.AudioClips.Core.Tools.Impls;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 快捷方式帮助类
    /// </summary>
    [DefaultImplementType(typeof(ShortcutHelper))]
    public interface IShortcutHelper : IHelper
    {
        /// <summary>
        /// 在桌面创建一个快捷方式
        /// </summary>
        /// <param name="shortcutName"></param>
        /// <param name="targetPath"></param>
        /// <param name="description"></param>
        /// <param name="workingDirectory"></param>
        /// <param name="iconLocation"></param>
        void CreateToDesktop(string shortcutName, string targetPath, string description = null, string workingDirectory = null, string iconLocation = null);

        /// <summary>
        /// 在桌面创建一个快捷方式如果创建失败则返回false
        /// </summary>
        /// <param name="shortcutName"></param>
        /// <param name="targetPath"></param>
        /// <param name="description"></param>
        /// <param name="workingDirectory"></param>
        /// <param name="iconLocation"></param>
        /// <returns></returns>
        bool TryCreateToDesktop(string shortcutName, string targetPath, string description = null, string workingDirectory = null, string iconLocation = null);

        /// <summary>
        /// 根据快捷方式信息创建一个快捷方式
        /// </summary>
        /// <param name="shortcutInfo"></param>
        void Create(ShortcutInfo shortcutInfo);

        /// <summary>
        /// 根据快捷方式信息创建一个快捷方式，如果失败则返回false
        /// </summary>
        /// <param name="shortcutInfo"></param>
        /// <returns></returns>
        bool TryCreate(ShortcutInfo shortcutInfo);
    }
}

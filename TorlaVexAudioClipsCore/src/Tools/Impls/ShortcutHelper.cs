/*
 * Creates Windows shortcut files through the WScript.Shell COM object. The desktop methods build a
 * path in the current user's desktop folder, adding ".lnk" when the name ends in neither ".lnk"
 * nor ".url", and pass a ShortcutInfo to Create. Create sets the target and any optional fields
 * that are not blank, then saves the file. Each Try method wraps its counterpart and turns any
 * exception into false.
 */
using TorlaVex.AudioClips.Core.Tools.Impls;

using System;
using System.Collections.Concurrent;
using System.IO;

namespace TorlaVex.AudioClips.Core.Tools.Impls
{
    /// <summary>
    /// 快捷方式帮助接口实现程序。
    /// </summary>
    public class ShortcutHelper : IShortcutHelper
    {
        /// <summary>
        /// 创建到桌面的快捷方式。
        /// </summary>
        /// <param name="shortcutName">快捷方式的名称，如果没有扩展名将会自动添加.lnk。</param>
        /// <param name="targetPath">快捷方式的目标路径，可以是文件也可以是一个目录。</param>
        /// <param name="description">快捷方式的说明信息。</param>
        /// <param name="workingDirectory">快捷方式的工作路径，为空时不设置。</param>
        /// <param name="iconLocation">快捷方式显示的图标路径。</param>
        public void CreateToDesktop(string shortcutName, string targetPath, string description = null, string workingDirectory = null, string iconLocation = null)
        {
            // Both required values are checked before any path is built, so a blank name never
            // reaches the desktop folder.
            Verify.IsNullOrWhiteSpace(shortcutName, nameof(shortcutName));
            Verify.IsNullOrWhiteSpace(targetPath, nameof(targetPath));

            // DesktopDirectory is the user's physical desktop folder, not the virtual desktop
            // namespace.
            var desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // The check ignores case. For example, "Editor" becomes "Editor.lnk" and "Editor.URL"
            // stays as it is, while "Editor.txt" becomes "Editor.txt.lnk".
            if (!shortcutName.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase) && !shortcutName.EndsWith(".url", StringComparison.OrdinalIgnoreCase))
                shortcutName += ".lnk";
            var path = Path.Combine(desktopPath, shortcutName);

            Create(new ShortcutInfo
            {
                Description = description,
                IconLocation = iconLocation,
                ShortcutPath = path,
                TargetPath = targetPath,
                WorkingDirectory = workingDirectory,
            });
        }

        /// <summary>
        /// 尝试创建到桌面的快捷方式。
        /// </summary>
        /// <param name="shortcutName">快捷方式的名称，如果没有扩展名将会自动添加.lnk。</param>
        /// <param name="targetPath">快捷方式的目标路径，可以是文件也可以是一个目录。</param>
        /// <param name="description">快捷方式的说明信息。</param>
        /// <param name="workingDirectory">快捷方式的工作路径，为空时不设置。</param>
        /// <param name="iconLocation">快捷方式显示的图标路径。</param>
        /// <returns>操作是否成功。</returns>
        public bool TryCreateToDesktop(string shortcutName, string targetPath, string description = null, string workingDirectory = null, string iconLocation = null)
        {
            // Everything thrown by CreateToDesktop, including failed checks and COM errors, is
            // reported only as false.
            try
            {
                CreateToDesktop(shortcutName, targetPath, description, workingDirectory, iconLocation);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 创建快捷方式。
        /// </summary>
        /// <param name="shortcutInfo">快捷方式的相关定义信息。</param>
        public void Create(ShortcutInfo shortcutInfo)
        {
            Verify.IsNull(shortcutInfo, nameof(shortcutInfo));
            Verify.IsNullOrWhiteSpace(shortcutInfo.ShortcutPath, "shortcutInfo.ShortcutPath");
            Verify.IsNullOrWhiteSpace(shortcutInfo.TargetPath, "shortcutInfo.TargetPath");


            // The COM type is resolved from its ProgID at runtime and used through dynamic, so no
            // interop assembly is needed. A misspelled member therefore fails only when the line
            // runs.
            var shellType = Type.GetTypeFromProgID("WScript.Shell");
            dynamic shell = Activator.CreateInstance(shellType);

            // CreateShortcut only builds the shortcut object in memory; nothing is written to disk
            // until Save.
            dynamic link = shell.CreateShortcut(shortcutInfo.ShortcutPath);
            link.TargetPath = shortcutInfo.TargetPath;

            // Blank optional values are skipped, so the shortcut keeps the shell defaults instead
            // of being given empty strings.
            if (!string.IsNullOrWhiteSpace(shortcutInfo.WorkingDirectory))
                link.WorkingDirectory = shortcutInfo.WorkingDirectory;
            if (!string.IsNullOrWhiteSpace(shortcutInfo.IconLocation))
                link.IconLocation = shortcutInfo.IconLocation;
            if (!string.IsNullOrWhiteSpace(shortcutInfo.Description))
                link.Description = shortcutInfo.Description;

            link.Save();
        }

        /// <summary>
        /// 尝试创建快捷方式。
        /// </summary>
        /// <param name="shortcutInfo">快捷方式的相关定义信息。</param>
        /// <returns>操作是否成功。</returns>
        public bool TryCreate(ShortcutInfo shortcutInfo)
        {
            // Any exception from the checks or the COM calls becomes false, and its cause is
            // discarded.
            try
            {
                Create(shortcutInfo);

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}

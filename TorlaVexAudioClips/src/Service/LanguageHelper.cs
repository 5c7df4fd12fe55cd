/*
 * Switches the UI culture that localized resource lookups use.
 */
using System.Globalization;
using System.Threading;

namespace TorlaVex.AudioClips.Service
{
    /// <summary>
    /// 界面语言
    /// </summary>
    public static class LanguageHelper
    {
        /// <summary>
        /// 切换界面语言，name 为语言简短名字，如 zh-CN
        /// </summary>
        public static void SetLanguage(string name)
        {
            // Sets the current thread and the default for threads created later. An unknown name
            // throws CultureNotFoundException.
            CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);
        }
    }
}

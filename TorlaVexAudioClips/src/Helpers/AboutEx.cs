/*
 * Opens the about dialog modally in front of a given owner window.
 */
using System.Windows;
using Torlavex.AppBase;
using TorlaVex.AppCommonEx.WindowEx;

namespace TorlaVex.AudioClips.Helpers
{
    /// <summary>
    /// 关于窗口
    /// </summary>
    public static class AboutEx
    {
        /// <summary>
        /// 以 owner 为所有者打开关于窗口
        /// </summary>
        public static void OpenAboutWindowV2(AccountManager account, Window owner)
        {
            // ShowDialog blocks until the about window closes, and setting Owner first keeps it
            // above the owner window.
            new AboutWindow { Owner = owner }.ShowDialog();
        }
    }
}

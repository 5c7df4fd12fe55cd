/*
 * Gets Windows shell icons for files, folders and drives through SHGetFileInfo and returns them as
 * System.Drawing Icons. Each public method chooses a path and attribute flags and calls GetIcon.
 * GetIcon copies the native icon into a managed Icon and then frees the native handle. The result
 * is null when the shell gives no icon.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace TorlaVex.AudioClips.Core.Tools.Impls
{
    /// <summary>
    /// 系统图标帮助类（Shell SHGetFileInfo）
    /// </summary>
    public class SystemIconHelper : ISystemIconHelper
    {
        /// <summary>
        /// Mirrors the native SHFILEINFO with fixed 260- and 80-character buffers; Unicode matches
        /// the wide entry point used below.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;
        /// <summary>
        /// With this flag the shell does not touch the path and picks the icon from the name's
        /// extension and the given attributes, so it works for paths that don't exist.
        /// </summary>
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_DIRECTORY = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        private static Icon GetIcon(string path, uint attributes, bool useAttributes, bool isSmallIcon)
        {
            var info = new SHFILEINFO();
            uint flags = SHGFI_ICON | (isSmallIcon ? SHGFI_SMALLICON : SHGFI_LARGEICON) | (useAttributes ? SHGFI_USEFILEATTRIBUTES : 0);
            // The return value is ignored; success is judged by whether hIcon is set.
            SHGetFileInfo(path, attributes, ref info, (uint)Marshal.SizeOf(info), flags);
            if (info.hIcon == IntPtr.Zero) return null;
            // Icon.FromHandle does not own the handle; Clone gives an Icon that owns its own copy,
            // so destroying the native handle next is allowed.
            var icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }

        public Icon GetFileIcon(string fileName, bool isSmallIcon)
        {
            // An existing file gets its own icon (e.g. an exe's embedded one). A missing one is
            // looked up by name only, e.g. "C:\x\song.mp3" becomes "song.mp3", so its extension
            // decides.
            return GetIcon(File.Exists(fileName) ? fileName : Path.GetFileName(fileName), FILE_ATTRIBUTE_NORMAL, !File.Exists(fileName), isSmallIcon);
        }

        public Icon GetFolderIcon(bool isSmallIcon)
        {
            // The name is arbitrary; the directory attribute yields the generic folder icon.
            return GetIcon("folder", FILE_ATTRIBUTE_DIRECTORY, true, isSmallIcon);
        }

        public Icon GetFolderIcon(string folderName, bool isSmallIcon)
        {
            return GetIcon(folderName, FILE_ATTRIBUTE_DIRECTORY, false, isSmallIcon);
        }

        public Icon GetDriverIcon(char driverMark, bool isSmallIcon)
        {
            // E.g. 'C' gives "C:\". The zero attributes are ignored because the USEFILEATTRIBUTES
            // flag is not set.
            return GetIcon(driverMark + ":\\", 0, false, isSmallIcon);
        }
    }
}

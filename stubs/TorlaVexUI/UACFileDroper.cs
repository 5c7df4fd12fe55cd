// Stand-in for TorlaVexUI.UACFileDroper (the maker's UI library): accepts Explorer file drops on a
// window even when the process runs elevated, through WM_DROPFILES and the Win32 shell drop API.
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;

namespace TorlaVexUI
{
    public class UACDropEventArgs : EventArgs
    {
        public UACDropEventArgs(Point point, string[] files)
        {
            Point = point;
            Files = files;
        }

        /// <summary>Drop point in the window's device-independent coordinates.</summary>
        public Point Point { get; }

        public string[] Files { get; }
    }

    public class UACFileDroper
    {
        private const int WM_DROPFILES = 0x0233;
        private const int WM_COPYDATA = 0x004A;
        private const int WM_COPYGLOBALDATA = 0x0049;
        private const uint MSGFLT_ALLOW = 1;

        private Window _window;

        public event EventHandler<UACDropEventArgs> Drop;

        public void Register(Window window)
        {
            _window = window;
            var source = PresentationSource.FromVisual(window) as HwndSource;
            if (source == null) return;
            var hwnd = source.Handle;
            ChangeWindowMessageFilterEx(hwnd, WM_DROPFILES, MSGFLT_ALLOW, IntPtr.Zero);
            ChangeWindowMessageFilterEx(hwnd, WM_COPYDATA, MSGFLT_ALLOW, IntPtr.Zero);
            ChangeWindowMessageFilterEx(hwnd, WM_COPYGLOBALDATA, MSGFLT_ALLOW, IntPtr.Zero);
            DragAcceptFiles(hwnd, true);
            source.AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != WM_DROPFILES) return IntPtr.Zero;
            var hDrop = wParam;
            var count = DragQueryFile(hDrop, 0xFFFFFFFF, null, 0);
            var files = new string[count];
            for (uint i = 0; i < count; i++)
            {
                var length = DragQueryFile(hDrop, i, null, 0);
                var sb = new StringBuilder((int)length + 1);
                DragQueryFile(hDrop, i, sb, (uint)sb.Capacity);
                files[i] = sb.ToString();
            }
            DragQueryPoint(hDrop, out var pt);
            DragFinish(hDrop);
            var point = new Point(pt.X, pt.Y);
            var target = (HwndSource.FromHwnd(hwnd))?.CompositionTarget;
            if (target != null) point = target.TransformFromDevice.Transform(point);
            handled = true;
            Drop?.Invoke(this, new UACDropEventArgs(point, files));
            return IntPtr.Zero;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ChangeWindowMessageFilterEx(IntPtr hwnd, int message, uint action, IntPtr changeInfo);

        [DllImport("shell32.dll")]
        private static extern void DragAcceptFiles(IntPtr hwnd, bool accept);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint DragQueryFile(IntPtr hDrop, uint iFile, StringBuilder lpszFile, uint cch);

        [DllImport("shell32.dll")]
        private static extern bool DragQueryPoint(IntPtr hDrop, out POINT lppt);

        [DllImport("shell32.dll")]
        private static extern void DragFinish(IntPtr hDrop);
    }
}

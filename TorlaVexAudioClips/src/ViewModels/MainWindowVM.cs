/*
 * Drives the main window: on load it hooks the window's message loop and registers a second drop
 * source, then routes key presses and dropped files to the shared AudioVM. Files arrive either
 * through the WPF drag command or through the UACFileDroper's Drop event, which counts only when
 * the drop lands on the element named "dropBox". Both paths end in DropFilesHandler, which loads
 * the first file only if its extension is supported. Closing resets the file path and then clears
 * the temporary audio files.
 */
using TorlaVex.AppCommon;
using TorlaVex.AppCommon.U;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVexUI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace TorlaVex.AudioClips.ViewModels
{
    public class MainWindowVM:UIVm
    {
        private readonly UACFileDroper r_uacDroper = new UACFileDroper();

        /// <summary>
        /// Win32 key-down message id that WndProc compares against.
        /// </summary>
        const int WM_KEYDOWN = 0x0100;

        public AudioVM AudioVM { get; } = new AudioVM();
        public ICommand LoadedCommand => EnsureCommand(Loaded);
        public ICommand ClosedCommand => EnsureCommand(Closed);
        public ICommand DragCommand => EnsureCommand<DragEventArgs>(Drag);
        private void Loaded()
        {
            var p = PresentationSource.FromVisual(Application.Current.MainWindow) as HwndSource;
            // The null-conditional call skips the hook when the main window has no HwndSource.
            p?.AddHook(this.WndProc);

            r_uacDroper.Register(Application.Current.MainWindow);
            r_uacDroper.Drop += UACDroper_Drop;
        }


        private void Closed()
        {
            AudioVM.FilePath=null;

            AudioTempFileHelper.Clear();
        }
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            if (msg == WM_KEYDOWN)
            {
                // For WM_KEYDOWN, wParam holds the virtual-key code, which is turned into a WPF
                // Key here.
                var key = System.Windows.Input.KeyInterop.KeyFromVirtualKey((int)wParam);
              
                AudioVM.KeyDown(key);
                
                // Setting handled marks every key-down as consumed in the hook, so the editor
                // receives it through KeyDown instead of normal WPF input handling.
                handled = true;
            }

            return IntPtr.Zero;
        }

        private void UACDroper_Drop(object sender, UACDropEventArgs e)
        {
            // VisualHit is the topmost visual at the drop point, so a child drawn inside "dropBox"
            // does not match the name check.
            if (VisualTreeHelper.HitTest(Application.Current.MainWindow, e.Point) is HitTestResult pr)
            {
                if (pr.VisualHit is FrameworkElement fe && fe.Name == "dropBox")
                {
                    DropFilesHandler(e.Files);
                }
            }
        }
        private void Drag(DragEventArgs e)
        {
            try
            {
                // Reading FileDrop can throw COMException for some drag sources; the catch treats
                // that as no files.
                if (e.Data.GetData(DataFormats.FileDrop) is string[] data)
                {
                    e.Effects = DragDropEffects.Link;
                    DropFilesHandler(data);
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            { e.Effects = DragDropEffects.None; }
            e.Handled = true;
        }
        private void DropFilesHandler(string[] files)
        {
            if (files == null || files.Length == 0)
                return;

            // The import is reported before the extension check, so unsupported files are reported
            // as well.
            AppReport.Report("音频导入", "", "拖拽导入");

            // Only the first file counts: dropping "a.MP3" and "b.wav" loads a.MP3 when ".mp3" is
            // supported, because the comparison ignores case.
            var extension = System.IO.Path.GetExtension(files[0]);

            if (AudioVM.AudioHelper.SupportedExtensions
                      .Contains(extension, StringComparer.OrdinalIgnoreCase))
            {
                AudioVM.FilePath = files[0];
            }
            else
            {
                CUI.ShowNoticeMessageBox(GetXamlResources.GetXamlString("Key229"));
            }
        }
    }
}

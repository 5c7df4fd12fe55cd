/*
 * Clip page view model that imports one audio file by drag and drop into its AudioVM. Files reach
 * DropFilesHandler by two routes: the DragCommand bound in the view, and a UACFileDroper on the
 * main window. The UACFileDroper's Drop event counts only drops that hit an element named dropBox.
 * DropFilesHandler reports the import and loads the first file if its extension is supported;
 * otherwise it shows a notice.
 */
using TorlaVex.Essentials;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Model;
using TorlaVex.AppCommon;
using TorlaVexUI;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using TorlaVex.AudioClips.Tools;
using static TorlaVex.AudioClips.Tools.MvvmCommonHelper;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Image = System.Windows.Controls.Image;
using Hyperlink = System.Windows.Documents.Hyperlink;
using FontFamily = System.Windows.Media.FontFamily;
using TorlaVex.AudioClips.Windows;
using TorlaVex.AppCommon.U;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    /// <summary>
    /// 音频剪辑ViewModel
    /// </summary>
    class AudioClipViewModel : UIVm
    {
        /// <summary>
        /// 拖拽命令
        /// </summary>
        public ICommand DragCommand => EnsureCommand<DragEventArgs>(Drag);
        /// <summary>
        /// 拖拽的文件处理
        /// </summary>
        /// <param name="e"></param>
        private void Drag(DragEventArgs e)
        {
            try
            {
                // Only a file list counts. Any other payload, such as text, gets the None effect
                // and is ignored.
                if (e.Data.GetData(DataFormats.FileDrop) is string[] dropFiles)
                {
                    //设置拖拽效果
                    e.Effects = DragDropEffects.Link;
                    DropFilesHandler(dropFiles);
                }
                else
                {
                    //不符合条件的拖拽效果
                    e.Effects = DragDropEffects.None;
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                //禁用拖拽效果
                e.Effects = DragDropEffects.None;
            }
            // Set on every path, including the COM failure path, so the drag event is not handled
            // again further up the tree.
            e.Handled = true;
        }

        readonly UACFileDroper r_uacDroper = new UACFileDroper();

        /// <summary>
        /// 音频剪辑ViewModel
        /// </summary>
        public AudioClipViewModel()
        {
            // Registers on the main window during construction, so Application.Current.MainWindow
            // must exist before this view model is created.
            r_uacDroper.Register(Application.Current.MainWindow);
            r_uacDroper.Drop += UACDroper_Drop;
        }

        private void UACDroper_Drop(object sender, UACDropEventArgs e)
        {
            // Hit-tests the drop point on the main window. Only the topmost hit element is
            // checked, so a drop on a child inside dropBox with another name is ignored.
            if (VisualTreeHelper.HitTest(Application.Current.MainWindow, e.Point)?.VisualHit is FrameworkElement element && element.Name == "dropBox")
            {
                DropFilesHandler(e.Files);
            }
        }

        /// <summary>
        /// 拖拽文件处理
        /// </summary>
        /// <param name="files"></param>
        private void DropFilesHandler(string[] files)
        {
            // Null or empty input returns before the usage report is sent.
            if (files == null || files.Length == 0) return;
            //应用报告
            AppReport.Report("音频剪辑", "拖拽导入");

            //获取文件后缀名
            var extension = Path.GetExtension(files[0]);

            // Only the first file is checked and loaded; any other dropped files are ignored. The
            // comparison ignores case.
            if (AudioVM.AudioHelper.SupportedExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase))
            {
                AudioVM.FilePath = files[0];
            }
            else
            {
                CUI.ShowNoticeMessageBox(GetXamlResources.GetXamlString("Key229"));
            }
        }

        /// <summary>
        /// 音频ViewModel
        /// </summary>
        public AudioVM AudioVM { get; } = new AudioVM();
    }
}

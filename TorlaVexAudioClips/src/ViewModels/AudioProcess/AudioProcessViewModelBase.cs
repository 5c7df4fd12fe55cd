/*
 * Base view model shared by the batch audio tools: it owns the observable list of
 * AudioProcessTaskModel jobs and the output-folder choice. Files arrive from an open-file dialog,
 * a folder dialog, WPF drag events or the UACFileDroper registered on the main window. Each source
 * ends in AddFiles(string[], bool), which builds a FileArgs from the current tool and save
 * settings and keeps a file only if its model loads. The save-path type and custom folder are
 * stored through Utils.GetDataHelper, and changing them rewrites OutPutPath on the queued tasks.
 * Subclasses set CurrentAudioToolModel, which the handlers read for the tool name and type.
 */
using Microsoft.Win32;
using TorlaVex.AppCommon;
using TorlaVex.AppCommon.U;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Model;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using TorlaVex.AudioClips.ViewModels;
using TorlaVexUI;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    /// <summary>
    /// 工具集ViewModel基类
    /// </summary>
    public abstract class AudioProcessViewModelBase : UIVm
    {
        #region Field/Property

        /// <summary>
        /// Registered on the main window in the constructor; its Drop event feeds the same
        /// DropFilesHandler path as WPF drag events.
        /// </summary>
        private readonly UACFileDroper r_uacDroper = new UACFileDroper();

        /// <summary>
        /// Bound job list. Its Count decides whether clearing is enabled and whether a ClickTabItem
        /// request opens the file picker.
        /// </summary>
        public ObservableCollection<AudioProcessTaskModel> AudioProcessTaskCollection { get; set; } =
            new ObservableCollection<AudioProcessTaskModel>();


        private AudioToolClassifyModel _currentAudioToolModel;
        /// <summary>
        /// 当前工具
        /// </summary>
        public AudioToolClassifyModel CurrentAudioToolModel
        {
            get { return _currentAudioToolModel; }
            set
            {
                SetValue(ref _currentAudioToolModel, value);
            }
        }

        private string _customSavePath;

        /// <summary>
        /// 自定义输出目录
        /// </summary>
        public string CustomSavePath
        {
            get
            {
                return _customSavePath;
            }
            set
            {
                SetValue(ref _customSavePath, value);
            }
        }

        private SavePathType _currentSavePathType;

        /// <summary>
        /// 当前保存路径类型
        /// </summary>
        public SavePathType CurrentSavePathType
        {
            get
            {
                return _currentSavePathType;
            }
            set
            {
                _currentSavePathType = value;
                OnPropertiesChanged(nameof(CurrentSavePathType));
            }
        }
        #region 命令

        public ICommand DragCommand => EnsureCommand<DragEventArgs>(Drag);

        public ICommand LoadedCommand => EnsureCommand(Loaded);

        public ICommand HomePageCommand => EnsureCommand(HomePage);

        public ICommand AddFilesCommand => EnsureCommand<AddFileBehaviorType>(AddFiles);

        public ICommand AddFoldersCommand => EnsureCommand(AddFolders);

        public ICommand DeleteTaskCommand => EnsureCommand<AudioProcessTaskModel>(DeleteTask);

        /// <summary>
        /// Paired with CanCleanAllTasks, so clearing is enabled only while the list has items. The
        /// as-cast gives null if EnsureCommand returns some other ICommand type.
        /// </summary>
        public UICommand CleanAllTasksCommand => EnsureCommand(CleanAllTasks, CanCleanAllTasks) as UICommand;

        public ICommand OpenOutPutFolderCommand => EnsureCommand(OpenOutPutFolder);

        public ICommand OpenSourceFolderCommand => EnsureCommand<AudioProcessTaskModel>(OpenSourceFolder);

        public ICommand UpdateCustomSavePathCommand => EnsureCommand(UpdateCustomSavePath);

        public ICommand OpenCustomSavePathCommand => EnsureCommand(OpenCustomSavePath);

        public ICommand SetCustomSavePathCommand => EnsureCommand<SavePathType>(SetSavePath);
        #endregion

        #endregion Field/Property
        #region 构造函数

        public AudioProcessViewModelBase()
        {
            // The stored value is read as a string. "0" selects Custom and loads the cached
            // folder; "1", a missing key or any other text falls back to Default.
            var type = Core.Tools.Utils.GetDataHelper().GetOrDefault<string>("SavePathType");
            switch (type)
            {
                case "0":
                    CurrentSavePathType = SavePathType.Custom;
                    // The task list is still empty here, so this only resolves CustomSavePath and
                    // may create the desktop fallback folder.
                    GetCustomSavePathByCache();
                    break;
                case "1":
                    CurrentSavePathType = SavePathType.Default;
                    break;
                default:
                    CurrentSavePathType = SavePathType.Default;
                    break;
            }
            // Registers against whatever Application.Current.MainWindow is at the moment this view
            // model is constructed.
            r_uacDroper.Register(Application.Current.MainWindow);
            r_uacDroper.Drop += UACDroper_Drop;
        }

        #endregion

        #region 命令处理

        private void Drag(DragEventArgs e)
        {
            try
            {
                // Only a FileDrop payload that is a string array is accepted; any other payload
                // sets the effect to None. A COMException while reading the data is handled the
                // same way, and the event is marked handled in every case.
                if (e.Data.GetData(DataFormats.FileDrop) is string[] files)
                {
                    e.Effects = DragDropEffects.Link;
                    DropFilesHandler(files);
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
            }
            catch (COMException) { e.Effects = DragDropEffects.None; }
            e.Handled = true;
        }

        /// <summary>
        /// 拖拽文件处理
        /// </summary>
        private void DropFilesHandler(string[] files)
        {
            if (files == null || files.Length == 0)
                return;
            // Reported once per drop, not once per file.
            AppReport.Report(CurrentAudioToolModel.ToolName, "拖拽导入");
            // Dropped files use the overload with tips on, so each file that fails to load shows
            // its own error box.
            AddFiles(files);
        }

        private void UACDroper_Drop(object sender, UACDropEventArgs e)
        {
            // Files are added only when the drop point hits a visual that is a FrameworkElement. A
            // miss, or a hit on another visual type, drops the files silently.
            var ele = VisualTreeHelper.HitTest(Application.Current.MainWindow, e.Point)?.VisualHit as FrameworkElement;
            if (ele != null)
                DropFilesHandler(e.Files);
        }

        /// <summary>
        /// 设置保存路径
        /// </summary>
        /// <param name="type"></param>
        private void SetSavePath(SavePathType type)
        {
            CurrentSavePathType = type;
            // The choice is stored before the task paths are updated, so it is kept even if
            // creating the fallback folder later throws.
            Core.Tools.Utils.GetDataHelper().Set<SavePathType>("SavePathType", type);
            if (type == SavePathType.Custom)
            {
                GetCustomSavePathByCache();
            }
            else
            {
                // Default mode sends every queued task's output back to its own source folder.
                if (AudioProcessTaskCollection?.Count > 0)
                {
                    foreach (var task in AudioProcessTaskCollection)
                    {
                        task.OutPutPath = task.SourceFolder;
                    }
                }
            }

        }

        /// <summary>
        /// 获取自定义输出目录
        /// </summary>
        public void GetCustomSavePathByCache()
        {
            // A missing, empty or whitespace cached path falls back to a folder on the desktop,
            // created if absent. The fallback is not written back to the cache, so it is worked
            // out again on the next call.
            CustomSavePath = Core.Tools.Utils.GetDataHelper().GetOrDefault<string>("SavePath");
            if (string.IsNullOrWhiteSpace(CustomSavePath))
            {
                CustomSavePath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "音频剪辑");
                if (!Directory.Exists(CustomSavePath))
                {
                    Directory.CreateDirectory(CustomSavePath);
                }
            }
            if (AudioProcessTaskCollection?.Count > 0)
            {
                // Overwrites every queued task, including tasks that were added while Default was
                // active.
                foreach (var task in AudioProcessTaskCollection)
                {
                    task.OutPutPath = CustomSavePath;
                }
            }
        }

        /// <summary>
        /// 更新保存路径
        /// </summary>
        private void UpdateCustomSavePath()
        {
            AppReport.Report(CurrentAudioToolModel.ToolName, "修改自定义目录");
            // Cancelling the dialog leaves CustomSavePath and the cache unchanged, but SetSavePath
            // below still runs.
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    CustomSavePath = dialog.SelectedPath;
                    Core.Tools.Utils.GetDataHelper().Set<string>("SavePath", CustomSavePath);
                }
            }
            // Reapplies the current type. In Custom mode GetCustomSavePathByCache rereads the path
            // just saved and pushes it to every task. In Default mode the tasks keep their source
            // folders, and the new path takes effect only once Custom is chosen.
            SetSavePath(CurrentSavePathType);
        }

        /// <summary>
        /// 打开保存路径
        /// </summary>
        private void OpenCustomSavePath()
        {
            AppReport.Report(CurrentAudioToolModel.ToolName, "打开自定义目录");
            // Only emptiness is checked; a folder that no longer exists is still handed to
            // Explorer.
            if (!string.IsNullOrEmpty(CustomSavePath))
            {
                Process.Start("Explorer.exe", "/select," + CustomSavePath + "\\");
            }
            else
            {
                TorlaVexUI.CUI.ShowWarningMessageBox("请先设置目录");
            }
        }



        #endregion

        #region 命令

        private void Loaded()
        {
            // The collection-changed hook is attached only when the view's Loaded command fires.
            // Changes made to the list before then never reach the override.
            AudioProcessTaskCollection.CollectionChanged += AudioProcessTaskCollection_CollectionChanged;
        }

        private void AudioProcessTaskCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AudioProcessTaskCollectionCollectionChanged();
        }

        /// <summary>
        /// Empty hook for subclasses, called for each add, remove or clear once Loaded has run.
        /// </summary>
        protected virtual void AudioProcessTaskCollectionCollectionChanged()
        {
        }

        private void HomePage()
        {

        }
        private void OpenSourceFolder(AudioProcessTaskModel audioProcessTaskModel)
        {
            AppReport.Report(CurrentAudioToolModel.ToolName, "打开源文件目录");
            // Explorer opens with the source file itself selected, not just its containing folder.
            Process.Start("Explorer.exe", "/select," + audioProcessTaskModel.SourceFilePath);
        }

        private void OpenOutPutFolder()
        {
        }

        /// <summary>
        /// 添加文件
        /// </summary>
        private void AddFiles(AddFileBehaviorType addFileBehaviorType)
        {
            AppReport.Report(CurrentAudioToolModel.ToolName, "添加文件");
            // A ClickTabItem request does nothing while tasks exist, so clicking the tab opens the
            // picker only when the list is empty.
            if (addFileBehaviorType == AddFileBehaviorType.ClickTabItem && AudioProcessTaskCollection.Count > 0)
            {
                return;
            }
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Multiselect = true; // 允许多选文件
            // Two filter groups, audio and video, that the user switches between in the dialog.
            // Chosen files must still pass decoding in AddFiles.
            openFileDialog.Filter = @"Audio Files|*.mp3;*.wav;*.wma;*.ogg;*.flac;*.mp2;*.m4a;*.ac3;*.amr;*.aac|Video Files|*.mp4;*.mov;*.avi;*.wmv;*.flv;*.mkv;*.webm;*.3gp;*.rm;*.rmvb;*.mjpeg;*.mjpg;*.dv;*.mpg;*.mpeg;*.gif;*.ts;*.vob;*.swf;*.asf;*.m2ts;*.mts";
            // 设置过滤器
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                AddFiles(openFileDialog.FileNames);
            }
        }

        private void AddFolders()
        {
            AppReport.Report(CurrentAudioToolModel.ToolName, "添加文件夹");
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.Description = "请选择文件夹";
                dialog.ShowNewFolderButton = false;
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    string selectedPath = dialog.SelectedPath;
                    // Lists only the folder's top level, with no extension filter. Files whose
                    // load returns false are skipped silently because isTip is false.
                    var files = Directory.GetFiles(selectedPath);

                    if (files?.Length>0)
                    {
                        AddFiles(files, false);
                    }
                }
            }
        }

        /// <summary>
        /// 添加文件
        /// </summary>
        /// <param name="files"></param>
        /// <param name="isTip">若文件无效是否显示提示</param>
        public void AddFiles(string[] files,bool isTip=true)
        {
            // Each file gets its own FileArgs with the current tool and save settings. Tasks added
            // earlier keep their output paths until SetSavePath or GetCustomSavePathByCache
            // rewrites them.
            foreach (var item in files)
            {
                try
                {
                    // Cover art is requested only when the current tool type is AddCover.
                    var fileArgs = new FileArgs()
                    {
                        AudioToolType = CurrentAudioToolModel.TooType,
                        SourceFilePath = item,
                        PathType = CurrentSavePathType,
                        CustomPath = CustomSavePath,
                        IsGetCoverInfo = CurrentAudioToolModel.TooType== AudioToolType.AddCover
                    };
                    var model = new AudioProcessTaskModel(fileArgs, out bool isSucceed);
                    // A model that failed to load is thrown away; with isTip false it is skipped
                    // without a message.
                    if (isSucceed)
                    {
                        AudioProcessTaskCollection.Add(model);
                    }
                    else if (isTip)
                    {
                        AppReport.Report(CurrentAudioToolModel.ToolName, "无效音频");
                        CUI.ShowErrorMessageBox(Path.GetFileName(item) + "为无效的音频文件！");
                        continue;
                    }
                }
                catch (Exception)
                {
                    // Exceptions thrown while building the task take this path, and the message
                    // box appears whatever isTip says.
                    AppReport.Report(CurrentAudioToolModel.ToolName, "无效音频");
                    CUI.ShowMessageBox(Path.GetFileName(item) + "为无效的音频文件！");
                }
            }
        }

        private void DeleteTask(AudioProcessTaskModel model)
        {
            AppReport.Report(CurrentAudioToolModel.ToolName, "删除任务");
            // Removing a model that is not in the list leaves the list unchanged.
            AudioProcessTaskCollection.Remove(model);
        }

        private bool CanCleanAllTasks()
        {
            if (AudioProcessTaskCollection.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Subclasses may override this. The base reports the action and empties the list, which
        /// raises one Reset notification to the collection-changed hook.
        /// </summary>
        public virtual void CleanAllTasks()
        {
            AppReport.Report(CurrentAudioToolModel.ToolName, "清空任务");
            AudioProcessTaskCollection.Clear();
        }

        #endregion
    }

    /// <summary>
    /// Carries one file's load request from AddFiles into the AudioProcessTaskModel constructor.
    /// LoadFile reads the source path, path type, custom path and cover flag from it.
    /// </summary>
    public class FileArgs
    {
        //工具类型
        public AudioToolType AudioToolType { get; set; }
        //输入路径
        public string SourceFilePath { get; set; }
        //输出目录类型
        public SavePathType PathType { get; set; }
        //自定义路径
        public string CustomPath { get; set; }
        //是否获取封面参数
        public bool IsGetCoverInfo { get; set; }
    }
}

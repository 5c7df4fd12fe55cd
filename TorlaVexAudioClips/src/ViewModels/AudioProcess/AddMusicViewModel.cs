/*
 * Batch tool that mixes one chosen music file into each audio file. The user picks the music with
 * SelectFile, sets Volume from 1 to 200 percent with the step commands and chooses Repeat.
 * StartProcess reads these shared settings for every task, loads the source into AudioHelper, adds
 * the music from the start for the task's Duration and saves to a path adjusted for duplicates. A
 * task succeeds when the output file exists afterward.
 */
using TorlaVex.Essentials;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.Model;
using TorlaVex.AudioClips.Tools;
using TorlaVex.AudioClips.Core.Tools;
using TorlaVex.AudioClips.Tools.Converts;
using TorlaVexUI;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Application = System.Windows.Application;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    /// <summary>
    /// 添加配乐
    /// </summary>
    class AddMusicViewModel : AudioBatchProcesslViewModel
    {
        /// <summary>
        /// 音量
        /// </summary>
        private double _volume = 100;

        /// <summary>
        /// 配乐文件路径
        /// </summary>
        private string _filePath;

        /// <summary>
        /// 是否循环
        /// </summary>
        private bool _repeat;

        /// <summary>
        /// 增加音量
        /// </summary>
        public ICommand IncreaseVolumeCommand => EnsureCommand(IncreaseVolume);

        /// <summary>
        /// 减少音量
        /// </summary>
        public ICommand DecreaseVolumeCommand => EnsureCommand(DecreaseVolume);
        /// <summary>
        /// 选择文件命令
        /// </summary>
        public ICommand SelectFileCommand => EnsureCommand(SelectFile);
        /// <summary>
        /// Clamps to 1 through 200 percent: setting 250 stores 200, and 0.5 stores 1.
        /// </summary>
        public double Volume
        {
            get => _volume;
            set
            {
                var v = value;
                if (value < 1)
                {
                    v = 1;
                }
                else if (value > 200)
                {
                    v = 200;
                }
                SetValue(ref _volume, v);
            }
        }
        public string FilePath
        {
            get => _filePath;
            set
            {
                // FileName is derived from FilePath, so its change is raised only when the path
                // really changed.
                if (SetValue(ref _filePath, value))
                    OnPropertyChanged(nameof(FileName));
            }
        }

        public string FileName
        {
            get
            {
                // On .NET Framework, invalid path characters make Path.GetFileName throw, so the
                // name falls back to empty; a null path gives null.
                try
                {
                    return Path.GetFileName(FilePath);
                }
                catch 
                {
                    return string.Empty;
                }
            }
        }
        public bool Repeat
        {
            get => _repeat;
            set => SetValue(ref _repeat, value);
        }

 

        public AddMusicViewModel():base()
        {
            //设置视频工具模型
            CurrentAudioToolModel = new()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_添加配乐.png"),
                ToolDesc = "一键添加背景音乐",
                ToolName = GetXamlResources.GetXamlString("Key10"),
                TooType = AudioToolType.AddMusic
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }

        protected override string KeepAliveThreadName()
        {
            return "添加配乐";
        }

        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            // The music always starts at the beginning of the track.
            var startSpan = new TimeSpan(0,0,0);
            return await Task.Run(() =>
             {
                 // Settings are read inside the task, so they are the ones in effect when each
                 // file runs.
                 var saveSettings = GetSettings();
                 AudioHelper.Load(model.SourceFilePath);
                 string outFileName = Path.GetFileNameWithoutExtension(model.FileName);
                 string outPath = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath, outFileName + "." + SelectedExportTypeItem.Desc.ToLower()));
                 // Percent becomes a gain factor: Volume 100 gives 1.0f and 150 gives 1.5f. Repeat
                 // is passed through for looping.
                 AudioHelper.SetBGM(startSpan, model.Duration, FilePath, (float)(Volume / 100), Repeat);
                 AudioHelper.Save(outPath, saveSettings);
                 // Success is judged only by whether the output file exists after Save.
                 if (File.Exists(outPath))
                     return true;

                 return false;
             });
        }

        /// <summary>
        /// 增加音量
        /// </summary>
        private void IncreaseVolume()
        {
            // The Volume setter stops this at 200.
            Volume += 1;
        }

        /// <summary>
        /// 减少音量
        /// </summary>
        private void DecreaseVolume()
        {
            // The Volume setter stops this at 1.
            Volume -= 1;
        }
        /// <summary>
        /// 选择配乐文件
        /// </summary>

        public void SelectFile()
        {
            //音频辅助类
            IAudioHelper audioHelper = Factory.Instance.CreateAudioHelper();
            //音频文件过滤器字符串
            var fileFilter = audioHelper.FileFilterStr;
            // The filter comes from a freshly created audio helper.
            using var openFileDialog = new System.Windows.Forms.OpenFileDialog { Filter = fileFilter };//构造打开文件对话框
            // Cancelling the dialog leaves FilePath unchanged.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var extension = System.IO.Path.GetExtension(openFileDialog.FileName);
                // The extension check is case-insensitive, so ".MP3" matches ".mp3". An
                // unsupported file shows a notice and keeps the previous path.
                if (new AudioVM().AudioHelper.SupportedExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase))
                {
                    FilePath = openFileDialog.FileName;
                }
                else
                {
                    CUI.ShowNoticeMessageBox(GetXamlResources.GetXamlString("Key229"));
                }
            }
        }
    }
}

/*
 * Holds background-music settings: an audio file path, a volume clamped to 1–200 and a repeat
 * flag. SelectFile opens a file dialog whose filter comes from the audio helper, then accepts the
 * chosen file only if its extension is supported. OK does not call base.OK until a path is set.
 */
using Microsoft.Win32;
using TorlaVex.AudioClips.Core;
using TorlaVexUI;
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels
{
    public class SettingBGMWindowVM:BaseSettingVM
    {
        private string _filePath;
        private double _volume = 100;
        private bool _repeat;
        /// <summary>
        /// Clamping keeps the ±1 step commands in range: 250 is stored as 200 and 0.5 as 1.
        /// </summary>
        public double Volume
        {
            get => _volume;
            set
            {
                double v = value;
                if (v < 1)
                    v = 1;
                else if (v > 200)
                    v = 200;
                SetValue(ref _volume, v);
            }
        }

        public string FilePath { get => _filePath;
            set { 
            
                // FileName change is raised only when SetValue returns true.
                if( SetValue(ref _filePath,value))
                    OnPropertyChanged(nameof(FileName));
            } }

        /// <summary>
        /// Path.GetFileName returns null for a null path and throws on invalid path characters in
        /// .NET Framework; that exception yields an empty string.
        /// </summary>
        public string FileName { get { try { return Path.GetFileName(FilePath); } catch { return string.Empty; }  } }

        public bool Repeat { get => _repeat; set => SetValue(ref _repeat, value); }

        public ICommand IncreaseVolumeCommand => EnsureCommand(IncreaseVolume);
        public ICommand DecreaseVolumeCommand => EnsureCommand(DecreaseVolume);
        public ICommand SelectFileCommand => EnsureCommand(SelectFile);

        public void SelectFile()
        {
            // The dialog filter only narrows what is shown, so the extension is checked again
            // below, ignoring case.
            var audioHelper = Factory.Instance.CreateAudioHelper();
            var filter = audioHelper.FileFilterStr;
            var dlg = new OpenFileDialog
            {
                Filter = filter
            };

            if (dlg.ShowDialog() == true)
            {
                var extension = Path.GetExtension(dlg.FileName);

                // A new AudioVM is created only to read its helper's supported extensions.
                if (new AudioVM().AudioHelper.SupportedExtensions
                      .Contains(extension, StringComparer.OrdinalIgnoreCase))
                {
                    FilePath = dlg.FileName;
                }
                else
                {
                    CUI.ShowNoticeMessageBox(GetXamlResources.GetXamlString("Key229"));
                }

            }
        }
        protected override void OK(System.Windows.Window win)
        {
            // An empty or whitespace-only path shows a notice and returns before base.OK.
            if (string.IsNullOrWhiteSpace(FilePath))
            {
                CUI.ShowNoticeMessageBox(GetXamlResources.GetXamlString("Key219"));
                return;
            }


            base.OK(win);
        }
        private void IncreaseVolume()
        {
            Volume+=1;
        }
        private void DecreaseVolume()
        {
            Volume-=1;
        }
    }
}

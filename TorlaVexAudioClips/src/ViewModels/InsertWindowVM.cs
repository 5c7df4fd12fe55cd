/*
 * Holds the state of a dialog that inserts either an audio file or a silence of a chosen length.
 * The silence length is one TimeSpan, shown for editing as minutes, seconds and hundredths fields;
 * each field setter clamps its value and rebuilds the TimeSpan from the other components, and any
 * change to SilenceTime notifies all three fields. SelectFile takes a file only if its extension
 * is supported, and OK checks the input for the chosen insert type before closing with a true
 * result.
 */
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Enums;
using TorlaVexUI;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels
{
    public class InsertWindowVM : BaseSettingVM
    {
        public TimeSpan MaxTime { get; } = TimeSpan.FromMinutes(99);

        public ICommand IncreaseSilenceTimeCommand => EnsureCommand(IncreaseSilenceTime);
        public ICommand DecreaseSilenceTimeCommand => EnsureCommand(DecreaseSilenceTime);
        public ICommand SelectFileCommand => EnsureCommand(SelectFile);

        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetValue(ref _title, value); }
        }

        private bool _showPasteItem;
        public bool ShowPasteItem
        {
            get { return _showPasteItem; }
            set { SetValue(ref _showPasteItem, value); }
        }

        private InsertAudioType _insertAudioType;
        public InsertAudioType InsertAudioType
        {
            get { return _insertAudioType; }
            set { SetValue(ref _insertAudioType, value); }
        }

        private string _filePath;
        public string FilePath
        {
            get { return _filePath; }
            set 
            {
                // FileName is derived from FilePath, so a change to the path must also notify
                // FileName.
                if (SetValue(ref _filePath, value))
                {
                    OnPropertyChanged(nameof(FileName));
                }
            }
        }

        /// <summary>
        /// A path containing characters that Path.GetFileName rejects yields an empty string, while
        /// a null FilePath yields null.
        /// </summary>
        public string FileName
        {
            get
            {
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

        private TimeSpan _silenceTime;
        public TimeSpan SilenceTime
        {
            get { return _silenceTime; }
            set 
            {
                // The three field properties all read from this value, so a change from any
                // source, including the step commands, refreshes every field.
                if (SetValue(ref _silenceTime, value))
                {
                    OnPropertyChanged(nameof(SilenceTimeMinutes));
                    OnPropertyChanged(nameof(SilenceTimeSeconds));
                    OnPropertyChanged(nameof(SilenceTimeMilliseconds));
                }
            }
        }

        public int SilenceTimeMinutes
        {
            get { return (int)SilenceTime.TotalMinutes; }
            set
            {
                // The field holds the whole minutes, hours included, up to MaxTime's 99; seconds
                // and milliseconds are carried over from the current value.
                int v = value;
                if (v < 0) v = 0;
                else if (v > MaxTime.TotalMinutes) v = (int)MaxTime.TotalMinutes;
                TimeSpan timeSpan = new TimeSpan(0, 0, v, SilenceTime.Seconds, SilenceTime.Milliseconds);
                if (timeSpan != SilenceTime)
                {
                    SilenceTime = timeSpan;
                    OnPropertyChanged(nameof(SilenceTimeMinutes));
                }
            }
        }

        public int SilenceTimeSeconds
        {
            get { return SilenceTime.Seconds; }
            set
            {
                // Clamped to 0..59 instead of carrying over into minutes, so entering 75 gives 59
                // seconds with the minutes unchanged.
                int v = value;
                if (v < 0) v = 0;
                else if (v > 59) v = 59;
                TimeSpan timeSpan = new TimeSpan(SilenceTime.Days, SilenceTime.Hours, SilenceTime.Minutes, v, SilenceTime.Milliseconds);
                if (timeSpan != SilenceTime)
                {
                    SilenceTime = timeSpan;
                    OnPropertyChanged(nameof(SilenceTimeSeconds));
                }
            }
        }

        public int SilenceTimeMilliseconds
        {
            // Shows hundredths of a second: 250 ms displays as 25, and 255 ms also displays as 25
            // because of integer division.
            get { return SilenceTime.Milliseconds / 10; }
            set
            {
                // Clamped to 0..99 and stored as v * 10 ms, so 7 becomes 70 ms and any
                // milliseconds below ten are dropped on write.
                int v = value;
                if (v < 0) v = 0;
                else if (v > 99) v = 99;
                TimeSpan timeSpan = new TimeSpan(SilenceTime.Days, SilenceTime.Hours, SilenceTime.Minutes, SilenceTime.Seconds, v * 10);
                if (timeSpan != SilenceTime)
                {
                    SilenceTime = timeSpan;
                    OnPropertyChanged(nameof(SilenceTimeMilliseconds));
                }
            }
        }

        /// <summary>
        /// Steps by 100 ms, so the hundredths field moves by 10, for example 1.95 s becomes 2.05 s,
        /// shown as 2 seconds and 5 hundredths.
        /// </summary>
        public void IncreaseSilenceTime()
        {
            SilenceTime += TimeSpan.FromSeconds(0.1);
        }

        /// <summary>
        /// Can take the length below zero, for example 0 becomes -0.1 s; OK then rejects the value.
        /// </summary>
        public void DecreaseSilenceTime()
        {
            SilenceTime -= TimeSpan.FromSeconds(0.1);
        }

        /// <summary>
        /// The dialog filter comes from one audio helper, while acceptance is checked against the
        /// SupportedExtensions of a new AudioVM's helper, with the extension compared
        /// case-insensitively.
        /// </summary>
        public void SelectFile()
        {
            IAudioHelper audioHelper = Factory.Instance.CreateAudioHelper();
            string filter = audioHelper.FileFilterStr;

            var dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = filter;
            if (dialog.ShowDialog() == true)
            {
                string extension = Path.GetExtension(dialog.FileName);
                if (new AudioVM().AudioHelper.SupportedExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase))
                {
                    this.FilePath = dialog.FileName;
                }
                else
                {
                    // An unsupported file leaves FilePath unchanged and only shows a notice.
                    CUI.ShowNoticeMessageBox(GetXamlResources.GetXamlString("Key229"));
                }
            }
        }

        /// <summary>
        /// A failed check shows a notice and returns before base.OK, so the dialog stays open with
        /// its input intact; types other than these two are not checked.
        /// </summary>
        protected override void OK(Window win)
        {
            if (InsertAudioType == InsertAudioType.Audio && string.IsNullOrWhiteSpace(FilePath))
            {
                CUI.ShowNoticeMessageBox(GetXamlResources.GetXamlString("Key219"));
                return;
            }
            if (InsertAudioType == InsertAudioType.Silence && SilenceTime <= TimeSpan.Zero)
            {
                CUI.ShowNoticeMessageBox(GetXamlResources.GetXamlString("Key220"));
                return;
            }
            base.OK(win);
        }
    }
}

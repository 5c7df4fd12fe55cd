/*
 * The audio clip editor's view model: it owns one AudioHelper from Factory, loads the file set in
 * FilePath (null unloads it), keeps the play head and the selected range in step with the helper
 * and turns each editor command into the helper call on that range. Commands with a dialog open
 * it, read its result and then call the public method of the same edit, which the key handler
 * and other callers use too. Export hands the helper's Save to SettingExportWindowVM.
 */
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Core.Editor;
using TorlaVex.AudioClips.Core.Enums;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Windows.SettingWindow;
using TorlaVexUI;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels
{
    public class AudioVM : UIVm
    {
        public IAudioHelper AudioHelper { get; } = Factory.Instance.CreateAudioHelper();

        public AudioVM()
        {
            // The helper reports the play head and the range left by an edit; both are written
            // to the fields directly so they are not sent back to the helper.
            AudioHelper.AudioCurrentTimeChanged += (s, e) => { _currentTime = e.CurrentTime; OnPropertyChanged(nameof(CurrentTime)); };
            AudioHelper.SelectedRangeTimeChanged += (s, e) => { SelectedBeginTime = e.BeginTime; SelectedEndTime = e.EndTime; };
            AudioHelper.AudioPlayStateChanged += (s, e) => OnPropertyChanged(nameof(IsPlaying));
            AudioHelper.NewEdit += (s, e) => { OnPropertyChanged(nameof(CanUndo)); OnPropertyChanged(nameof(CanRedo)); };
        }

        private string _filePath;
        /// <summary>
        /// Setting a path loads that file and resets the selection; null unloads the current one.
        /// </summary>
        public string FilePath
        {
            get => _filePath;
            set
            {
                if (value == null)
                    AudioHelper.Unload();
                else
                    AudioHelper.Load(value);
                SetValue(ref _filePath, value);
                SelectedBeginTime = SelectedEndTime = TimeSpan.Zero;
                _currentTime = TimeSpan.Zero;
                OnPropertyChanged(nameof(CurrentTime));
                OnPropertyChanged(nameof(CanUndo));
                OnPropertyChanged(nameof(CanRedo));
            }
        }

        private TimeSpan _currentTime;
        public TimeSpan CurrentTime
        {
            get => _currentTime;
            set
            {
                if (SetValue(ref _currentTime, value) && AudioHelper.IsLoad)
                    AudioHelper.CurrentTime = value;
            }
        }

        private TimeSpan _selectedBeginTime;
        public TimeSpan SelectedBeginTime { get => _selectedBeginTime; set => SetValue(ref _selectedBeginTime, value); }

        private TimeSpan _selectedEndTime;
        public TimeSpan SelectedEndTime { get => _selectedEndTime; set => SetValue(ref _selectedEndTime, value); }

        public bool IsPlaying => AudioHelper.State == AudioPlayState.Playing;
        public bool CanUndo => AudioHelper.CanUndo;
        public bool CanRedo => AudioHelper.CanRedo;

        #region 命令

        public ICommand OpenFileCommand => EnsureCommand(OpenFile);
        public ICommand PlayCommand => EnsureCommand(Play);
        public ICommand PauseCommand => EnsureCommand(Pause);
        public ICommand StopCommand => EnsureCommand(Stop);
        public ICommand UndoCommand => EnsureCommand(Undo);
        public ICommand RedoCommand => EnsureCommand(Redo);
        public ICommand CutCommand => EnsureCommand(Cut);
        public ICommand CopyCommand => EnsureCommand(Copy);
        public ICommand PasteCommand => EnsureCommand(Paste);
        public ICommand DeleteCommand => EnsureCommand(Delete);
        public ICommand KeepCommand => EnsureCommand(Keep);
        public ICommand FadeInCommand => EnsureCommand(FadeIn);
        public ICommand FadeOutCommand => EnsureCommand(FadeOut);
        public ICommand RemoveSilenceCommand => EnsureCommand(RemoveSilence);
        public ICommand ExtractVocalsCommand => EnsureCommand(ExtractVocals);
        public ICommand ExtractBGMCommand => EnsureCommand(ExtractBGM);
        public ICommand InsertCommand => EnsureCommand(ShowInsertWindow);
        public ICommand ReplaceCommand => EnsureCommand(ShowReplaceWindow);
        public ICommand VolumeCommand => EnsureCommand(ShowVolumeWindow);
        public ICommand PitchShiftCommand => EnsureCommand(ShowPitchShiftWindow);
        public ICommand ModulationCommand => EnsureCommand(ShowModulationWindow);
        public ICommand NoiseReductionCommand => EnsureCommand(ShowNoiseReductionWindow);
        public ICommand SpeedChangeCommand => EnsureCommand(ShowSpeedChangeWindow);
        public ICommand BGMCommand => EnsureCommand(ShowBGMWindow);
        public ICommand ExportCommand => EnsureCommand(ShowExportWindow);

        #endregion

        /// <summary>
        /// Space plays or pauses, Delete deletes the range, and Ctrl with Z, Y, X, C or V undoes,
        /// redoes, cuts, copies or pastes; other keys are ignored.
        /// </summary>
        public void KeyDown(Key key)
        {
            if (!AudioHelper.IsLoad) return;
            bool ctrl = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
            switch (key)
            {
                case Key.Space: if (IsPlaying) Pause(); else Play(); break;
                case Key.Delete: Delete(); break;
                case Key.Z when ctrl: Undo(); break;
                case Key.Y when ctrl: Redo(); break;
                case Key.X when ctrl: Cut(); break;
                case Key.C when ctrl: Copy(); break;
                case Key.V when ctrl: Paste(); break;
            }
        }

        /// <summary>
        /// Runs an edit on the selected range once a file is loaded.
        /// </summary>
        private void EditRange(Action<TimeSpan, TimeSpan> edit)
        {
            if (AudioHelper.IsLoad)
                edit(SelectedBeginTime, SelectedEndTime);
        }

        public void Play() { if (AudioHelper.IsLoad) AudioHelper.Play(); }
        public void Pause() => AudioHelper.Pause();
        public void Stop() => AudioHelper.Stop();
        public void Undo() { if (AudioHelper.CanUndo) AudioHelper.Undo(); }
        public void Redo() { if (AudioHelper.CanRedo) AudioHelper.Redo(); }

        /// <summary>
        /// Copies the range to the clipboard, then removes it.
        /// </summary>
        public void Cut() => EditRange((b, e) => { AudioHelper.Copy(b, e); AudioHelper.Cut(b, e); });
        public void Copy() => EditRange(AudioHelper.Copy);
        /// <summary>
        /// Removes the range without touching the clipboard.
        /// </summary>
        public void Delete() => EditRange(AudioHelper.Cut);
        public void Keep() => EditRange(AudioHelper.Keep);
        public void FadeIn() => EditRange(AudioHelper.FadeIn);
        public void FadeOut() => EditRange(AudioHelper.FadeOut);
        public void RemoveSilence() => EditRange(AudioHelper.RemoveSilence);
        public void ExtractVocals() => EditRange(AudioHelper.ExtractingVocals);
        public void ExtractBGM() => EditRange(AudioHelper.ExtractingBGM);
        public void SetVolume(float volume) => EditRange((b, e) => AudioHelper.SetVolume(b, e, volume));
        public void PitchShift(int pitchShift) => EditRange((b, e) => AudioHelper.PitchShift(b, e, pitchShift));
        public void Noise(NoiseLevel level) => EditRange((b, e) => AudioHelper.Noise(b, e, level));

        /// <summary>
        /// Replaces a non-empty selection with the copied audio, or inserts it at the play head.
        /// </summary>
        public void Paste()
        {
            if (!AudioHelper.IsLoad || !AudioHelper.HasCopyAudioData()) return;
            if (SelectedEndTime > SelectedBeginTime)
                AudioHelper.PasteToTimeRnage(SelectedBeginTime, SelectedEndTime);
            else
                AudioHelper.PasteToTime(CurrentTime);
        }

        /// <summary>
        /// Inserts the chosen file or silence at the play head.
        /// </summary>
        public void Insert(InsertWindowVM vm)
        {
            if (!AudioHelper.IsLoad) return;
            if (vm.InsertAudioType == InsertAudioType.Audio)
                AudioHelper.InsertAudio(CurrentTime, vm.FilePath);
            else
                AudioHelper.InsertSilence(CurrentTime, vm.SilenceTime);
        }

        /// <summary>
        /// Replaces the selected range with the chosen file or silence.
        /// </summary>
        public void Replace(InsertWindowVM vm)
        {
            if (vm.InsertAudioType == InsertAudioType.Audio)
                EditRange((b, e) => AudioHelper.ReplaceAudio(b, e, vm.FilePath));
            else
                EditRange((b, e) => AudioHelper.ReplaceSilence(b, e, vm.SilenceTime));
        }

        /// <summary>
        /// The dialog's volume is a percentage, 100 keeping the music as loud as it is.
        /// </summary>
        public void SetBGM(SettingBGMWindowVM vm) => EditRange((b, e) => AudioHelper.SetBGM(b, e, vm.FilePath, (float)(vm.Volume / 100), vm.Repeat));

        public void ChangeSpeed(SettingAudioSpeedChangeWindowVM vm)
        {
            if (AudioHelper.IsLoad)
                AudioHelper.ChangeSpeed(vm.BeginTIme, vm.EndTime, (float)vm.Speed, vm.HighQuality);
        }

        /// <summary>
        /// Builds the export dialog's view model for the loaded file: the name and folder start
        /// from the source and the save goes through the helper.
        /// </summary>
        public SettingExportWindowVM CreateExportVM()
        {
            return new SettingExportWindowVM
            {
                SourceFilePath = FilePath,
                FileName = Path.GetFileNameWithoutExtension(FilePath),
                OutputFolder = Path.GetDirectoryName(FilePath),
                SaveAudioHandler = AudioHelper.Save,
            };
        }

        #region 对话框

        private void OpenFile()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = AudioHelper.FileFilterStr };
            if (dialog.ShowDialog() == true)
                FilePath = dialog.FileName;
        }

        /// <summary>
        /// Shows a dialog with the given view model and tells whether it was confirmed.
        /// </summary>
        private bool ShowDialog(Window window, object dataContext)
        {
            if (dataContext != null) window.DataContext = dataContext;
            window.Owner ??= Application.Current.MainWindow;
            return window.ShowDialog() == true;
        }

        private void ShowInsertWindow()
        {
            if (!AudioHelper.IsLoad) return;
            var vm = new InsertWindowVM { Title = "插入" };
            if (ShowDialog(new InsertWindow(), vm)) Insert(vm);
        }

        private void ShowReplaceWindow()
        {
            if (!AudioHelper.IsLoad) return;
            var vm = new InsertWindowVM { Title = "替换" };
            if (ShowDialog(new ReplaceWindow(), vm)) Replace(vm);
        }

        private void ShowVolumeWindow()
        {
            if (!AudioHelper.IsLoad) return;
            var window = new SettingVolumeWindow();
            if (ShowDialog(window, null)) SetVolume((float)(window.slider.Value / 100));
        }

        private void ShowPitchShiftWindow()
        {
            if (!AudioHelper.IsLoad) return;
            var window = new SettingPitchShiftWindow();
            if (ShowDialog(window, null)) PitchShift((int)window.slider.Value * 100);
        }

        private void ShowModulationWindow()
        {
            if (!AudioHelper.IsLoad) return;
            var window = new SettingAudioModulationWindow();
            // A level of n keys shifts by n * 100 cents, as the batch pitch tool's "+n键" items do.
            if (ShowDialog(window, null) && window.comboBox.SelectedValue is ToneSandhiLevelEnum level) PitchShift(((int)level + 1) * 100);
        }

        private void ShowNoiseReductionWindow()
        {
            if (!AudioHelper.IsLoad) return;
            var window = new SettingNoiseReductionWindow();
            if (ShowDialog(window, null)) Noise(window.SelectedLevel);
        }

        private void ShowSpeedChangeWindow()
        {
            if (!AudioHelper.IsLoad) return;
            var vm = new SettingAudioSpeedChangeWindowVM { BeginTIme = SelectedBeginTime, EndTime = SelectedEndTime };
            if (ShowDialog(new SettingAudioSpeedChangeWindow(), vm)) ChangeSpeed(vm);
        }

        private void ShowBGMWindow()
        {
            if (!AudioHelper.IsLoad) return;
            var vm = new SettingBGMWindowVM();
            if (ShowDialog(new SettingBGMWindow(), vm)) SetBGM(vm);
        }

        private void ShowExportWindow()
        {
            if (!AudioHelper.IsLoad) return;
            ShowDialog(new SettingExportWindow(), CreateExportVM());
        }

        #endregion
    }
}

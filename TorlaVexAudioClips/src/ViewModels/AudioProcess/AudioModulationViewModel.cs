/*
 * Shifts the pitch of each queued file by a chosen number of steps and saves the result as a new
 * file. The PitchShiftType setter rebuilds PitchShiftItemCollection from one of two static option
 * arrays. SelectedPitchShiftItem remembers the last pick for each direction in static properties,
 * so switching direction or opening the tool again restores the earlier choice. StartProcess loads
 * a file into the shared AudioHelper, applies PitchShift with the selected item's Value, saves,
 * and reports success by whether the output file exists.
 */
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.Model;
using TorlaVex.AudioClips.Tools;
using TorlaVex.AudioClips.Core.Tools;
using TorlaVexUI;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    public class AudioModulationViewModel : AudioBatchProcesslViewModel
    {
        public ObservableCollection<PitchShiftItem> PitchShiftItemCollection { get; } = new ObservableCollection<PitchShiftItem>();

        /// <summary>
        /// Built once on first use and shared by every instance, so the same item objects come back
        /// each time; a remembered item restored by reference therefore matches an entry in the
        /// rebuilt list.
        /// </summary>
        private static PitchShiftItem[] s_upItems;
        private static PitchShiftItem[] s_downItems;

        /// <summary>
        /// Static, so the remembered selection outlives this view model and is shared by all
        /// instances.
        /// </summary>
        public static PitchShiftItem LastSelectedUpItem { get; private set; }
        public static PitchShiftItem LastSelectedDownItem { get; private set; }

        private PitchShiftType _pitchShiftType = PitchShiftType.Up;
        public PitchShiftType PitchShiftType
        {
            get => _pitchShiftType;
            set
            {
                // The list is rebuilt only when the direction actually changes; assigning the same
                // direction again keeps the current selection.
                if (SetValue(ref _pitchShiftType, value))
                {
                    switch (value)
                    {
                        case PitchShiftType.Up:
                            SetUpItems();
                            break;
                        case PitchShiftType.Down:
                            SetDownItems();
                            break;
                    }
                }
            }
        }

        private PitchShiftItem _selectedPitchShiftItem;
        public PitchShiftItem SelectedPitchShiftItem
        {
            get => _selectedPitchShiftItem;
            set
            {
                // Records the pick under the current direction. A null assignment during a rebuild
                // also clears that record, which is why SetUpItems and SetDownItems save it first.
                if (SetValue(ref _selectedPitchShiftItem, value))
                {
                    switch (PitchShiftType)
                    {
                        case PitchShiftType.Up:
                            LastSelectedUpItem = value;
                            break;
                        case PitchShiftType.Down:
                            LastSelectedDownItem = value;
                            break;
                    }
                }
            }
        }

        public AudioModulationViewModel()
        {
            SetUpItems();
            CurrentAudioToolModel = new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频变调.png"),
                ToolDesc = "批量调整音频声调",
                ToolName = GetXamlResources.GetXamlString("Key7"),
                TooType = AudioToolType.AudioModulation,
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }

        protected override string KeepAliveThreadName()
        {
            return "音频变调";
        }

        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            var startSpan = TimeSpan.Zero;

            return await Task.Run(() =>
            {
                var settings = GetSettings();
                AudioHelper.Load(model.SourceFilePath);
                var exportName = Path.GetFileNameWithoutExtension(model.FileName);
                string path = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath, exportName + "." + SelectedExportTypeItem.Desc.ToLower()));

                // The range from zero to Duration covers the whole file, and Value is passed
                // through unchanged, for example 300 for three steps up.
                AudioHelper.PitchShift(startSpan, model.Duration, SelectedPitchShiftItem.Value);
                AudioHelper.Save(path, settings);

                if (File.Exists(path))
                {
                    return true;
                }
                else return false;
            });
        }

        private void SetUpItems()
        {
            // Captured before clearing, because the null assignment below runs the
            // SelectedPitchShiftItem setter while PitchShiftType is already Up and would erase
            // LastSelectedUpItem. Example: pick +3, switch to Down and back, and +3 is selected
            // again.
            var last = LastSelectedUpItem;
            PitchShiftItemCollection.Clear();
            SelectedPitchShiftItem = null;
            if (s_upItems == null)
                s_upItems = new PitchShiftItem[]
                {
                    new PitchShiftItem ("+1键（+半音）", 100),
                    new PitchShiftItem ("+2键", 200),
                    new PitchShiftItem ("+3键", 300),
                    new PitchShiftItem ("+4键", 400),
                    new PitchShiftItem ("+5键", 500),
                    new PitchShiftItem ("+6键", 600),
                    new PitchShiftItem ("+7键", 700),
                    new PitchShiftItem ("+8键", 800),
                    new PitchShiftItem ("+9键", 900),
                    new PitchShiftItem ("+10键", 1000),
                    new PitchShiftItem ("+11键", 1100),
                    new PitchShiftItem ("+12键（升八度）", 1200)
                };

            foreach (var item in s_upItems)
            {
                PitchShiftItemCollection.Add(item);
            }

            if (last == null)
            {
                // With nothing remembered, the first option, one step up, is selected.
                SelectedPitchShiftItem = PitchShiftItemCollection.FirstOrDefault();
            }
            else
            {
                SelectedPitchShiftItem = last;
            }
        }

        private void SetDownItems()
        {
            var last = LastSelectedDownItem;
            PitchShiftItemCollection.Clear();
            SelectedPitchShiftItem = null;
            if (s_downItems == null)
                s_downItems = new PitchShiftItem[]
                {
                    new PitchShiftItem ("-1键（-半音）", -100),
                    new PitchShiftItem ("-2键", -200),
                    new PitchShiftItem ("-3键", -300),
                    new PitchShiftItem ("-4键", -400),
                    new PitchShiftItem ("-5键", -500),
                    new PitchShiftItem ("-6键", -600),
                    new PitchShiftItem ("-7键", -700),
                    new PitchShiftItem ("-8键", -800),
                    new PitchShiftItem ("-9键", -900),
                    new PitchShiftItem ("-10键", -1000),
                    new PitchShiftItem ("-11键", -1100),
                    new PitchShiftItem ("-12键（降八度）", -1200)
                };

            foreach (var item in s_downItems)
            {
                PitchShiftItemCollection.Add(item);
            }

            if (last == null)
            {
                SelectedPitchShiftItem = PitchShiftItemCollection.FirstOrDefault();
            }
            else
            {
                SelectedPitchShiftItem = last;
            }
        }
    }

    /// <summary>
    /// Immutable pairing of the label shown in the list with the amount handed to
    /// AudioHelper.PitchShift.
    /// </summary>
    public class PitchShiftItem
    {
        public string Desc { get; }
        public int Value { get; }

        public PitchShiftItem(string desc, int value)
        {
            Desc = desc;
            Value = value;
        }
    }
}

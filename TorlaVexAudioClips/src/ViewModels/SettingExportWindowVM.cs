/*
 * Builds the export dialog's list of audio formats, checks the user's choices and hands the export
 * off to a progress window. The constructor fills ExportTypeItemCollection with ten formats. Each
 * format carries its own sample-rate, channel and quality lists and its own selected entry in
 * each. When the user exports, Export checks membership and trial state, the file name, the output
 * folder, overwriting and the source path, in that order. It then closes the dialog and starts a
 * progress window. That window's work delegate builds a SaveSettings from the current selections
 * through GetSettings and passes it to SaveAudioHandler, which the owner of this view model
 * supplies. Usage events are reported at click, start, finish and failure.
 */
using GalaSoft.MvvmLight.Command;
using TorlaVex.AudioClips.Core;
using Torlavex.AppBase;
using TorlaVexUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using TorlaVex.AppCommon;

namespace TorlaVex.AudioClips.ViewModels
{
    /// <summary>
    /// Holds the dialog state that the view binds to. The commands here are Export, OpenFolder and
    /// SelectFolder. The format catalogue is built once in the constructor and is never rebuilt
    /// afterwards.
    /// </summary>
    public class SettingExportWindowVM : UIVm
    {
        /// <summary>
        /// The chosen format. Export returns at once when this is null, and GetSettings reads its
        /// selected sample rate, channel and quality entries.
        /// </summary>
        private ExportTypeItem _selectedExportTypeItem;
        private string _sourceFilePath;
        private string _fileName;
        private string _outputFolder;
        /// <summary>
        /// Backing field for OutputPath, which Export rebuilds from OutputFolder and FileName on
        /// each attempt.
        /// </summary>
        private string _outputPath;

        /// <summary>
        /// Adds the formats one block at a time. In each block the sample-rate and channel lists
        /// start with a resource-text entry of value 0, and that entry is preselected. GetSettings
        /// turns a 0 into null, so by default no explicit rate or channel count is set. Quality
        /// entries are bitrates in bits per second, and the last one is preselected.
        /// </summary>
        public SettingExportWindowVM()
        {
            {
                // MP3 defaults: sample-rate value 0, channel value 0 and quality 320kbps (320000),
                // because the first, first and last entries are selected.
                var exportType = new ExportTypeItem("MP3", ".mp3");
                //采样率
                exportType.SampleRateItemCollection.Add(new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
                // Each sample-rate label shows the rate, and its integer value in hertz is copied
                // unchanged into SaveSettings.SampleRate. For example, "44100HZ" gives 44100.
                exportType.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("12000HZ", 12000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("24000HZ", 24000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("32000HZ", 32000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
                exportType.SelectedSampleRateItem = exportType.SampleRateItemCollection.FirstOrDefault();

                //通道
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
                // Channel values are the channel counts passed on as SaveSettings.Channels. Only
                // the labels come from the resource strings.
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
                exportType.SelectedChannelItem = exportType.ChannelItemCollection.FirstOrDefault();

                //质量
                exportType.QualityItemCollection.Add(new QualityItem("8kbps", 8000));
                // The text label is for display only. The integer goes to SaveSettings.BitRate, so
                // "128kbps" gives 128000.
                exportType.QualityItemCollection.Add(new QualityItem("16kbps", 16000));
                exportType.QualityItemCollection.Add(new QualityItem("24kbps", 24000));
                exportType.QualityItemCollection.Add(new QualityItem("32kbps", 32000));
                exportType.QualityItemCollection.Add(new QualityItem("40kbps", 40000));
                exportType.QualityItemCollection.Add(new QualityItem("48kbps", 48000));
                exportType.QualityItemCollection.Add(new QualityItem("56kbps", 56000));
                exportType.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
                exportType.QualityItemCollection.Add(new QualityItem("80kbps", 80000));
                exportType.QualityItemCollection.Add(new QualityItem("96kbps", 96000));
                exportType.QualityItemCollection.Add(new QualityItem("112kbps", 112000));
                exportType.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
                exportType.QualityItemCollection.Add(new QualityItem("144kbps", 144000));
                exportType.QualityItemCollection.Add(new QualityItem("160kbps", 160000));
                exportType.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
                exportType.QualityItemCollection.Add(new QualityItem("224kbps", 224000));
                exportType.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
                exportType.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
                // LastOrDefault picks the largest bitrate here because the entries are added in
                // ascending order. Reordering the list would change the default quality.
                exportType.SelectedQualityItem = exportType.QualityItemCollection.LastOrDefault();

                // Insertion order is the order shown in the dialog. MP3, added first, becomes the
                // default format through the FirstOrDefault call at the end of the constructor.
                ExportTypeItemCollection.Add(exportType);
            }

            {
                // WAV offers sample rates up to 384000 and channel values up to 8. Its quality
                // list has a single entry.
                var exportType = new ExportTypeItem("WAV", ".wav");
                //采样率
                exportType.SampleRateItemCollection.Add(new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("88200HZ", 88200));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("96000HZ", 96000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("176400HZ", 176400));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("192000HZ", 192000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("352800HZ", 352800));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("384000HZ", 384000));
                // The preselected WAV sample rate is the value-0 entry, so no rate is set unless
                // the user picks one.
                exportType.SelectedSampleRateItem = exportType.SampleRateItemCollection.FirstOrDefault();

                //通道
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key172"), 3));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key173"), 4));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key174"), 5));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key175"), 6));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key176"), 7));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key177"), 8));
                exportType.SelectedChannelItem = exportType.ChannelItemCollection.FirstOrDefault();

                //质量
                exportType.QualityItemCollection.Add(new QualityItem(GetXamlResources.GetXamlString("Key178"), -1));
                // This is the only WAV quality entry, so it is what LastOrDefault selects.
                // GetSettings copies the -1 into BitRate unchanged, because only sample rate and
                // channels get the 0-to-null mapping.
                exportType.SelectedQualityItem = exportType.QualityItemCollection.LastOrDefault();

                ExportTypeItemCollection.Add(exportType);
            }

            {
                // WMA offers bitrates from 24000 to 320000, with 320000 preselected.
                var exportType = new ExportTypeItem("WMA", ".wma");
                //采样率
                exportType.SampleRateItemCollection.Add(new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
                exportType.SelectedSampleRateItem = exportType.SampleRateItemCollection.FirstOrDefault();

                //通道
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
                exportType.SelectedChannelItem = exportType.ChannelItemCollection.FirstOrDefault();

                //质量
                exportType.QualityItemCollection.Add(new QualityItem("24kbps", 24000));
                exportType.QualityItemCollection.Add(new QualityItem("32kbps", 32000));
                exportType.QualityItemCollection.Add(new QualityItem("40kbps", 40000));
                exportType.QualityItemCollection.Add(new QualityItem("48kbps", 48000));
                exportType.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
                exportType.QualityItemCollection.Add(new QualityItem("80kbps", 80000));
                exportType.QualityItemCollection.Add(new QualityItem("96kbps", 96000));
                exportType.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
                exportType.QualityItemCollection.Add(new QualityItem("160kbps", 160000));
                exportType.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
                exportType.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
                exportType.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
                exportType.SelectedQualityItem = exportType.QualityItemCollection.LastOrDefault();

                ExportTypeItemCollection.Add(exportType);
            }

            {
                // OGG has only two explicit sample rates besides the value-0 entry.
                var exportType = new ExportTypeItem("OGG", ".ogg");
                //采样率
                exportType.SampleRateItemCollection.Add(new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("24000HZ", 24000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
                exportType.SelectedSampleRateItem = exportType.SampleRateItemCollection.FirstOrDefault();

                //通道
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
                exportType.SelectedChannelItem = exportType.ChannelItemCollection.FirstOrDefault();

                //质量
                exportType.QualityItemCollection.Add(new QualityItem("1", 120000));
                exportType.QualityItemCollection.Add(new QualityItem("2", 160000));
                exportType.QualityItemCollection.Add(new QualityItem("3", 240000));
                exportType.QualityItemCollection.Add(new QualityItem("4", 320000));
                exportType.QualityItemCollection.Add(new QualityItem("5", 500000));
                exportType.SelectedQualityItem = exportType.QualityItemCollection.LastOrDefault();

                ExportTypeItemCollection.Add(exportType);
            }

            {
                // FLAC has the widest channel list, values 0 to 8, like WAV. FirstOrDefault
                // preselects a value-0 sample-rate entry.
                var exportType = new ExportTypeItem("FLAC", ".flac");
                //采样率
                exportType.SampleRateItemCollection.Add(new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.SampleRateItemCollection.Add(new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("88200HZ", 88200));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("96000HZ", 96000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("176400HZ", 176400));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("192000HZ", 192000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("352800HZ", 352800));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("384000HZ", 384000));
                exportType.SelectedSampleRateItem = exportType.SampleRateItemCollection.FirstOrDefault();

                //通道
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key172"), 3));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key173"), 4));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key174"), 5));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key175"), 6));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key176"), 7));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key177"), 8));
                exportType.SelectedChannelItem = exportType.ChannelItemCollection.FirstOrDefault();

                //质量
                exportType.QualityItemCollection.Add(new QualityItem("1", 8000));
                exportType.QualityItemCollection.Add(new QualityItem("2", 120000));
                exportType.QualityItemCollection.Add(new QualityItem("3", 160000));
                exportType.QualityItemCollection.Add(new QualityItem("4", 240000));
                exportType.QualityItemCollection.Add(new QualityItem("5", 320000));
                exportType.SelectedQualityItem = exportType.QualityItemCollection.LastOrDefault();

                ExportTypeItemCollection.Add(exportType);
            }

            {
                // MP2 bitrates start at 48000 and end at 320000, which is preselected.
                var exportType = new ExportTypeItem("MP2", ".mp2");
                //采样率
                exportType.SampleRateItemCollection.Add(new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("24000HZ", 24000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("32000HZ", 32000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
                exportType.SelectedSampleRateItem = exportType.SampleRateItemCollection.FirstOrDefault();

                //通道
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
                exportType.SelectedChannelItem = exportType.ChannelItemCollection.FirstOrDefault();

                //质量
                exportType.QualityItemCollection.Add(new QualityItem("48kbps", 48000));
                exportType.QualityItemCollection.Add(new QualityItem("56kbps", 56000));
                exportType.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
                exportType.QualityItemCollection.Add(new QualityItem("80kbps", 80000));
                exportType.QualityItemCollection.Add(new QualityItem("96kbps", 96000));
                exportType.QualityItemCollection.Add(new QualityItem("112kbps", 112000));
                exportType.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
                exportType.QualityItemCollection.Add(new QualityItem("144kbps", 144000));
                exportType.QualityItemCollection.Add(new QualityItem("160kbps", 160000));
                exportType.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
                exportType.QualityItemCollection.Add(new QualityItem("224kbps", 224000));
                exportType.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
                exportType.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
                exportType.SelectedQualityItem = exportType.QualityItemCollection.LastOrDefault();

                ExportTypeItemCollection.Add(exportType);
            }

            {
                // M4A has the most explicit sample rates of the compressed formats, starting at
                // 7350.
                var exportType = new ExportTypeItem("M4A", ".m4a");
                //采样率
                exportType.SampleRateItemCollection.Add(new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("7350HZ", 7350));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("12000HZ", 12000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("24000HZ", 24000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("32000HZ", 32000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("64000HZ", 64000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("88200HZ", 88200));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("96000HZ", 96000));
                exportType.SelectedSampleRateItem = exportType.SampleRateItemCollection.FirstOrDefault();

                //通道
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
                exportType.SelectedChannelItem = exportType.ChannelItemCollection.FirstOrDefault();

                //质量
                exportType.QualityItemCollection.Add(new QualityItem("8kbps", 8000));
                exportType.QualityItemCollection.Add(new QualityItem("16kbps", 16000));
                exportType.QualityItemCollection.Add(new QualityItem("24kbps", 24000));
                exportType.QualityItemCollection.Add(new QualityItem("32kbps", 32000));
                exportType.QualityItemCollection.Add(new QualityItem("40kbps", 40000));
                exportType.QualityItemCollection.Add(new QualityItem("48kbps", 48000));
                exportType.QualityItemCollection.Add(new QualityItem("56kbps", 56000));
                exportType.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
                exportType.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
                exportType.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
                exportType.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
                exportType.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
                exportType.SelectedQualityItem = exportType.QualityItemCollection.LastOrDefault();

                ExportTypeItemCollection.Add(exportType);
            }

            {
                // AC3 channel values run from 0 to 6, and its bitrates reach 512000, which is
                // preselected as the last entry.
                var exportType = new ExportTypeItem("AC3", ".ac3");
                //采样率
                exportType.SampleRateItemCollection.Add(new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("32000HZ", 32000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
                exportType.SelectedSampleRateItem = exportType.SampleRateItemCollection.FirstOrDefault();

                //通道
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key172"), 3));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key173"), 4));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key174"), 5));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key175"), 6));
                exportType.SelectedChannelItem = exportType.ChannelItemCollection.FirstOrDefault();

                //质量
                exportType.QualityItemCollection.Add(new QualityItem("32kbps", 32000));
                exportType.QualityItemCollection.Add(new QualityItem("40kbps", 40000));
                exportType.QualityItemCollection.Add(new QualityItem("48kbps", 48000));
                exportType.QualityItemCollection.Add(new QualityItem("56kbps", 56000));
                exportType.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
                exportType.QualityItemCollection.Add(new QualityItem("80kbps", 80000));
                exportType.QualityItemCollection.Add(new QualityItem("96kbps", 96000));
                exportType.QualityItemCollection.Add(new QualityItem("112kbps", 112000));
                exportType.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
                exportType.QualityItemCollection.Add(new QualityItem("160kbps", 160000));
                exportType.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
                exportType.QualityItemCollection.Add(new QualityItem("224kbps", 224000));
                exportType.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
                exportType.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
                exportType.QualityItemCollection.Add(new QualityItem("384kbps", 384000));
                exportType.QualityItemCollection.Add(new QualityItem("448kbps", 448000));
                exportType.QualityItemCollection.Add(new QualityItem("512kbps", 512000));
                exportType.SelectedQualityItem = exportType.QualityItemCollection.LastOrDefault();

                ExportTypeItemCollection.Add(exportType);
            }

            {
                // AMR offers a single explicit rate of 8000 and a single explicit channel value of
                // 1.
                var exportType = new ExportTypeItem("AMR", ".amr");
                //采样率
                exportType.SampleRateItemCollection.Add(new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
                exportType.SelectedSampleRateItem = exportType.SampleRateItemCollection.FirstOrDefault();

                //通道
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
                exportType.SelectedChannelItem = exportType.ChannelItemCollection.FirstOrDefault();

                //质量
                exportType.QualityItemCollection.Add(new QualityItem("4.75kbps", 4750));
                exportType.QualityItemCollection.Add(new QualityItem("5.15kbps", 5150));
                exportType.QualityItemCollection.Add(new QualityItem("5.90kbps", 5900));
                exportType.QualityItemCollection.Add(new QualityItem("6.70kbps", 6700));
                exportType.QualityItemCollection.Add(new QualityItem("7.40kbps", 7400));
                exportType.QualityItemCollection.Add(new QualityItem("7.95kbps", 7950));
                exportType.QualityItemCollection.Add(new QualityItem("10.20kbps", 10200));
                exportType.QualityItemCollection.Add(new QualityItem("12.20kbps", 12200));
                exportType.SelectedQualityItem = exportType.QualityItemCollection.LastOrDefault();

                ExportTypeItemCollection.Add(exportType);
            }

            {
                // AAC offers six bitrates from 32000 to 320000, with 320000 preselected.
                var exportType = new ExportTypeItem("AAC", ".aac");
                //采样率
                exportType.SampleRateItemCollection.Add(new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("12000HZ", 12000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("24000HZ", 24000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("32000HZ", 32000));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
                exportType.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
                exportType.SelectedSampleRateItem = exportType.SampleRateItemCollection.FirstOrDefault();

                //通道
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
                exportType.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
                exportType.SelectedChannelItem = exportType.ChannelItemCollection.FirstOrDefault();

                //质量
                exportType.QualityItemCollection.Add(new QualityItem("32kbps", 32000));
                exportType.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
                exportType.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
                exportType.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
                exportType.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
                exportType.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
                exportType.SelectedQualityItem = exportType.QualityItemCollection.LastOrDefault();

                ExportTypeItemCollection.Add(exportType);
            }

            // Each format object keeps its own selected entries. Switching format and back
            // therefore restores that format's earlier choices rather than resetting them.
            SelectedExportTypeItem = ExportTypeItemCollection.FirstOrDefault();
        }

        /// <summary>
        /// Converts the selected format's three choices into a SaveSettings. It assumes the format
        /// and all three selected entries are non-null, as the constructor leaves them. Export
        /// calls it inside the work delegate, so it reads the selections as they are when the
        /// export starts.
        /// </summary>
        private SaveSettings GetSettings()
        {
            var settings = new SaveSettings();
            // Bitrate is copied as is, with no special case, so WAV passes -1 and the others pass
            // their positive bitrate.
            settings.BitRate = SelectedExportTypeItem.SelectedQualityItem.Value;
            // A channel value of 0 becomes null, and any other value is passed through. For
            // example, value 2 sets Channels to 2, while the default entry leaves it null.
            if (SelectedExportTypeItem.SelectedChannelItem.Value == 0)
            {
                settings.Channels = null;
            }
            else
            {
                settings.Channels = SelectedExportTypeItem.SelectedChannelItem.Value;
            }

            // Same mapping as channels. For example, selecting "48000HZ" sets SampleRate to 48000,
            // and the value-0 entry sets it to null.
            if (SelectedExportTypeItem.SelectedSampleRateItem.Value == 0)
            {
                settings.SampleRate = null;
            }
            else
            {
                settings.SampleRate = SelectedExportTypeItem.SelectedSampleRateItem.Value;
            }

            return settings;
        }

        /// <summary>
        /// The bound format selection. It starts as MP3 from the constructor.
        /// </summary>
        public ExportTypeItem SelectedExportTypeItem
        {
            get => _selectedExportTypeItem;
            set => SetValue(ref _selectedExportTypeItem, value);
        }

        /// <summary>
        /// Filled only by the constructor. The view reads it as the list of format choices.
        /// </summary>
        public ObservableCollection<ExportTypeItem> ExportTypeItemCollection { get; } = new ObservableCollection<ExportTypeItem>();
        /// <summary>
        /// The command parameter is the export dialog window itself, which Export closes once all
        /// checks pass.
        /// </summary>
        public ICommand ExportCommand => EnsureCommand<Window>(Export);
        public ICommand OpenFolderCommand => EnsureCommand(OpenFolder);

        /// <summary>
        /// Runs the checks in a fixed order, and any failure returns with the dialog left open. On
        /// success it closes the dialog, wires up a progress window and its work delegate, and
        /// shows that window modally. The SaveSettings is built inside the delegate, not here.
        /// </summary>
        private void Export(Window exportWindow)
        {
            // Reported before any check, so a click is counted even when the export is then
            // refused.
            AppReport.Report("音乐导出", "", "点击导出");

            if (SelectedExportTypeItem == null)
            {
                return;
            }
            string nonVIPAudioPath = null;

            var isFirstTryFormat = false;
            // Reads the trial flag from local storage. When the key is missing, true is stored for
            // later runs. The condition below uses the value that TryGet returned.
            if (!Torlavex.AppBase.AppManager.Current.DataManager.LocalStore.TryGet("AudioClipsTrial", out isFirstTryFormat))
                Torlavex.AppBase.AppManager.Current.DataManager.LocalStore.Set("AudioClipsTrial", true);
            // A non-member whose stored trial flag reads true gets the purchase window over the
            // main window instead of an export. Members skip this check.
            if (!Torlavex.AppBase.AppManager.Current.Account.User.IsVip && isFirstTryFormat)
            {
                Torlavex.AppBase.AppManager.Current.Payment.OpenGoodsWindow(System.Windows.Application.Current.MainWindow);
                return;
            }
            // Whitespace-only names are rejected, and so are empty names.
            if (string.IsNullOrWhiteSpace(FileName))
            {
                CUI.ShowNoticeMessageBox("请输入音频名称。");
                return;
            }

            // The folder is required here because it is combined with the name below.
            if (string.IsNullOrWhiteSpace(OutputFolder))
            {
                CUI.ShowNoticeMessageBox("请选择导出目录。");
                return;
            }
            // Works on a local copy, so the bound FileName text is not changed by the added
            // extension.
            var fileName = FileName;
            // Appends the format's extension unless the name already ends with it, ignoring case.
            // For MP3, "song" becomes "song.mp3", while "Song.MP3" is kept as it is.
            if (!fileName.EndsWith(SelectedExportTypeItem.Ext, StringComparison.OrdinalIgnoreCase))
            {
                fileName += SelectedExportTypeItem.Ext;
            }

            // OutputPath is overwritten on every attempt, even if a later check returns.
            OutputPath = Path.Combine(OutputFolder, fileName);
            // Asks before replacing an existing file. Any answer other than Yes stops the export.
            if (File.Exists(OutputPath))
            {
                if (CUI.ShowConfirmationMessageBox("提示", $"“{fileName}”已经存在，确定覆盖吗？") != CUIMessageBoxResult.Yes)
                {
                    Core.Tools.Utils.GetFileHelper().TryDeleteFile(nonVIPAudioPath);
                    return;
                }
            }
            // The check against the source file is a case-insensitive string comparison. It runs
            // after the overwrite question, so a user can confirm overwriting and then still see
            // the error.
            if (string.Equals(SourceFilePath, OutputPath, StringComparison.OrdinalIgnoreCase))
            {
                Core.Tools.Utils.GetFileHelper().TryDeleteFile(nonVIPAudioPath);
                CUI.ShowErrorMessageBox($"无法覆盖源文件！");
                return;
            }

            // The dialog is closed only after every check passes, so a failed check leaves the
            // user's entries in place to correct.
            exportWindow.Close();

            // The progress window is owned by the active window and centred on it.
            var window = new Windows.ExportProgressWindow()
            {
                Owner = CUI.GetAcitveWindow(),
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // Each attempt to close the progress window first shows the feedback dialog. The close
            // goes ahead only when that call returns true, and false or null cancels it.
            window.Closing += (s, e) =>
            {
                var result = FeedbackWindowVM.Show();
                if (result != true)
                    e.Cancel = true;
            };
            // The progress view model comes from the window's DataContext, and the output folder
            // and full path are passed to it before Start.
            var vm = window.DataContext as ExportProgressWindowVM;
            vm.OutputDir = OutputFolder;
            vm.OutputPath = OutputPath;
            // Hands the work to the progress view model. Whether it runs on another thread is
            // decided there.
            vm.Start(() =>
            {
                AppReport.Report("音乐导出", "", "开始导出");

                try
                {
                    // Built here, so the settings reflect the selections at the moment the work
                    // runs.
                    var settings = GetSettings();
                    settings.PrefixAudioFile = nonVIPAudioPath;
                    // The progress callback lets the save code push progress values straight into
                    // the progress view model.
                    settings.ProgressCallback = vm.SetProgress;
                    // SaveAudioHandler must be assigned before exporting. Invoking a null delegate
                    // throws NullReferenceException, which the catch below reports and rethrows.
                    SaveAudioHandler(OutputPath, settings);
                    AppReport.Report("音乐导出", "", "导出完成");
                }
                catch (Exception ex)
                {
                    // The failure report carries the full exception text, including its stack
                    // trace, under the key "error".
                    AppReport.Report("音乐导出", "", "导出失败", new Dictionary<string, object>
                    {
                        { "error", ex.ToString() }
                    });
                    // A bare throw rethrows the original exception with its stack intact, so the
                    // caller of the delegate sees the real failure after it has been reported.
                    throw;
                }
            });
            // ShowDialog blocks until the progress window closes, and the close is gated by the
            // feedback handler above.
            window.ShowDialog();
        }

        /// <summary>
        /// Performs the actual save. It receives the full output path with the extension already
        /// added, and the settings from GetSettings with the progress callback attached.
        /// </summary>
        public Action<string, SaveSettings> SaveAudioHandler
        {
            get;
            set;
        }

        /// <summary>
        /// Path of the file being edited. Export refuses an output path equal to it, ignoring case.
        /// </summary>
        public string SourceFilePath
        {
            get => _sourceFilePath;
            set => SetValue(ref _sourceFilePath, value);
        }

        /// <summary>
        /// The name typed by the user, with or without the extension. Export adds the selected
        /// format's extension when it is missing.
        /// </summary>
        public string FileName
        {
            get => _fileName;
            set => SetValue(ref _fileName, value);
        }

        /// <summary>
        /// Set by SelectFolder or by binding. Export requires it to be non-blank, and OpenFolder
        /// passes it to the shell.
        /// </summary>
        public string OutputFolder
        {
            get => _outputFolder;
            set => SetValue(ref _outputFolder, value);
        }

        /// <summary>
        /// Opens OutputFolder through the shell. Any exception is caught and ignored, so the
        /// command does nothing visible when the folder is empty or cannot be opened.
        /// </summary>
        private void OpenFolder()
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(OutputFolder) { UseShellExecute = true });
            }
            catch { }
        }

        /// <summary>
        /// The full target path built by Export from OutputFolder and the name with its extension.
        /// It is passed to both the progress view model and SaveAudioHandler.
        /// </summary>
        public string OutputPath
        {
            get => _outputPath;
            set => SetValue(ref _outputPath, value);
        }

        /// <summary>
        /// Shows the Windows Forms folder picker. OutputFolder changes only when the user confirms
        /// with OK.
        /// </summary>
        private void SelectFolder()
        {
            var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            // Starts the picker at the current folder when one is set, otherwise at the dialog's
            // default.
            if (!string.IsNullOrWhiteSpace(OutputFolder))
            {
                folderBrowserDialog.SelectedPath = OutputFolder;
            }
            var result = folderBrowserDialog.ShowDialog();
            // Cancelling or closing the picker returns a result other than OK, which leaves
            // OutputFolder as it was.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                OutputFolder = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Bound to the folder-browse button. It takes no parameter, unlike ExportCommand.
        /// </summary>
        public ICommand SelectFolderCommand => EnsureCommand(SelectFolder);
    }
}

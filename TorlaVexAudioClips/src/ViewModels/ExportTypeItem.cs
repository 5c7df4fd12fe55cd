/*
 * Plain data holders for the export options that bindings show. Each ExportTypeItem pairs a
 * display text and an extension with three option lists (sample rate, channels, bitrate) and one
 * selected entry per list. SampleRateItem, ChannelItem and QualityItem each carry display text
 * plus the number used when exporting.
 */
using System.Collections.ObjectModel;

namespace TorlaVex.AudioClips.ViewModels
{
    /// <summary>
    /// 导出格式：扩展名与可选的采样率、声道、音质
    /// </summary>
    public class ExportTypeItem
    {
        public string Desc { get; }
        public string Ext { get; }
        /// <summary>
        /// The three lists are getter-only and created with the object, so a binding attached to
        /// them stays valid and options are added to the existing list rather than swapped in.
        /// </summary>
        public ObservableCollection<SampleRateItem> SampleRateItemCollection { get; } = new ObservableCollection<SampleRateItem>();
        public ObservableCollection<ChannelItem> ChannelItemCollection { get; } = new ObservableCollection<ChannelItem>();
        public ObservableCollection<QualityItem> QualityItemCollection { get; } = new ObservableCollection<QualityItem>();
        /// <summary>
        /// The selected-item properties are plain auto-properties that raise no change
        /// notification, so the UI only picks up a value it set itself or one set before binding.
        /// </summary>
        public SampleRateItem SelectedSampleRateItem { get; set; }
        public ChannelItem SelectedChannelItem { get; set; }
        public QualityItem SelectedQualityItem { get; set; }

        public ExportTypeItem(string desc, string ext)
        {
            Desc = desc;
            Ext = ext;
        }
    }

    /// <summary>
    /// 采样率，0 为保持原样
    /// </summary>
    public class SampleRateItem
    {
        public string Desc { get; }
        public int Value { get; }

        public SampleRateItem(string desc, int value)
        {
            Desc = desc;
            Value = value;
        }
    }

    /// <summary>
    /// 声道数，0 为保持原样
    /// </summary>
    public class ChannelItem
    {
        public string Desc { get; }
        public int Value { get; }

        public ChannelItem(string desc, int value)
        {
            Desc = desc;
            Value = value;
        }
    }

    /// <summary>
    /// 比特率
    /// </summary>
    public class QualityItem
    {
        public string Desc { get; }
        public int Value { get; }

        public QualityItem(string desc, int value)
        {
            Desc = desc;
            Value = value;
        }
    }
}

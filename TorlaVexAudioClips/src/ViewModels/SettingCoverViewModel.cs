/*
 * View model for the cover settings page. It holds the current AudioCoverModel and exposes a
 * command that lets the user pick an image file and load it into that model.
 */
using Microsoft.Win32;
using TorlaVex.AudioClips.Core.Model;
using TorlaVex.AudioClips.Tools;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels
{
    /// <summary>
    /// 封面设置：封面图片与标签
    /// </summary>
    public class SettingCoverViewModel : BaseSettingVM
    {
        private AudioCoverModel _currentAudioCover;

        public AudioCoverModel CurrentAudioCover
        {
            get
            {
                return _currentAudioCover;
            }
            set
            {
                // SetValue only reports a replacement of the whole model, not changes to the
                // model's own properties.
                SetValue(ref _currentAudioCover, value);
            }
        }

        public ICommand SelectCoverCommand => EnsureCommand(SelectCover);

        /// <summary>
        /// 选择封面图片
        /// </summary>
        private void SelectCover()
        {
            // The filter's display text and its pattern are the same list of image extensions.
            var dlg = new OpenFileDialog
            {
                Filter = "*.jpg;*.jpeg;*.png;*.bmp|*.jpg;*.jpeg;*.png;*.bmp"
            };
            // Cancelling the dialog leaves the current cover untouched.
            if (dlg.ShowDialog() == true)
            {
                // CurrentAudioCover must already be set before this command runs, because the path
                // and image are written into the existing model.
                CurrentAudioCover.AuidoCoverPath = dlg.FileName;
                CurrentAudioCover.AuidoCover = ImageUtils.GetBitImageSource(dlg.FileName);
                // The model was changed in place rather than replaced, so SetValue never fired and
                // the change has to be announced by hand.
                OnPropertyChanged(nameof(CurrentAudioCover));
            }
        }
    }
}

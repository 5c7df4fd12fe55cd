/*
 * View model for the startup window; it only holds the loading text, which raises a change
 * notification whenever it is set.
 */
using TorlaVexUI;

namespace TorlaVex.AudioClips.ViewModels
{
    /// <summary>
    /// 启动窗口：加载进度文字
    /// </summary>
    public class StartupWindowVM : UIVm
    {
        /// <summary>
        /// One shared instance, so startup code can update the text without holding a reference to
        /// the window.
        /// </summary>
        public static StartupWindowVM Instance { get; } = new StartupWindowVM();

        private string _loadingText;

        public string LoadingText
        {
            get
            {
                return _loadingText;
            }
            set
            {
                SetValue(ref _loadingText, value);
            }
        }
    }
}

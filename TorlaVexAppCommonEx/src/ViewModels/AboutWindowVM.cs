/*
 * View model for the about window that reveals extra information after rapid repeated clicks.
 */
using TorlaVex.AppCommon;
using TorlaVex.AppCommonEx.ViewModels;
using TorlaVex.AppCommonEx.WindowEx;
using TorlaVexUI;
using System.Windows.Input;


namespace TorlaVex.AppCommonEx.ViewModels
{
    public class AboutWindowVM : UIVm
    {



        private bool _showMoreInfo;
        public bool ShowMoreInfo
        {
            get { return _showMoreInfo; }
            set { SetValue(ref _showMoreInfo, value); }
        }
        public ICommand ClickAbountLogo8TimesCommand
        {
            get => EnsureCommand<MouseButtonEventArgs>(ClickAbountLogo8Times);
        }

        /// <summary>
        /// ClickCount counts consecutive quick clicks, so the fourth click of a burst (count 4 &gt;
        /// 3) sets ShowMoreInfo, and nothing here sets it back to false.
        /// </summary>
        private void ClickAbountLogo8Times(MouseButtonEventArgs e)
        {
            if (e.ClickCount > 3)
            {
                ShowMoreInfo = true;
            }
        }
    }
}

/*
 * Shows a feedback dialog until the user opts out. Show marshals to the UI thread, skips the
 * window when the stored opt-out flag is true, and otherwise opens it modally over the active
 * window. The DontShowAgain checkbox writes or removes that flag at once, and OK sends any
 * non-blank text as a report before closing.
 */
using System.Windows;
using Torlavex.AppBase;
using TorlaVex.AppCommon;
using TorlaVexUI;
using TorlaVex.AudioClips.Windows;

namespace TorlaVex.AudioClips.ViewModels
{
    public class FeedbackWindowVM : BaseSettingVM
    {
        public static bool? Show()
        {
            // A call from a worker thread runs Show again on the UI dispatcher and returns that
            // call's result, since the window must be created on the UI thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                return Application.Current.Dispatcher.Invoke(Show);
            }
            else
            {
                if (AppManager.Current.DataManager.LocalStore.TryGet("Feedback_DontShowAgain", out bool v))
                {
                    // An opted-out user gets true, as if the dialog had been confirmed, and no
                    // window appears.
                    if (v)
                    {
                        return true;
                    }
                }
                return new FeedbackWindow() { Owner = CUI.GetAcitveWindow(), WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
            }
        }

        private string _text;

        public string Text
        {
            get { return _text; }
            set { this.SetValue(ref _text, value); }
        }

        private bool _dontShowAgain;

        public bool DontShowAgain
        {
            get { return _dontShowAgain; }
            set
            {
                // The store is written only when the value actually changes; unchecking deletes
                // the key instead of storing false, so an absent key means the dialog is shown.
                if (SetValue(ref _dontShowAgain, value))
                {
                    if (_dontShowAgain)
                    {
                        AppManager.Current.DataManager.LocalStore.Set("Feedback_DontShowAgain", true);
                    }
                    else
                    {
                        AppManager.Current.DataManager.LocalStore.Delete("Feedback_DontShowAgain");
                    }
                }
            }
        }

        protected override void OK(Window win)
        {
            // Blank or whitespace-only text sends no report, but the dialog still closes with a
            // true result.
            if (!string.IsNullOrWhiteSpace(Text))
            {
                AppReport.Report("反馈", Text, "");
            }
            base.OK(win);
        }
    }
}

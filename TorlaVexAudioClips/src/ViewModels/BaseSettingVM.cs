/*
 * Base view model for dialogs: the OK command sets the window's DialogResult to true and closes
 * it, while the close command only closes it.
 */
using TorlaVexUI;
using System.Windows;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels
{
    public class BaseSettingVM : UIVm
    {
        public ICommand OKCommand => EnsureCommand<Window>(OK);

        public ICommand CloseCommand => EnsureCommand<Window>(Close);

        protected virtual void OK(Window win)
        {
            win.DialogResult = true;
            win.Close();
        }

        protected virtual void Close(Window win)
        {
            win.Close();
        }
    }
}

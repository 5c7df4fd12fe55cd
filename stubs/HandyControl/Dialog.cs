// Stands in for HandyControl.Controls.Dialog (HandyControl, not served by any registry): the dialog host
// control that the program's main view model keeps a field of; a plain WPF ContentControl.
using System.Windows.Controls;

namespace HandyControl.Controls
{
    public class Dialog : ContentControl
    {
    }
}

// Stands in for HandyControl.Tools.Extension.IDialogResultable<T> (HandyControl, not served by any registry):
// a dialog view model that holds its result and the action that closes it.
using System;

namespace HandyControl.Tools.Extension
{
    public interface IDialogResultable<T>
    {
        T Result { get; set; }
        Action CloseAction { get; set; }
    }
}

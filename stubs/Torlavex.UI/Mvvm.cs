// Stand-in for Torlavex.UI.Mvvm (the maker's newer UI library, the same commands under its newer name):
// UICommand / UICommand<T> are TorlaVexUI's, for the files that import this namespace instead.
using System;

namespace Torlavex.UI.Mvvm
{
    public class UICommand : TorlaVexUI.UICommand
    {
        public UICommand(Action execute, Func<bool> canExecute = null) : base(execute, canExecute) { }
    }

    public class UICommand<T> : TorlaVexUI.UICommand<T>
    {
        public UICommand(Action<T> execute, Func<T, bool> canExecute = null) : base(execute, canExecute) { }
    }
}

// Stand-in for TorlaVexUI.UIVm (the maker's UI library view model base), built on MVVM Light's ObservableObject:
// SetValue raises PropertyChanged when a value changes, EnsureCommand hands out one UICommand per command property.
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GalaSoft.MvvmLight;

namespace TorlaVexUI
{
    public class UIVm : ObservableObject, INotifyPropertyChanging
    {
        public event PropertyChangingEventHandler PropertyChanging;

        private readonly Dictionary<string, ICommand> _commands = new Dictionary<string, ICommand>();

        /// <summary>Stores the value and raises PropertyChanged when it differs; then runs onChanged. Returns whether it changed.</summary>
        protected bool SetValue<T>(ref T field, T value, Action onChanged = null, [CallerMemberName] string propertyName = null)
        {
            if (!Set(propertyName, ref field, value)) return false;
            onChanged?.Invoke();
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => RaisePropertyChanged(propertyName);

        protected void OnPropertyChanging([CallerMemberName] string propertyName = null)
            => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

        protected void OnPropertiesChanged(params string[] propertyNames)
        {
            foreach (var name in propertyNames) RaisePropertyChanged(name);
        }

        protected ICommand EnsureCommand(Action execute, Func<bool> canExecute = null, [CallerMemberName] string commandName = null)
            => Ensure(commandName, () => new UICommand(execute, canExecute));

        protected ICommand EnsureCommand<T>(Action<T> execute, Func<T, bool> canExecute = null, [CallerMemberName] string commandName = null)
            => Ensure(commandName, () => new UICommand<T>(execute, canExecute));

        private ICommand Ensure(string commandName, Func<ICommand> create)
        {
            if (!_commands.TryGetValue(commandName, out var command))
                _commands[commandName] = command = create();
            return command;
        }
    }
}

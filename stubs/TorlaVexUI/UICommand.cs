// Stand-in for TorlaVexUI.UICommand / UICommand<T> (the maker's UI library commands): a plain ICommand that runs
// a delegate; WPF re-queries CanExecute through CommandManager, as its own RoutedCommands do.
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace TorlaVexUI
{
    public class UICommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public UICommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public void Execute(object parameter)
        {
            if (CanExecute(parameter)) _execute();
        }
    }

    public class UICommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public UICommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(Convert(parameter));

        public void Execute(object parameter)
        {
            var value = Convert(parameter);
            if (_canExecute == null || _canExecute(value)) _execute(value);
        }

        // XAML may hand the parameter as text ("Custom", "1"): convert it the way bindings do.
        private static T Convert(object parameter)
        {
            if (parameter == null) return default;
            if (parameter is T value) return value;
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(parameter);
        }
    }
}

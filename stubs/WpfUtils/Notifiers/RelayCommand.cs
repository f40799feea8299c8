// Stand-in for WpfUtils: only what the plug-in uses.
using System;
using System.Windows.Input;

namespace WpfUtils.Notifiers
{
    /// <summary>
    /// A command that runs a delegate; WPF asks again whether it can run whenever the input or
    /// the focus changes.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object>    _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action execute)
            : this(parameter => execute())
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> can_execute = null)
        {
            _execute    = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = can_execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add    { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);
    }
}

// Stand-in for the maker's MVVM helpers (Lorrenia.Windows.Base), client only: the delegate
// commands. Unlike the relay commands they re-query CanExecute whenever WPF suggests it
// (CommandManager.RequerySuggested). An async command cannot execute again while it is running.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lorrenia.Windows.Base
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _Execute;
        private readonly Func<object, bool> _CanExecute;

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this._Execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this._CanExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this._CanExecute == null || this._CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            this._Execute(parameter);
        }
    }

    public class DelegateAsyncCommand<T> : ICommand
    {
        private readonly Func<T, Task> _Execute;
        private readonly Func<T, bool> _CanExecute;
        private bool _IsExecuting;

        public DelegateAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            this._Execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this._CanExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return !this._IsExecuting && (this._CanExecute == null || this._CanExecute(HCommand.Cast<T>(parameter)));
        }

        public async void Execute(object parameter)
        {
            this._IsExecuting = true;
            HCommand.RequeryAll();
            try
            {
                await this._Execute(HCommand.Cast<T>(parameter));
            }
            finally
            {
                this._IsExecuting = false;
                HCommand.RequeryAll();
            }
        }
    }

    public class DelegateAsyncCommand : DelegateAsyncCommand<object>
    {
        public DelegateAsyncCommand(Func<object, Task> execute, Func<object, bool> canExecute = null) : base(execute, canExecute) { }
    }
}

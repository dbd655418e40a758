// Stand-in for the maker's MVVM helpers (Lorrenia.Windows.Base), client only: the relay commands.
// A relay command re-queries CanExecute only when told to (InvalidateCanExecute); passing true
// (done on the last command of a batch) also asks WPF to re-query every command, so the delegate
// commands and routed commands follow. The commands grouped in SameCommands (they share one
// CanExecute check) are invalidated together with the command that holds them. An async command
// cannot execute again while it is running.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Lorrenia.Windows.Base
{
    /// <summary>
    /// A command that can be told to re-query CanExecute, so it can be grouped with others.
    /// </summary>
    public interface ISameRelayCommand : ICommand
    {
        void InvalidateCanExecute(bool bExecutePreview = false);
    }

    /// <summary>
    /// Raises command events on the UI thread.
    /// </summary>
    internal static class HCommand
    {
        internal static void OnUIThread(Action action)
        {
            Dispatcher tDispatcher = Application.Current?.Dispatcher;
            if (tDispatcher == null || tDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                tDispatcher.BeginInvoke(action);
            }
        }

        internal static void Raise(object sender, EventHandler handler)
        {
            if (handler != null)
            {
                OnUIThread(() => handler(sender, EventArgs.Empty));
            }
        }

        internal static void RequeryAll()
        {
            OnUIThread(CommandManager.InvalidateRequerySuggested);
        }

        internal static T Cast<T>(object parameter)
        {
            return parameter is T t ? t : default(T);
        }
    }

    public class RelayCommand<T> : ISameRelayCommand
    {
        private readonly Action<T> _Execute;
        private readonly Func<T, bool> _CanExecute;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this._Execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this._CanExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raised after each execution, with the parameter.
        /// </summary>
        public event EventHandler<SingleEventArgs<T>> Executed;

        public bool CanExecute(object parameter)
        {
            return this._CanExecute == null || this._CanExecute(HCommand.Cast<T>(parameter));
        }

        public void Execute(object parameter)
        {
            T tParameter = HCommand.Cast<T>(parameter);
            this._Execute(tParameter);
            this.Executed?.Invoke(this, new SingleEventArgs<T>(tParameter));
        }

        public void InvalidateCanExecute(bool bExecutePreview = false)
        {
            HCommand.Raise(this, this.CanExecuteChanged);
            if (bExecutePreview)
            {
                HCommand.RequeryAll();
            }
        }
    }

    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null) : base(execute, canExecute) { }
    }

    public class RelayAsyncCommand<T> : ISameRelayCommand
    {
        private readonly Func<T, Task> _Execute;
        private readonly Func<T, bool> _CanExecute;
        private bool _IsExecuting;

        public RelayAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            this._Execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this._CanExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// The commands that share this command's CanExecute check; they are invalidated with it.
        /// </summary>
        public ISameRelayCommand[] SameCommands { get; set; }

        public bool CanExecute(object parameter)
        {
            return !this._IsExecuting && (this._CanExecute == null || this._CanExecute(HCommand.Cast<T>(parameter)));
        }

        public async void Execute(object parameter)
        {
            this._IsExecuting = true;
            HCommand.Raise(this, this.CanExecuteChanged);
            try
            {
                await this._Execute(HCommand.Cast<T>(parameter));
            }
            finally
            {
                this._IsExecuting = false;
                HCommand.Raise(this, this.CanExecuteChanged);
            }
        }

        public void InvalidateCanExecute(bool bExecutePreview = false)
        {
            HCommand.Raise(this, this.CanExecuteChanged);
            if (this.SameCommands != null)
            {
                foreach (ISameRelayCommand tCommand in this.SameCommands)
                {
                    tCommand?.InvalidateCanExecute(false);
                }
            }
            if (bExecutePreview)
            {
                HCommand.RequeryAll();
            }
        }
    }

    public class RelayAsyncCommand : RelayAsyncCommand<object>
    {
        public RelayAsyncCommand(Func<object, Task> execute, Func<object, bool> canExecute = null) : base(execute, canExecute) { }
    }
}

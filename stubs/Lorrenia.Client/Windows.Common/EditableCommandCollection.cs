// Stand-in for the maker's ORM (Lorrenia.Windows.Common), client only: an editable collection
// that also offers the commands of a list screen: load, add, remove the selected items and move
// them forward or backward (the editable collection then renumbers OrderNo). The selections a
// command gets are the selected items of the grid; without them the selected item is used.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lorrenia.Windows.Base;

namespace Lorrenia.Windows.Common
{
    public class EditableCommandCollection<T> : EditableCollection<T> where T : Entity, new()
    {
        private string _BusyText;

        public EditableCommandCollection()
        {
            this.SetupCommands();
        }

        /// <summary>
        /// A child collection owned by an entity.
        /// </summary>
        public EditableCommandCollection(object container) : base(container)
        {
            this.SetupCommands();
        }

        /// <summary>
        /// What the collection is busy with, shown by the screen; null when idle.
        /// </summary>
        public string BusyText
        {
            get => this._BusyText;
            set
            {
                if (this._BusyText != value)
                {
                    this._BusyText = value;
                    this.OnPropertyChanged(nameof(BusyText));
                }
            }
        }

        #region Commands
        public RelayAsyncCommand<object> LoadCommand { get; private set; }
        public RelayCommand<object> AddCommand { get; private set; }
        public RelayCommand<IList> RemoveSelectionsCommand { get; private set; }
        public RelayCommand<IList> MoveForwardCommand { get; private set; }
        public RelayCommand<IList> MoveBackwardCommand { get; private set; }
        /// <summary>
        /// Saves the collection; a failure is reported. It asks again whenever WPF re-checks.
        /// </summary>
        public DelegateAsyncCommand SaveCommand { get; private set; }

        /// <summary>
        /// Creates the commands; called by the constructors.
        /// </summary>
        protected virtual void SetupCommands()
        {
            this.LoadCommand = new RelayAsyncCommand<object>(this.LoadCommand_Execute, this.LoadCommand_CanExecute);
            this.AddCommand = new RelayCommand<object>(this.AddCommand_Execute, this.AddCommand_CanExecute);
            this.RemoveSelectionsCommand = new RelayCommand<IList>(this.RemoveSelectionsCommand_Execute, this.RemoveSelectionsCommand_CanExecute);
            this.MoveForwardCommand = new RelayCommand<IList>(this.MoveForwardCommand_Execute, this.MoveForwardCommand_CanExecute);
            this.MoveBackwardCommand = new RelayCommand<IList>(this.MoveBackwardCommand_Execute, this.MoveBackwardCommand_CanExecute);
            this.SaveCommand = new DelegateAsyncCommand(this.SaveCommand_Execute, x => this.AreAnyChanged && !this.HaveAnyErrors);
        }

        private async Task SaveCommand_Execute(object parameter)
        {
            Tuple<ESaveResult, Exception, IDeletableEntity> tResult = await this.SaveAsync();
            if (!tResult.Check())
            {
                tResult.ReportFailure();
            }
        }

        public void ReplaceLoadCommand(Func<object, Task> execute, Func<object, bool> canExecute)
        {
            this.LoadCommand = new RelayAsyncCommand<object>(execute, canExecute);
            this.OnPropertyChanged(nameof(LoadCommand));
        }

        public void ReplaceAddCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            this.AddCommand = new RelayCommand<object>(execute, canExecute);
            this.OnPropertyChanged(nameof(AddCommand));
        }

        public void ReplaceRemoveSelectionsCommand(Action<IList> execute, Func<IList, bool> canExecute)
        {
            this.RemoveSelectionsCommand = new RelayCommand<IList>(execute, canExecute);
            this.OnPropertyChanged(nameof(RemoveSelectionsCommand));
        }
        #endregion

        #region CanExecute / Execute
        /// <summary>
        /// The selected entities that are in this collection, in the order of the collection.
        /// </summary>
        private List<T> Selections(IList selections)
        {
            IEnumerable<T> tItems = selections != null ? selections.OfType<T>() : (this.SelectedItem != null ? new[] { this.SelectedItem } : new T[0]);
            return tItems.Where(this.Contains).Distinct().OrderBy(this.IndexOf).ToList();
        }

        public virtual bool LoadCommand_CanExecute(object parameter)
        {
            return this.CanLoad;
        }

        protected virtual Task LoadCommand_Execute(object parameter)
        {
            return this.LoadAsync();
        }

        public virtual bool AddCommand_CanExecute(object parameter)
        {
            return !this.AreLoading;
        }

        /// <summary>
        /// Adds the entity given (or a new one), initialised in the mode of the collection, and
        /// selects it.
        /// </summary>
        public virtual void AddCommand_Execute(object parameter)
        {
            T tEntity = parameter as T ?? new T();
            tEntity.Initialize(this.EntityMode, null);
            this.Add(tEntity);
            this.SelectedItem = tEntity;
        }

        public virtual bool RefreshSelectionsCommand_CanExecute(IList list)
        {
            return !this.AreLoading && this.Selections(list).Any(e => !e.IsNew);
        }

        public virtual bool RevertSelectionsCommand_CanExecute(IList list)
        {
            return !this.AreLoading && this.Selections(list).Any(e => !e.IsNew && e.IsSelfChanged);
        }

        public virtual bool RemoveSelectionsCommand_CanExecute(IList list)
        {
            return !this.AreLoading && this.Selections(list).Count > 0;
        }

        /// <summary>
        /// Removes the selected entities; the stored ones are deleted by the next save.
        /// </summary>
        public virtual void RemoveSelectionsCommand_Execute(IList list)
        {
            foreach (T tEntity in this.Selections(list))
            {
                this.Remove(tEntity);
            }
        }

        protected virtual bool MoveForwardCommand_CanExecute(IList selections)
        {
            List<T> tSelections = this.Selections(selections);
            return !this.AreLoading && tSelections.Count > 0 && this.IndexOf(tSelections[0]) > 0;
        }

        /// <summary>
        /// Moves each selected entity one place forward.
        /// </summary>
        protected virtual void MoveForwardCommand_Execute(IList selections)
        {
            foreach (T tEntity in this.Selections(selections))
            {
                int tIndex = this.IndexOf(tEntity);
                this.Move(tIndex, tIndex - 1);
            }
            this.InvalidateMoveCommands();
        }

        protected virtual bool MoveBackwardCommand_CanExecute(IList selections)
        {
            List<T> tSelections = this.Selections(selections);
            return !this.AreLoading && tSelections.Count > 0 && this.IndexOf(tSelections[tSelections.Count - 1]) < this.Count - 1;
        }

        /// <summary>
        /// Moves each selected entity one place backward.
        /// </summary>
        protected virtual void MoveBackwardCommand_Execute(IList selections)
        {
            List<T> tSelections = this.Selections(selections);
            tSelections.Reverse();
            foreach (T tEntity in tSelections)
            {
                int tIndex = this.IndexOf(tEntity);
                this.Move(tIndex, tIndex + 1);
            }
            this.InvalidateMoveCommands();
        }

        /// <summary>
        /// A move changes where the selection stands, so both move commands ask again.
        /// </summary>
        private void InvalidateMoveCommands()
        {
            this.MoveForwardCommand.InvalidateCanExecute();
            this.MoveBackwardCommand.InvalidateCanExecute(true);
        }
        #endregion
    }
}

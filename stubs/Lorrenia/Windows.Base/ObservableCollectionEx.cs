// Stand-in for the maker's MVVM helpers (Lorrenia.Windows.Base): an observable collection that
// knows its selected item, and the event arguments the libraries raise.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace Lorrenia.Windows.Base
{
    public class SingleEventArgs<T> : EventArgs
    {
        public SingleEventArgs(T content)
        {
            this.Content = content;
        }

        public T Content { get; }
    }

    public class DupleEventArgs<T1, T2> : EventArgs
    {
        public DupleEventArgs(T1 first, T2 second)
        {
            this.First = first;
            this.Second = second;
        }

        public T1 First { get; }
        public T2 Second { get; }
    }

    /// <summary>
    /// Changes made on another thread (e.g. a load on the thread pool) are announced on the
    /// thread that created the collection, so a bound view may read it there.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        private readonly SynchronizationContext _Context = SynchronizationContext.Current;
        private T _SelectedItem;
        private T _TempItem;
        private bool _HasTempItem;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (this._Context == null || this._Context == SynchronizationContext.Current)
                base.OnCollectionChanged(e);
            else
                this._Context.Send(_ => base.OnCollectionChanged(e), null);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this._Context == null || this._Context == SynchronizationContext.Current)
                base.OnPropertyChanged(e);
            else
                this._Context.Send(_ => base.OnPropertyChanged(e), null);
        }

        /// <summary>
        /// Raised with the old (First) and the new (Second) selection.
        /// </summary>
        public event EventHandler<DupleEventArgs<T, T>> SelectionChanged;

        public T SelectedItem
        {
            get => this._SelectedItem;
            set
            {
                if (!Equals(this._SelectedItem, value))
                {
                    T old = this._SelectedItem;
                    this._SelectedItem = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(SelectedItem)));
                    this.SelectionChanged?.Invoke(this, new DupleEventArgs<T, T>(old, value));
                }
            }
        }

        /// <summary>
        /// One shared placeholder item, the same instance every time (e.g. the child that makes an
        /// unloaded tree node expandable).
        /// </summary>
        public T TempItem
        {
            get
            {
                if (!this._HasTempItem)
                {
                    this._TempItem = Activator.CreateInstance<T>();
                    this._HasTempItem = true;
                }
                return this._TempItem;
            }
        }
    }
}

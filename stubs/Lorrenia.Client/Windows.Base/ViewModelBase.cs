// Stand-in for the maker's MVVM helpers (Lorrenia.Windows.Base), client only: the base classes of
// view models. ViewModelBase raises PropertyChanged; ViewModelBaseEx also raises PropertyChanging
// before a change and lets a subclass veto it.
using System.ComponentModel;

namespace Lorrenia.Windows.Base
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ViewModelBaseEx : ViewModelBase, INotifyPropertyChanging
    {
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raises PropertyChanging before the property goes from oldValue to newValue; returns
        /// false to cancel the change. This base never cancels.
        /// </summary>
        protected virtual bool OnPropertyChanging<T>(T oldValue, T newValue, string propertyName)
        {
            this.PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
            return true;
        }
    }
}

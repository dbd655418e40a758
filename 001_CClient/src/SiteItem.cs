/*
 * A bindable view-model row for a site holding its id, name, server auto-start flag and state.
 * Each setter raises a property change notification only when the value actually changes.
 */
using Lorrenia.Windows.Base;

namespace C_Client
{
	public class SiteItem : ViewModelBase
	{
		long _Id;
		public long Id
		{
			get
			{
				return _Id;
			}

			set
			{
				if (_Id != value)
				{
					_Id = value;
					// The string passed must equal the property name, or bound controls will not
					// refresh.
					OnPropertyChanged("Id");
				}
			}
		}

		string _Name;
		public string Name
		{
			get
			{
				return _Name;
			}

			set
			{
				if (_Name != value)
				{
					_Name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		bool _ServerAutoStart;
		public bool ServerAutoStart
		{
			get
			{
				return _ServerAutoStart;
			}

			set
			{
				if (_ServerAutoStart != value)
				{
					_ServerAutoStart = value;
					OnPropertyChanged("ServerAutoStart");
				}
			}
		}

		ServerServiceReference.ObjectState _State;
		public ServerServiceReference.ObjectState State
		{
			get
			{
				return _State;
			}

			set
			{
				if (_State != value)
				{
					_State = value;
					OnPropertyChanged("State");
				}
			}
		}

		/// <summary>
		/// Gives the display text, so id 3 named "North" shows as "3. North".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}. {1}", Id, Name);
		}
	}
}

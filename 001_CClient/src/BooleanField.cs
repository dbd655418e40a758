/*
 * Entity pairing an integer Id with a bool Value; setters write the backing fields and raise
 * property-change notifications.
 */
using Lorrenia.Windows.Common;

namespace C_Client
{
	[DatabaseTable]
	public class BooleanField : Entity
	{
		[PropertyField]
		protected int _Id;
		[PropertyField]
		protected bool _Value;

		public BooleanField() { }

		public BooleanField(int id, bool value)
		{
			_Id = id;
			_Value = value;
		}

		[PrimeField(PrimeFieldMode = EPrimeFieldMode.PrimeKeyIdentity)]
		public int Id
		{
			get { return _Id; }
			// Notifies on every assignment, even when the Id is unchanged.
			set
			{
				_Id = value;
				OnPropertyChanged("Id");
			}
		}

		[PlainField]
		public bool Value
		{
			get { return _Value; }
			set
			{
				if (_Value != value)
				{
					_Value = value;
					OnPropertyChanged("Value");
				}
			}
		}
	}
}

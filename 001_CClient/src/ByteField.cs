/*
 * Same Id-plus-Value entity shape, here holding a byte; the constructor sets the fields directly,
 * so it raises no notifications.
 */
using Lorrenia.Windows.Common;

namespace C_Client
{
	[DatabaseTable]
	public class ByteField : Entity
	{
		[PropertyField]
		protected int _Id;
		[PropertyField]
		protected byte _Value;

		public ByteField() { }

		public ByteField(int id, byte value)
		{
			_Id = id;
			_Value = value;
		}

		[PrimeField(PrimeFieldMode = EPrimeFieldMode.PrimeKeyIdentity)]
		public int Id
		{
			get { return _Id; }
			set
			{
				_Id = value;
				OnPropertyChanged("Id");
			}
		}

		[PlainField]
		public byte Value
		{
			get { return _Value; }
			// Notifies only on a real change: assigning 7 twice raises one notification.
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

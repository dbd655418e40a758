/*
 * Entity pairing an integer Id with an int Value; unlike the other field classes, its table
 * attribute sets an Alias.
 */
using Lorrenia.Windows.Common;

namespace C_Client
{
	[DatabaseTable(Alias = "I")]
	public class IntegerField : Entity
	{
		[PropertyField]
		protected int _Id;
		[PropertyField]
		protected int _Value;

		public IntegerField() { }

		public IntegerField(int id, int value)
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
				// No equality check here, so every Id assignment notifies.
				_Id = value;
				OnPropertyChanged("Id");
			}
		}

		[PlainField]
		public int Value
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

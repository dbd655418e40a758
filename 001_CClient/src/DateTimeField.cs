/*
 * Entity pairing an integer Id with a nullable DateTime Value behind change-notifying setters.
 */
using System;
using Lorrenia.Windows.Common;

namespace C_Client
{
	[DatabaseTable]
	public class DateTimeField : Entity
	{
		[PropertyField]
		protected int _Id;
		[PropertyField]
		protected DateTime? _Value;

		public DateTimeField() { }

		public DateTimeField(int id, DateTime? value)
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
		public DateTime? Value
		{
			get { return _Value; }
			set
			{
				// Lifted DateTime? comparison: null then null is equal and silent; null to a date,
				// or back, notifies.
				if (_Value != value)
				{
					_Value = value;
					OnPropertyChanged("Value");
				}
			}
		}
	}
}

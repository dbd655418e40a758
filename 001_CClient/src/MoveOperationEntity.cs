/*
 * Defines a stored record of one move operation on a file or directory. It holds a kind flag, the
 * old path, a NewPart value and the time of the operation. Setters raise change notifications only
 * when the value changes. The key has a private setter, and the time is fixed when the object is
 * constructed.
 */
using System;
using System.Windows;
using Lorrenia.Windows.Common;
using Lorrenia.GUI.Dialogs;


namespace C_Client
{
	/// <summary>移动文件（文件夹）操作的实体类。</summary>
	[DatabaseTable]
	public class MoveOperationEntity : Entity
	{
		[PropertyField]
		protected int _Id;
		[PrimeField]
		public int Id
		{
			get { return _Id; }
			// Only this class can assign the key; outside code can read it.
			private set { if (_Id != value) { _Id = value; this.OnPropertyChanged("Id"); } }
		}
		[PropertyField]
		protected bool _Directory_File;
		[PlainField]
		public bool Directory_File
		{
			get { return _Directory_File; }
			set { if (_Directory_File != value) { _Directory_File = value; this.OnPropertyChanged("Directory_File"); } }
		}
		[PropertyField]
		protected string _OldPath;
		[PlainField]
		public string OldPath
		{
			get { return _OldPath; }
			set { if (_OldPath != value) { _OldPath = value; this.OnPropertyChanged("OldPath"); } }
		}
		[PropertyField]
		protected string _NewPart;
		[PlainField]
		public string NewPart
		{
			get { return _NewPart; }
			set { if (_NewPart != value) { _NewPart = value; this.OnPropertyChanged("NewPart"); } }
		}
		[PropertyField]
		protected DateTime _OperationTime = DateTime.Now;
		[PlainField]
		public DateTime OperationTime
		{
			get { return _OperationTime; }
		}
	}
}

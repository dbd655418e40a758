/*
 * Defines a stored record of one create operation on a file or directory, holding its kind flag,
 * full path and the time it happened. Each property setter raises a change notification only when
 * the value actually changes. The record is marked with attributes that name its table, its key
 * and its plain columns.
 */
using System;
using System.Windows;
using Lorrenia.Windows.Common;
using Lorrenia.GUI.Dialogs;


namespace C_Client
{
	/// <summary>创建文件（文件夹）操作的实体类。</summary>
	[DatabaseTable]
	public class CreateOperationEntity : Entity
	{
		[PropertyField]
		protected int _Id;
		[PrimeField]
		public int Id
		{
			get { return _Id; }
			// The setter is private, so callers can read the key but cannot assign it.
			private set { if (_Id != value) { _Id = value; this.OnPropertyChanged("Id"); } }
		}
		[PropertyField]
		protected bool _Directory_File;
		[PlainField]
		public bool Directory_File
		{
			get { return _Directory_File; }
			set { if (this.Directory_File != value) { _Directory_File = value; this.OnPropertyChanged("Directory_File"); } }
		}
		[PropertyField]
		protected string _FullPath;
		[PlainField]
		public string FullPath
		{
			get { return _FullPath; }
			set { if (_FullPath != value) { _FullPath = value; this.OnPropertyChanged("FullPath"); } }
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

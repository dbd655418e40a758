/*
 * An editable, sortable collection of subject entities that turns the base collection's loading
 * and writing flags into a BusyText for the UI. It also holds CanManipulateSubjects, a flag that
 * other code can clear to block subject operations.
 */
using System.ComponentModel;

using Lorrenia.Windows;
using Lorrenia.Windows.Common;

namespace C_Client
{
	class SubjectCollection : EditableCommandCollection<SubjectEntity>
	{
		/// <summary>
		/// Change notification fires only when the text actually differs.
		/// </summary>
		public string BusyText
		{
			get
			{
				return _BusyText;
			}
			set
			{
				if (_BusyText != value)
				{
					_BusyText = value;
					OnPropertyChanged("BusyText");
				}
			}
		}
		private string _BusyText;

		/// <summary>
		/// 当前选中的主题允许执行（删除、排序……等）的操作命令否？（包含“上传文件”和“删除远程文件”）
		/// </summary>
		public bool CanManipulateSubjects
		{
			get
			{
				return _CanManipulateSubjects;
			}
			set
			{
				if (_CanManipulateSubjects != value)
				{
					_CanManipulateSubjects = value;
					OnPropertyChanged("CanManipulateSubjects");
				}
			}
		}
		/// <summary>
		/// Starts true, so subject operations are allowed until something clears the flag.
		/// </summary>
		private bool _CanManipulateSubjects = true;

		public SubjectCollection()
			: base(new SubjectEntity())
		{
			// Single-entity mode is set before the handler subscription, the sort condition and
			// the command setup.
			Initialize(EEntityMode.Single);
			PropertyChanged += new PropertyChangedEventHandler(Subjects_PropertyChanged);
			// The collection is ordered by the OrderNo property.
			SortConditions.Add("OrderNo", false);
			// Enables adding and removing items, plus the load, add, remove-selections,
			// revert-selections and move commands.
			Initialize(EEditableCollectionInitialization.AddingNewEnabled |
				EEditableCollectionInitialization.RemovingEnabled |
				EEditableCollectionInitialization.LoadCommand |
				EEditableCollectionInitialization.AddCommand |
				EEditableCollectionInitialization.RemoveSelectionsCommand |
				EEditableCollectionInitialization.RevertSelectionsCommand |
				EEditableCollectionInitialization.MoveOtherCommand);
		}

		/// <summary>
		/// Whichever flag changed last decides the text. For example, if writing ends while loading
		/// is still true, BusyText becomes empty even though loading continues.
		/// </summary>
		private void Subjects_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "AreLoading")
			{
				if (AreLoading == true)
				{
					BusyText = "正在加载……";
				}
				else
				{
					BusyText = string.Empty;
				}
			}
			else if (e.PropertyName == "AreWriting")
			{
				if (AreWriting == true)
				{
					BusyText = "正在保存……";
				}
				else
				{
					BusyText = string.Empty;
				}
			}
		}
	}
}

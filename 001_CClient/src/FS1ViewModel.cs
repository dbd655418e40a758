/*
 * Keeps an editable collection of SubjectEntity items, sorted by OrderNo, where each subject owns
 * a FilePairs collection. Each subject, whether created while loading or newly added, gets its
 * FilePairs handed the current MainViewModel and its add command replaced by
 * AddFilePairCommand_Execute. New subjects and file pairs take decreasing negative Ids from two
 * counters, and a successful save resets both counters to zero.
 */
using Lorrenia.Helpers;
using Lorrenia.Windows;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;

namespace C_Client
{
	public class FS1ViewModel : EditableCommandCollection<SubjectEntity>
	{
		public FS1ViewModel() : base()
		{
			this.SortConditions.Add(PROPERTY_ORDERNO, false);

			this.Initialize(EEntityMode.Readonly, 0);

			this.CollectionChanged += SubjectCollection_CollectionChanged;
			this.Saved += FS1ViewModel_Saved;
		} // constructor

		public MainViewModel MainViewModel { get; set; }

		public bool IsProxyAvailable => this.MainViewModel.IsProxyAvailable;

		private bool _CanEditSubjects = true;
		public bool CanEditSubjects
		{
			get => _CanEditSubjects;
			set
			{
				if (_CanEditSubjects != value)
				{
					_CanEditSubjects = value;
					// The event is raised only on a real change, so assigning the same value
					// notifies no binding.
					this.OnPropertyChanged(PROPERTY_CANEDITSUBJECTS);
				} // if (_CanEditSubjects != value)
			} // set
		} // CanEditSubjects

		/// <summary>
		/// Subjects created during loading get the same FilePairs wiring that new subjects get in
		/// SubjectCollection_CollectionChanged.
		/// </summary>
		protected override SubjectEntity CreateAndInitEntityWhileLoading()
		{
			var subject = base.CreateAndInitEntityWhileLoading();

			subject.FilePairs.InitMainViewModel(this.MainViewModel);
			subject.FilePairs.ReplaceAddCommand(AddFilePairCommand_Execute,
				subject.FilePairs.AddCommand_CanExecute);

			return subject;
		} // CreateAndInitEntityWhileLoading

		private void SubjectCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				foreach (SubjectEntity subject in e.NewItems)
				{
					if (subject.IsNew)
					{
						subject.FilePairs.InitMainViewModel(this.MainViewModel);
						subject.FilePairs.ReplaceAddCommand(AddFilePairCommand_Execute,
							subject.FilePairs.AddCommand_CanExecute);
					}
				}
			}
		} // SubjectCollection_CollectionChanged()

		private void FS1ViewModel_Saved(object sender, SingleEventArgs<System.Tuple<ESaveResult, System.Exception, IDeletableEntity>> e)
		{
			// After a save that HSaveResult.Check accepts, both counters restart, so the next
			// subject and the next file pair each get Id -1 again.
			if (HSaveResult.Check(e.Content))
				_subjectsId = _filePairsId = 0;
		} // FS1ViewModel_Saved

		const string
			PROPERTY_ORDERNO = "OrderNo",
			PROPERTY_CANEDITSUBJECTS = "CanEditSubjects"
			;
		int _subjectsId = 0, _filePairsId = 0;

		/// <summary>
		/// Pre-decrement gives -1, -2, -3 and so on to successive subjects; the parameter is
		/// ignored.
		/// </summary>
		public override void AddCommand_Execute(object parameter)
		{
			var subject = new SubjectEntity()
			{ Id = --_subjectsId, };

			base.AddCommand_Execute(subject);
		} // AddCommand_Execute

		private void AddFilePairCommand_Execute(object parameter)
		{
			var filePair = new FilePairEntity()
			{ Id = --_filePairsId, };

			// The pair goes into SelectedItem's FilePairs, whichever subject's add command fired.
			this.SelectedItem.FilePairs.AddCommand_Execute(filePair);
		} // AddFilePairCommand_Execute
	} // class FS1ViewModel
} // namespace C_Client

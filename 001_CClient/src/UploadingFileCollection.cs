/*
 * Holds the list of files to upload for a subject and runs two async batch commands: upload and
 * remote delete. Each command acts on the selected items, or on the whole collection when nothing
 * is selected, and asks for confirmation first. While a batch runs, IsBusy is set and subject
 * manipulation is locked through the main view model. Each batch opens a service client, checks
 * for updates, authorizes with the cookie, and then processes files one at a time, moving each
 * FileStatus through InProgress to a final value. Changes to IsBusy, to collection membership and
 * to item HasError, FileStatus and SourcePath trigger re-evaluation of whether commands can run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using Lorrenia.BizComponents;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;

namespace C_Client
{
	class UploadingFileCollection : EditableCommandCollection<UploadingFileEntity>
	{
		/// <summary>
		/// Assigned by the dispatcher callback queued in the constructor. It stays null until that
		/// callback runs, so CookieBM and CanManipulateSubjects must not be used before then.
		/// </summary>
		private MainViewModel _mainViewModel;

		/// <summary>
		/// Read from the main view model each time it is used.
		/// </summary>
		private ServerServiceReference.CookieBM CookieBM
		{
			get
			{
				return _mainViewModel.CookieBM;
			}
		}

		/// <summary>
		/// Write-only. The value is forwarded to FSViewModel so subjects cannot be changed while a
		/// batch runs.
		/// </summary>
		private bool CanManipulateSubjects
		{
			set
			{
				_mainViewModel.FSViewModel.CanManipulateSubjects = value;
			}
		}

		public UploadingFileCollection()
			: base(new UploadingFileEntity())
		{
			// BeginInvoke queues this lookup on the dispatcher, so it runs after the constructor
			// returns rather than inside it.
			Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
			{
				App app = Application.Current as App;
				_mainViewModel = app.MainWindow.DataContext as MainViewModel;
			}));
			PropertyChanged += new PropertyChangedEventHandler(UploadingFileCollection_PropertyChanged);
			CollectionChanged += new NotifyCollectionChangedEventHandler(UploadingFileCollection_CollectionChanged);
			// The Cleared event hands over the list of removed items so their handlers can be
			// detached.
			Cleared += new EventHandler<SingleEventArgs<System.Collections.Generic.List<UploadingFileEntity>>>(UploadingFileCollection_Cleared);
		}

		public bool IsBusy
		{
			get
			{
				return _IsBusy;
			}
			set
			{
				if (_IsBusy != value)
				{
					_IsBusy = value;
					OnPropertyChanged("IsBusy");
				}
			}
		}
		private bool _IsBusy;

		void UploadingFileCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Becoming busy or idle re-evaluates every command. Overridden CanExecute methods
			// return false while busy.
			if (e.PropertyName == "IsBusy")
			{
				((RelayAsyncCommand<object>)LoadCommand).InvalidateCanExecute(false);
				((RelayCommand<object>)AddCommand).InvalidateCanExecute(false);
				RemoveSelectionsCommand.InvalidateCanExecute(false);
				RevertSelectionsCommand.InvalidateCanExecute(false);
				MoveUpCommand.InvalidateCanExecute(false);
				MoveDownCommand.InvalidateCanExecute(false);
				UploadCommand.InvalidateCanExecute(false);
				RemoteDeleteCommand.InvalidateCanExecute(true);
			}
		}

		void UploadingFileCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Per-item handlers are attached to added items and detached from removed ones, so
			// status changes on those items re-evaluate the commands.
			if (e.NewItems != null)
			{
				foreach (object addedItem in e.NewItems)
				{
					((UploadingFileEntity)addedItem).PropertyChanged += new PropertyChangedEventHandler(UploadingFile_PropertyChanged);
				}
			}
			if (e.OldItems != null)
			{
				foreach (object deletedItem in e.OldItems)
				{
					((UploadingFileEntity)deletedItem).PropertyChanged -= new PropertyChangedEventHandler(UploadingFile_PropertyChanged);
				}
			}
			// Membership changes matter because both batch checks return false when Count is 0.
			UploadCommand.InvalidateCanExecute(false);
			RemoteDeleteCommand.InvalidateCanExecute(true);
		}
		void UploadingFileCollection_Cleared(object sender, SingleEventArgs<System.Collections.Generic.List<UploadingFileEntity>> e)
		{
			foreach (UploadingFileEntity clearedItem in e.Content)
			{
				clearedItem.PropertyChanged -= new PropertyChangedEventHandler(UploadingFile_PropertyChanged);
			}
		}
		void UploadingFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "HasError" || e.PropertyName == "FileStatus")
			{
				UploadCommand.InvalidateCanExecute(false);
				RemoteDeleteCommand.InvalidateCanExecute(true);
			}
			else if (e.PropertyName == "SourcePath")
			{
				UploadCommand.InvalidateCanExecute(true);
			}
		}

		protected override void SetupCommands()
		{
			base.SetupCommands();

			// Created after base.SetupCommands so the inherited commands already exist.
			UploadCommand = new RelayAsyncCommand<IList>(UploadCommand_Execute, UploadCommand_CanExecute);
			RemoteDeleteCommand = new RelayAsyncCommand<IList>(RemoteDeleteCommand_Execute, RemoteDeleteCommand_CanExecute);
		}
		public RelayAsyncCommand<IList> UploadCommand
		{
			get;
			private set;
		}
		public RelayAsyncCommand<IList> RemoteDeleteCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns false if the collection is busy or empty, or if any target item has an error, is
		/// in progress, or has a missing source file. For example, with three items, none selected,
		/// and one missing file, the result is false.
		/// </summary>
		private bool UploadCommand_CanExecute(IList selections)
		{
			if (IsBusy == true || Count == 0)
			{
				return false;
			}

			IList uploadingFiles = selections.Count != 0 ? selections : this;
			foreach (UploadingFileEntity item in uploadingFiles)
			{
				if (item.HasError == true || item.FileStatus == EFileStatus.InProgress)
				{
					return false;
				}
				if (File.Exists(item.CompleteSourcePath) == false)
				{
					return false;
				}
			}
			return true;
		}
		private async Task UploadCommand_Execute(IList selections)
		{
			if (MessageBox.Show((selections.Count == 0 ? "即将上传本主题下的全部文件" : string.Format("即将上传所选的{0}个文件", selections.Count)) + "，确定继续？", "上传文件", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
			{
				return;
			}

			IList uploadingFiles = selections.Count != 0 ? selections : this;
			try
			{
				IsBusy = true;
				// The finally block below resets both flags on every exit path, including the
				// early returns.
				CanManipulateSubjects = false;
				using (ServerServiceReference.ServerServiceClient proxy = new ServerServiceReference.ServerServiceClient("ServerServiceEndpoint"))
				{
					// Only an explicit false stops the batch. A null result from the update check
					// or authorization lets it continue.
					bool? succeed = await SessionInitializer.CheckUpdateAsync(proxy);
					if(succeed == false)
					{
						return;
					}
					succeed = await SessionInitializer.AuthorizeAsync(proxy, CookieBM);
					if (succeed == false)
					{
						return;
					}
					foreach (UploadingFileEntity item in uploadingFiles)
					{
						item.FileStatus = EFileStatus.InProgress;
						// succeed is reset to null so an exception from UploadFileAsync leaves it
						// null, and the finally block marks that item Exception. True marks
						// Success. False marks Nonexistent and ends the whole batch, so later
						// items keep their earlier status.
						succeed = null;
						try
						{
							succeed = await item.UploadFileAsync(proxy);
							if (succeed == false)
							{
								return;
							}
						}
						finally
						{
							if (succeed == true)
							{
								item.FileStatus = EFileStatus.Success;
							}
							else
							{
								if (succeed == false)
								{
									item.FileStatus = EFileStatus.Nonexistent;
								}
								else
								{
									item.FileStatus = EFileStatus.Exception;
								}
							}
						}
					}
				}
			}
			catch (FaultException faultException)
			{
				HelperFunctions.ShowFaultException(faultException, "上传文件");
			}
			catch (SystemException systemException)
			{
				MessageBox.Show(systemException.Message,
					"上传文件",
					MessageBoxButton.OK, MessageBoxImage.Error,
					MessageBoxResult.OK);
			}
			finally
			{
				IsBusy = false;
				CanManipulateSubjects = true;
			}
		}
		/// <summary>
		/// Same rule as the upload check, except that source files are not checked for existence.
		/// </summary>
		private bool RemoteDeleteCommand_CanExecute(IList selections)
		{
			if (IsBusy == true || Count == 0)
			{
				return false;
			}

			IList deletingFiles = selections.Count != 0 ? selections : this;
			foreach (UploadingFileEntity item in deletingFiles)
			{
				if (item.HasError == true || item.FileStatus == EFileStatus.InProgress)
				{
					return false;
				}
			}
			return true;
		}
		private async Task RemoteDeleteCommand_Execute(IList selections)
		{
			if (MessageBox.Show((selections.Count == 0 ? "即将删除本主题下的全部文件" : string.Format("即将删除所选的{0}个文件", selections.Count)) + "，确定继续？", "远程删除文件", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
			{
				return;
			}

			IList deletingFiles = selections.Count != 0 ? selections : this;
			try
			{
				IsBusy = true;
				CanManipulateSubjects = false;
				ServerServiceReference.SSLParm ssl = HSSL.EncryptBM<ServerServiceReference.CookieBM, ServerServiceReference.SSLParm>(CookieBM) as ServerServiceReference.SSLParm;
				bool? succeed;
				using (ServerServiceReference.ServerServiceClient proxy = new ServerServiceReference.ServerServiceClient("ServerServiceEndpoint"))
				{
					succeed = await SessionInitializer.CheckUpdateAsync(proxy);
					if (succeed == false)
					{
						return;
					}
					succeed = await SessionInitializer.AuthorizeAsync(proxy, CookieBM);
					if (succeed == false)
					{
						return;
					}
					foreach (UploadingFileEntity item in deletingFiles)
					{
						item.FileStatus = EFileStatus.InProgress;
						succeed = null;
						try
						{
							// Each item's TargetPath is encrypted into a fresh SSLParm before the
							// delete call.
							ssl = HSSL.EncryptString<ServerServiceReference.SSLParm>(item.TargetPath) as ServerServiceReference.SSLParm;
							// Here a false result marks only that item Nonexistent and the loop
							// moves on to the next file. An exception marks the item Exception and
							// ends the batch.
							succeed = await proxy.DeleteFileAsync(ssl);
						}
						finally
						{
							if (succeed == true)
							{
								item.FileStatus = EFileStatus.Success;
							}
							else
							{
								if (succeed == false)
								{
									item.FileStatus = EFileStatus.Nonexistent;
								}
								else
								{
									item.FileStatus = EFileStatus.Exception;
								}
							}
						}
					}
				}
			}
			catch (FaultException faultException)
			{
				HelperFunctions.ShowFaultException(faultException, "远程删除文件");
			}
			catch (SystemException systemException)
			{
				MessageBox.Show(systemException.Message,
					"远程删除文件",
					MessageBoxButton.OK, MessageBoxImage.Warning,
					MessageBoxResult.OK);
			}
			finally
			{
				IsBusy = false;
				CanManipulateSubjects = true;
			}
		}

		public override bool LoadCommand_CanExecute(object parameter)
		{
			// Each inherited command keeps its base rule and is also disabled while a batch is
			// running.
			return IsBusy == false && base.LoadCommand_CanExecute(parameter);
		}

		public override bool AddCommand_CanExecute(object parameter)
		{
			return IsBusy == false && base.AddCommand_CanExecute(parameter);
		}

		public override bool RemoveSelectionsCommand_CanExecute(IList list)
		{
			return IsBusy == false && base.RemoveSelectionsCommand_CanExecute(list);
		}

		public override bool RevertSelectionsCommand_CanExecute(IList list)
		{
			return IsBusy == false && base.RevertSelectionsCommand_CanExecute(list);
		}
		protected override bool MoveUpCommand_CanExecute(IList selections)
		{
			return IsBusy == false && base.MoveUpCommand_CanExecute(selections);
		}

		protected override bool MoveDownCommand_CanExecute(IList selections)
		{
			return IsBusy == false && base.MoveDownCommand_CanExecute(selections);
		}
	}
}

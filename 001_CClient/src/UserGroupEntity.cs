/*
 * Represents a user group with a unique name, an ordering number, a list-policy flag and two
 * lazily loaded collections. The collections are its users, linked through UserEntity.GroupId, and
 * its entry authorities, linked through EntryAuthorityEntity.UserGroupId. LoadCollectionsLateAsync
 * and LoadCollectionsLateSync fill both on demand, users first and then root-level authorities. On
 * a service fault they show the error and may ask the main window's view model to reconnect.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

using Lorrenia.Windows;
using Lorrenia.Windows.Common;
using Lorrenia.Windows.Base;
using Lorrenia.Helpers;

namespace C_Client
{
	[DisplayName("用户组")]
	[DBConstraint(EDBConstraint.Unique, "UN_UserGroup_Name", "已有相同{0}的其它用户组！", "Name")]
	[DatabaseTable(null, WCFDataProvider.SettingsName, null, WCFDataProvider.ProviderName, DeleteCascadeInCode = true)]
	public class UserGroupEntity : Entity
	{
		#region 字段列表Fields

		[PropertyField]
		protected int _Id;
		
		[PropertyField]
		protected short _OrderNo;
		
		[PropertyField]
		protected string _Name;

		[PropertyField]
		protected bool _Whitelist_Blacklist;

		[PropertyField]
		protected byte[] _RowVersion;

		#endregion


		#region 属性列表Properties
		// 确保与sql中的条件、EntityWindow中的验证规则同步更改

		[DisplayName("ID")]
		[PrimeField]
		public int Id
		{
			get { return _Id; }
			set
			{
				if (_Id != value)
				{
					_Id = value;
					OnPropertyChanged("Id");
				}
			}
		}

		/// <summary>
		/// 序号
		/// </summary>
		[DisplayName("序号")]
		[PlainField]
		public override short OrderNo
		{
			get { return _OrderNo; }
			set
			{
				if (_OrderNo != value)
				{
					_OrderNo = value;
					OnPropertyChanged("OrderNo");
				}
			}
		}

        /// <summary>
        /// 名称
        /// </summary>
        [DisplayName("名称")]
        [PlainField]
		public string Name
		{ 
			get { return _Name; }
			set
			{
                if (_Name != value)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
			}
		}

        /// <summary>
        /// 条目权限策略
        /// </summary>
        [DisplayName("目录权限策略")]
        [PlainField]
        public bool Whitelist_Blacklist
		{ 
			get { return _Whitelist_Blacklist; }
			set
			{
                if (_Whitelist_Blacklist != value)
                {
                    _Whitelist_Blacklist = value;
                    OnPropertyChanged("Whitelist_Blacklist");
                }
			}
		}
		
		[RowVersionField]
		public byte[] RowVersion
		{
			get { return _RowVersion; }
			set
			{
                if (_RowVersion != value)
                {
                    _RowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
			}
		}
		#endregion

		public UserGroupEntity()
		{
			AddValidation(new StringLengthValidation("Name", 2, 100));
		}
		
		/// <summary>
		/// Members of the group, matched on their GroupId; typed as an EditableCommandCollection,
		/// unlike the EditableCollection used for authorities.
		/// </summary>
		[AggregatedCollection("GroupId", ELoadMode.Lazy)]
		public EditableCommandCollection<UserEntity> Users
		{
			get; private set;
		}

		/// <summary>
		/// Authorities attached to the group as a whole, matched on UserGroupId, as opposed to
		/// those on a single UserEntity.
		/// </summary>
		[AggregatedCollection("UserGroupId", ELoadMode.Lazy)]
		public EditableCollection<EntryAuthorityEntity> EntryAuthorities
		{
			get; private set;
		}

		/// <summary>
		/// Users are sorted on OrderNo and loaded first with an await, so a fault there skips the
		/// authority load entirely. Authorities are then restricted to root entries (ParentId null)
		/// sorted on PathPart, and that collection is returned even if a fault left it empty.
		/// </summary>
		public async Task<EditableCollection<EntryAuthorityEntity>> LoadCollectionsLateAsync() 
		{
			EditableCollection<EntryAuthorityEntity> entryAuthorities = new EditableCollection<EntryAuthorityEntity>();
			try
			{
				EditableCommandCollection<UserEntity> users = new EditableCommandCollection<UserEntity>();
				users.SortConditions.Add("OrderNo", false);
				await LoadAggregatedCollectionLateAsync(nameof(Users), users);
				#region 参数
				entryAuthorities.SortConditions.Add("PathPart", false);
				entryAuthorities.LoadParameters.Add("ParentId", null);
				#endregion
				LoadAggregatedCollectionLateAsync(nameof(EntryAuthorities), entryAuthorities);
			}
			catch (System.ServiceModel.FaultException ex)
			{
				// When ShowFaultException returns true, the main window's view model reconnects,
				// which needs that window's DataContext to be a MainViewModel.
				if (HelperFunctions.ShowFaultException(ex, HAssembly.Title))
					await (Application.Current.MainWindow.DataContext as MainViewModel).ReconnectAsync();
			}
			return entryAuthorities;
		}
		/// <summary>
		/// Synchronous counterpart with the same order, filters and fault handling, returning
		/// nothing.
		/// </summary>
		public async Task LoadCollectionsLateSync()
		{
			try
			{
				EditableCommandCollection<UserEntity> users = new EditableCommandCollection<UserEntity>();
				users.SortConditions.Add("OrderNo", false);
				LoadAggregatedCollectionLateSync(nameof(Users), users);
				#region 参数
				EditableCollection<EntryAuthorityEntity> entryAuthorities = new EditableCollection<EntryAuthorityEntity>();
				entryAuthorities.SortConditions.Add("PathPart", false);
				entryAuthorities.LoadParameters.Add("ParentId", null);
				#endregion
				LoadAggregatedCollectionLateSync(nameof(EntryAuthorities), entryAuthorities);
			}
			catch (System.ServiceModel.FaultException ex)
			{
				if (HelperFunctions.ShowFaultException(ex, HAssembly.Title))
					await (Application.Current.MainWindow.DataContext as MainViewModel).ReconnectAsync();
			}
		}
	}
}

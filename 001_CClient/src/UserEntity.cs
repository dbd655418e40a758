/*
 * Represents a user account with its group, email, password hash, machine codes, admin flags and
 * per-user entry authorities. Plain text written into PasswordHash is hashed in place by the
 * change handler, and turning IsAdmin off clears both management flags in the same handler. The
 * constructor registers length and format rules that must stay in step with the database and
 * edit-window rules. The late loaders fetch the group or the root-level entry authorities on
 * demand and may reconnect through the main window's view model when the service reports a fault.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;

using Lorrenia.Windows;
using Lorrenia.Windows.Common;
using Lorrenia.Windows.Base;
using Lorrenia.CipherLibrary.CryptoApiWrapper;
using Lorrenia.Helpers;

namespace C_Client
{
	/// <summary>
	/// Email is declared unique under the UQ_User_Email key, and a clash is reported with the given
	/// message.
	/// </summary>
	[DisplayName("用户")]
	[DBConstraint(EDBConstraint.Unique, "UQ_User_Email", "已有相同{0}的其他用户！", "Email")]
	[DatabaseTable(null, WCFDataProvider.SettingsName, null, WCFDataProvider.ProviderName, DeleteCascadeInCode = true)]
	public class UserEntity : Entity
	{
		#region 字段列表Fields

		[PropertyField]
		protected int _Id;
		
		[PropertyField]
		protected short _OrderNo;
		
		[PropertyField]
		protected int _GroupId;
		
		[PropertyField]
		protected string _Nickname;
		
		[PropertyField]
		protected string _Email;
		
		[PropertyField]
		protected string _PasswordHash;
		
		[PropertyField]
		protected string _MachineCodes;
		
		[PropertyField]
		protected bool _IsAdmin;
		
		[PropertyField]
		protected bool _CanManageIIS;
		
		[PropertyField]
		protected bool _CanManageWS;

		[PropertyField]
		protected bool _Whitelist_Blacklist;

		[PropertyField]
		protected byte[] _RowVersion;

		#endregion


		#region 属性列表Properties
		// 确保与sql中的条件、EntityWindow中的验证规则同步更改
		public const int cNicknameMinLen = 2;
		/// <summary>
		/// cPwdHash_Len is also the cut-off in Entity_PropertyChanged: any PasswordHash shorter
		/// than it is treated as plain text and hashed.
		/// </summary>
		public const int cPwd_Min_Len = 6, cPwd_Max_Len = 44, cPwdHash_Len = 90;	// 散列值为SHA-512的Base64（带换行），共90位

		/// <summary>
		/// An auto-property with no mapping attribute, so it raises no change notification, unlike
		/// the mapped properties below.
		/// </summary>
		public string PlainPassword
		{
			get;
			set;
		}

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
		/// Non-nullable, unlike the owner links on EntryAuthorityEntity; UserGroup below is loaded
		/// from this key.
		/// </summary>
		[ForeignKeyField]
		public int GroupId
		{ 
			get { return _GroupId; }
			set
			{
                if (_GroupId != value)
                {
                    _GroupId = value;
                    OnPropertyChanged("GroupId");
                }
			}
		}
		
		/// <summary>
		/// LoadUserGroupLateAsync fills this from GroupId through the base entity's loader.
		/// </summary>
		[AssociatedEntity("GroupId", ELoadMode.Lazy)]
		public UserGroupEntity UserGroup
		{
			get;
			private set;
		}

        /// <summary>
        /// 昵称
        /// </summary>
        [DisplayName("昵称")]
        [PlainField]
		public string Nickname
		{ 
			get { return _Nickname; }
			set
			{
                if (_Nickname != value)
                {
                    _Nickname = value;
                    OnPropertyChanged("Nickname");
                }
			}
		}

        /// <summary>
        /// 电子邮箱
        /// </summary>
        [DisplayName("电子邮箱")]
        [PlainField]
		public string Email
		{ 
			get { return _Email; }
			set
			{
                if (_Email != value)
                {
                    _Email = value;
                    OnPropertyChanged("Email");
                }
			}
		}
		public static readonly Regex cRegEmail = new Regex(@".+@.+\..+");

        /// <summary>
        /// 密码
        /// </summary>
        [DisplayName("密码")]
        [PlainField]
        public string PasswordHash
        {
            get { return _PasswordHash; }
            set
            {
                // OnPropertyChanging can veto the assignment; when it returns false, the old hash
                // stays and no change is raised.
                if (_PasswordHash != value && OnPropertyChanging<string>(_PasswordHash, value, "PasswordHash"))
                {
                    _PasswordHash = value;
                    OnPropertyChanged("PasswordHash");
                }
            }
        }

		/// <summary>
		/// Defaults to an empty string; the constructor caps it at 1300 characters.
		/// </summary>
		[DisplayName("机器码")]
		[DefaultValue("")]
		[PlainField]
		public string MachineCodes
		{
			get { return _MachineCodes; }
			set
			{
				if (_MachineCodes != value)
				{
					_MachineCodes = value;
					OnPropertyChanged("MachineCodes");
				}
			}
		}

        /// <summary>
        /// 是超级管理员
        /// </summary>
        [PlainField]
		public bool IsAdmin
		{ 
			get { return _IsAdmin; }
			set
			{
                if (_IsAdmin != value)
                {
                    _IsAdmin = value;
                    OnPropertyChanged("IsAdmin");
                }
			}
		}

        /// <summary>
        /// 管理IIS
        /// </summary>
        [DisplayName("管理IIS")]
        [PlainField]
		public bool CanManageIIS
		{ 
			get { return _CanManageIIS; }
			set
			{
                if (_CanManageIIS != value)
                {
                    _CanManageIIS = value;
                    OnPropertyChanged("CanManageIIS");
                }
			}
		}

        /// <summary>
        /// 管理WS
        /// </summary>
        [DisplayName("管理WS")]
        [PlainField]
		public bool CanManageWS
		{ 
			get { return _CanManageWS; }
			set
			{
                if (_CanManageWS != value)
                {
                    _CanManageWS = value;
                    OnPropertyChanged("CanManageWS");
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

		/// <summary>
		/// PasswordHash accepts 6 to 90 characters so it can hold either a typed password before
		/// hashing or the finished 90-character hash.
		/// </summary>
		public UserEntity()
		{
            AddValidation(new StringLengthValidation("Nickname", cNicknameMinLen, 50));
            AddValidation(new StringLengthValidation("Email", 5, 100));
            AddValidation(new StringLengthValidation("PasswordHash", cPwd_Min_Len, cPwdHash_Len, "{0}最短为{1}位，不要超过43位"));
			AddValidation(new StringLengthValidation("MachineCodes", 0, 1300));
			AddValidation(new RegexValidation("Email", cRegEmail.ToString(), "{0}格式不正确"));
		}

		/// <summary>
		/// Holds the authorities whose UserId equals this user's Id; both LoadEntryAuthorities
		/// methods request only root entries for it.
		/// </summary>
		[AggregatedCollection("UserId", ELoadMode.Lazy)]
		public EditableCollection<EntryAuthorityEntity> EntryAuthorities
		{
			get; private set;
		}

		/// <summary>
		/// Looked up on every access from the main window's DataContext, so it needs the main
		/// window to be set with a MainViewModel as its DataContext.
		/// </summary>
		private MainViewModel _MainVM => Application.Current.MainWindow.DataContext as MainViewModel;

		protected override void Entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Base handling runs first, then the password and admin rules below are applied.
			base.Entity_PropertyChanged(sender, e);
			if (e.PropertyName == "PasswordHash")
			{
				// A value shorter than cPwdHash_Len counts as plain text: a typed 10-character
				// password is hashed into the 90-character Base64 form, while a stored
				// 90-character hash is left as is, and a null or empty value is skipped.
				if (!string.IsNullOrEmpty(this.PasswordHash) && this.PasswordHash.Length < cPwdHash_Len)
				{
					// The hash is written to the backing field directly, so no second PasswordHash
					// change is raised and the handler does not loop; if hashing fails, the plain
					// text stays and the user is shown an error.
					if (HelperFunctions.HashCrypto.HashString(this.PasswordHash, ECryptStringFormat.PlainText, EBase64Format.FormattingWithLineBreaks, out string strResult))
						_PasswordHash = strResult;
					else
						MessageBox.Show("散列加密密码失败！请与我们联系。", "修改密码", MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			else if (e.PropertyName == "IsAdmin" && !this.IsAdmin)
			{
				// A non-admin loses IIS and WS management rights; each setter raises its own
				// change, which re-enters this handler but matches neither branch.
				this.CanManageIIS = this.CanManageWS = false;
			}
		}

		/// <summary>
		/// Loads the group matching GroupId into UserGroup.
		/// </summary>
		public async Task LoadUserGroupLateAsync() 
			=> await LoadAssociatedEntityLateAsync<UserGroupEntity>(this.GroupId, "UserGroup");

		/// <summary>
		/// Requests only root entries (ParentId null) sorted on PathPart and returns the collection
		/// handed to the loader. On a FaultException the error is shown, a reconnect follows when
		/// ShowFaultException returns true, and the collection is still returned.
		/// </summary>
		public async Task<EditableCollection<EntryAuthorityEntity>> LoadEntryAuthoritiesLateAsync()
		{
			EditableCollection<EntryAuthorityEntity> entryAuthorities = new EditableCollection<EntryAuthorityEntity>();
			try
			{
				#region 参数
				entryAuthorities.SortConditions.Add("PathPart", false);
				entryAuthorities.LoadParameters.Add("ParentId", null);
				#endregion
				LoadAggregatedCollectionLateAsync(nameof(EntryAuthorities), entryAuthorities);
			}
			catch (System.ServiceModel.FaultException ex)
			{
				if (HelperFunctions.ShowFaultException(ex, HAssembly.Title))
					await _MainVM.ReconnectAsync();
			}
			return entryAuthorities;
		}
		/// <summary>
		/// Same root-level query and fault handling as LoadEntryAuthoritiesLateAsync, but through
		/// the synchronous loader, and the collection is not returned.
		/// </summary>
		public async Task LoadEntryAuthoritiesLateSync()
		{
			try
			{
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
					await _MainVM.ReconnectAsync();
			}
		}
	}
}

/*
 * Holds one entry-authority record: an access authority for a single path segment, linked
 * optionally to a user group or a user. Records form a tree, where ParentId points at the parent
 * and Children holds the records pointing back. Each setter raises a change notification only when
 * the value differs. The constructor creates the child collection and adds a length rule for the
 * path segment.
 */
using System;
using System.ComponentModel;

using Lorrenia.Windows;
using Lorrenia.Windows.Common;
using Lorrenia.Windows.Base;

namespace C_Client
{
	/// <summary>
	/// The settings and provider names come from WCFDataProvider, so this table is read and written
	/// through that service proxy rather than a local connection.
	/// </summary>
	[DisplayName("条目权限")]
	[DatabaseTable(null, WCFDataProvider.SettingsName, null, WCFDataProvider.ProviderName, DeleteCascadeInCode = true)]
	public class EntryAuthorityEntity : Entity
	{

		#region 字段列表Fields

		[PropertyField]
		protected int _Id;
		
		[PropertyField]
		protected string _PathPart;
		
		[PropertyField]
		protected EAccessAuthority _AccessAuthority;
		
		/// <summary>
		/// Null marks a root entry; the loaders in UserEntity and UserGroupEntity filter on a null
		/// ParentId to fetch only the top level of the tree.
		/// </summary>
		[PropertyField]
		protected int? _ParentId;
		
		/// <summary>
		/// Both owner links are nullable, so an entry may carry a group, a user, or neither.
		/// </summary>
		[PropertyField]
		protected int? _UserGroupId;
		
		[PropertyField]
		protected int? _UserId;
		
		[PropertyField]
		protected byte[] _RowVersion;
		

		#endregion


		#region 属性列表Properties

        /// <summary>
        /// ID (Primary key)
        /// </summary>
        [DisplayName("ID")]
        [PrimeField]
		public int Id
		{ 
			get { return _Id; }
			set
			{
                // Assigning an equal value does nothing, so no PropertyChanged is raised for it.
                if (_Id != value)
                {
                    _Id = value;
                    OnPropertyChanged("Id");
                }
			}
		}

        /// <summary>
        /// 路径分部
        /// </summary>
        [DisplayName("路径分部")]
        [PlainField]
		public string PathPart
		{ 
			get { return _PathPart; }
			set
			{
                if (_PathPart != value)
                {
                    _PathPart = value;
                    OnPropertyChanged("PathPart");
                }
			}
		}

        /// <summary>
        /// 访问权限
        /// </summary>
        [DisplayName("访问权限")]
        [PlainEnumField]
		public EAccessAuthority AccessAuthority
		{ 
			get { return _AccessAuthority; }
			set
			{
                if (_AccessAuthority != value)
                {
                    _AccessAuthority = value;
                    OnPropertyChanged("AccessAuthority");
                }
			}
		}

        [ForeignKeyField]
		public int? ParentId
		{ 
			get { return _ParentId; }
			set
			{
                if (_ParentId != value)
                {
                    _ParentId = value;
                    OnPropertyChanged("ParentId");
                }
			}
		}

        [ForeignKeyField]
		public int? UserGroupId
		{ 
			get { return _UserGroupId; }
			set
			{
                if (_UserGroupId != value)
                {
                    _UserGroupId = value;
                    OnPropertyChanged("UserGroupId");
                }
			}
		}

        [ForeignKeyField]
		public int? UserId
		{ 
			get { return _UserId; }
			set
			{
                if (_UserId != value)
                {
                    _UserId = value;
                    OnPropertyChanged("UserId");
                }
			}
		}
		
		[RowVersionField]
		public byte[] RowVersion
		{
			get { return _RowVersion; }
			set
			{
                // Arrays compare by reference here, so assigning a new array with the same bytes
                // still counts as a change and raises the event.
                if (_RowVersion != value)
                {
                    _RowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
			}
		}

		#endregion
	
		public EntryAuthorityEntity()
		{
			Children = new EditableCollection<EntryAuthorityEntity>(this);
			// PathPart must be 1 to 255 characters, so an empty segment fails validation.
			AddValidation(new StringLengthValidation("PathPart", 1, 255));
		}
		
		/// <summary>
		/// Children are the entries whose ParentId equals this Id, marked for lazy loading rather
		/// than loading together with the parent.
		/// </summary>
		[AggregatedCollection("ParentId", ELoadMode.Lazy)]
		public EditableCollection<EntryAuthorityEntity> Children
		{
			get; private set;
		}
	}
}

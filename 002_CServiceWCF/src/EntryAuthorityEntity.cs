/*
 * A persisted tree of access settings. Each row holds a path part, an EAccessAuthority value, and
 * optional links to a parent, a user group and a user. Children gathers, lazily, the rows whose
 * ParentId equals this row's Id, and the table attribute asks for cascading deletes to be handled
 * in code. Every setter except Children's raises a change notification only when the new value
 * differs from the old one.
 */
using System;
using System.ComponentModel;
using Lorrenia.Windows;
using Lorrenia.Windows.Common;

namespace C_Service_WCF
{
    [DatabaseTable(DeleteCascadeInCode = true)]
    public class EntryAuthorityEntity : Entity, IEntity, IEditableEntity
    {
        [PropertyField]
        protected Int32 _Id;

        [PropertyField]
        protected String _PathPart;

        [PropertyField]
        protected EAccessAuthority _AccessAuthority;

        [PropertyField]
        protected Int32? _ParentId;

        [PropertyField]
        protected Int32? _UserGroupId;

        [PropertyField]
        protected Int32? _UserId;

        [PropertyField]
        protected Byte[] _RowVersion;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public EntryAuthorityEntity()
        {
            // Created here with this instance passed in, and its setter is private, so Children is
            // never null, even before lazy loading fills it.
            this.Children = new EditableCollection<EntryAuthorityEntity>(this);
        }

        /// <summary>
        /// ID。
        /// </summary>
        [DisplayName("ID")]
        [PrimeField]
        public Int32 Id
        {
            get => this._Id;
            set { if (this._Id != value) { this._Id = value; OnPropertyChanged("Id"); } }
        }

        /// <summary>
        /// 路径部分。
        /// </summary>
        [DisplayName("路径分部")]
        [PlainField]
        public String PathPart
        {
            get => this._PathPart;
            // String inequality compares content, so assigning an equal string in a different
            // instance raises no notification.
            set { if (this._PathPart != value) { this._PathPart = value; OnPropertyChanged("PathPart"); } }
        }

        /// <summary>
        /// 访问权限。
        /// </summary>
        [DisplayName("访问权限")]
        [PlainEnumField]
        public EAccessAuthority AccessAuthority
        {
            get => this._AccessAuthority;
            set { if (this._AccessAuthority != value) { this._AccessAuthority = value; OnPropertyChanged("AccessAuthority"); } }
        }

        /// <summary>
        /// 父节点ID。
        /// </summary>
        [ForeignKeyField]
        public Int32? ParentId
        {
            get => this._ParentId;
            // Nullable comparison: setting null over null is silent, while changing null to 5
            // raises a notification.
            set { if (this._ParentId != value) { this._ParentId = value; OnPropertyChanged("ParentId"); } }
        }

        [ForeignKeyField]
        public Int32? UserGroupId
        {
            get => this._UserGroupId;
            set { if (this._UserGroupId != value) { this._UserGroupId = value; OnPropertyChanged("UserGroupId"); } }
        }

        [ForeignKeyField]
        public Int32? UserId
        {
            get => this._UserId;
            set { if (this._UserId != value) { this._UserId = value; OnPropertyChanged("UserId"); } }
        }

        /// <summary>
        /// 版本字节流，用于实体持久化控制。
        /// </summary>
        [RowVersionField]
        public Byte[] RowVersion
        {
            get => this._RowVersion;
            // Arrays compare by reference, so a new array holding the same bytes still counts as a
            // change and raises a notification.
            set { if (this._RowVersion != value) { this._RowVersion = value; OnPropertyChanged("RowVersion"); } }
        }

        /// <summary>
        /// 子节点集合链接内部属性。
        /// </summary>
        [AggregatedCollection("ParentId", ELoadMode.Lazy)]
        public EditableCollection<EntryAuthorityEntity> Children 
        { get; private set; }
    }
}

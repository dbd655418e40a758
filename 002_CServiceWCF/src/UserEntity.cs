using System;
using System.ComponentModel;
using Lorrenia.Windows.Common;

namespace C_Service_WCF
{
    /// <summary>
    /// 用户；用户1为超级管理员。
    /// </summary>
    [DatabaseTable]
    public class UserEntity : Entity
    {
        [PropertyField]
        protected Int32 _Id;

        [PropertyField]
        protected Int16 _OrderNo;

        [PropertyField]
        protected Int32 _GroupId;

        [PropertyField]
        protected String _Nickname;

        [PropertyField]
        protected String _Email;

        [PropertyField]
        protected String _PasswordHash;

        [PropertyField]
        protected String _MachineCodes;

        [PropertyField]
        protected Boolean _IsAdmin;

        [PropertyField]
        protected Boolean _CanManageIIS;

        [PropertyField]
        protected Boolean _CanManageWS;

        [PropertyField]
        protected Boolean _Whitelist_Blacklist;

        [PropertyField]
        protected Byte[] _RowVersion;

        [DisplayName("ID")]
        [PrimeField]
        public Int32 Id
        {
            get => this._Id;
            set { if (this._Id != value) { this._Id = value; OnPropertyChanged("Id"); } }
        }

        [DisplayName("序号")]
        [PlainField]
        public override Int16 OrderNo
        {
            get => this._OrderNo;
            set { if (this._OrderNo != value) { this._OrderNo = value; OnPropertyChanged("OrderNo"); } }
        }

        [ForeignKeyField]
        public Int32 GroupId
        {
            get => this._GroupId;
            set { if (this._GroupId != value) { this._GroupId = value; OnPropertyChanged("GroupId"); } }
        }

        [DisplayName("昵称")]
        [PlainField]
        public String Nickname
        {
            get => this._Nickname;
            set { if (this._Nickname != value) { this._Nickname = value; OnPropertyChanged("Nickname"); } }
        }

        [DisplayName("电子邮箱")]
        [PlainField]
        public String Email
        {
            get => this._Email;
            set { if (this._Email != value) { this._Email = value; OnPropertyChanged("Email"); } }
        }

        /// <summary>
        /// 密码的SHA-512散列值。
        /// </summary>
        [DisplayName("密码")]
        [PlainField]
        public String PasswordHash
        {
            get => this._PasswordHash;
            set { if (this._PasswordHash != value) { this._PasswordHash = value; OnPropertyChanged("PasswordHash"); } }
        }

        /// <summary>
        /// 允许登录的机器码；为空时不限机器。
        /// </summary>
        [DisplayName("机器码")]
        [PlainField]
        public String MachineCodes
        {
            get => this._MachineCodes;
            set { if (this._MachineCodes != value) { this._MachineCodes = value; OnPropertyChanged("MachineCodes"); } }
        }

        [PlainField]
        public Boolean IsAdmin
        {
            get => this._IsAdmin;
            set { if (this._IsAdmin != value) { this._IsAdmin = value; OnPropertyChanged("IsAdmin"); } }
        }

        [DisplayName("管理IIS")]
        [PlainField]
        public Boolean CanManageIIS
        {
            get => this._CanManageIIS;
            set { if (this._CanManageIIS != value) { this._CanManageIIS = value; OnPropertyChanged("CanManageIIS"); } }
        }

        [DisplayName("管理WS")]
        [PlainField]
        public Boolean CanManageWS
        {
            get => this._CanManageWS;
            set { if (this._CanManageWS != value) { this._CanManageWS = value; OnPropertyChanged("CanManageWS"); } }
        }

        /// <summary>
        /// 目录权限策略：false-白名单；true-黑名单。
        /// </summary>
        [DisplayName("目录权限策略")]
        [PlainField]
        public Boolean Whitelist_Blacklist
        {
            get => this._Whitelist_Blacklist;
            set { if (this._Whitelist_Blacklist != value) { this._Whitelist_Blacklist = value; OnPropertyChanged("Whitelist_Blacklist"); } }
        }

        [RowVersionField]
        public Byte[] RowVersion
        {
            get => this._RowVersion;
            set { if (this._RowVersion != value) { this._RowVersion = value; OnPropertyChanged("RowVersion"); } }
        }
    }
}

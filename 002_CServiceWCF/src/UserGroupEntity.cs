using System;
using System.ComponentModel;
using Lorrenia.Windows.Common;

namespace C_Service_WCF
{
    /// <summary>
    /// 用户组；组1为管理员组。
    /// </summary>
    [DatabaseTable]
    public class UserGroupEntity : Entity
    {
        [PropertyField]
        protected Int32 _Id;

        [PropertyField]
        protected Int16 _OrderNo;

        [PropertyField]
        protected String _Name;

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

        [DisplayName("名称")]
        [PlainField]
        public String Name
        {
            get => this._Name;
            set { if (this._Name != value) { this._Name = value; OnPropertyChanged("Name"); } }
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

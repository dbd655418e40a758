/*
 * Holds one saved favorite directory as an entity with an id, order number, title, path and a
 * local or remote flag, each kept in a protected field and exposed through a property. Every
 * setter stores the new value and calls OnPropertyChanged with the property's name, but only when
 * it differs from the stored value. The length constants are not checked anywhere in this class.
 */
using System;
using System.ComponentModel;
using Common = Lorrenia.Windows.Common;

namespace C_Client
{
    [DisplayName("收藏目录")]
    [Common.DatabaseTable]
    public class FavoriteDirectoryEntity : Common.Entity
    {
        /// <summary>
        /// Writing these protected fields directly, as a subclass could, changes the value without
        /// the change notification that the setters raise.
        /// </summary>
        [Common.PropertyField]
        protected int _Id;
        [Common.PropertyField]
        protected Int16 _OrderNo;
        /// <summary>
        /// 标题最小长度
        /// </summary>
        public const int cTitle_Min_Len = 2;
        /// <summary>
        /// 标题最大长度
        /// </summary>
        public const int cTitle_Max_Len = 50;
        [Common.PropertyField]
        protected string _Title;
        /// <summary>
        /// 文件路径最大长度
        /// </summary>
        public const int cPath_Max_Len = 500;
        [Common.PropertyField]
        protected string _Path;
        [Common.PropertyField]
        protected bool _Local_Remote;
        /// <summary>
        /// 主键ID
        /// </summary>
        [DisplayName("ID")]
        [Common.PrimeField]
        public int Id
        {
            get 
            {
                return this._Id;
            }
            // Only code inside this class can assign the key.
            private set 
            {
                if (this._Id != value)
                {
                    this._Id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }
        /// <summary>
        /// 实体记录序号
        /// </summary>
        [DisplayName("序号")]
        [Common.PlainField]
        public override Int16 OrderNo 
        {
            get 
            {
                return this._OrderNo;
            }
            // Int16 limits order numbers to the range -32768 to 32767.
            set 
            {
                if (this._OrderNo != value)
                {
                    this._OrderNo = value;
                    this.OnPropertyChanged("OrderNo");
                }
            }
        }
        /// <summary>
        /// 标题
        /// </summary>
        [DisplayName("标题")]
        [Common.PlainField]
        public string Title 
        {
            get 
            {
                return this._Title;
            }
            set 
            {
                // String inequality compares contents, so assigning a new string "abc" when Title
                // already holds "abc" raises nothing, while going from null to "abc" raises one
                // event.
                if (this._Title != value)
                {
                    this._Title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }
        /// <summary>
        /// 文件路径
        /// </summary>
        [DisplayName("路径")]
        [Common.PlainField]
        public string Path
        {
            get 
            {
                return this._Path;
            }
            set 
            {
                if (this._Path != value)
                {
                    this._Path = value;
                    this.OnPropertyChanged("Path");
                }
            }
        }
        /// <summary>
        /// 本地远程（True为远程，False为本地）
        /// </summary>
        [Common.ForeignKeyField]
        public bool Local_Remote 
        {
            get 
            {
                return this._Local_Remote;
            }
            set 
            {
                // For a bool, every assignment that differs is a flip, so each one raises exactly
                // one event.
                if (this._Local_Remote != value)
                {
                    this._Local_Remote = value;
                    this.OnPropertyChanged("Local_Remote");
                }
            }
        }
    }
}

using System;
using Lorrenia.Windows.Common;

namespace C_Service_WCF
{
    /// <summary>
    /// 字段Boolean_Field。
    /// </summary>
    [DatabaseTable]
    public class BooleanField : Entity
    {
        /// <summary>
        /// 字段ID。
        /// </summary>
        [PropertyField]
        protected Int32 _Id;

        /// <summary>
        /// 字段值。
        /// </summary>
        [PropertyField]
        protected Boolean _Value;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public BooleanField() { }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="id">ID。</param>
        /// <param name="value">值。</param>
        public BooleanField(Int32 id, Boolean value)
        {
            // Sets the fields directly, so no change notification is raised during construction.
            this._Id = id;
            this._Value = value;
        }

        /// <summary>
        /// ID。
        /// </summary>
        [PrimeField(PrimeFieldMode = EPrimeFieldMode.Manual)]
        public Int32 Id
        {
            get { return this._Id; }
            // Notifies on every assignment, even when the id is unchanged, unlike Value.
            set { this._Id = value; OnPropertyChanged("Id"); }
        }

        /// <summary>
        /// 值。
        /// </summary>
        [PlainField]
        public Boolean Value
        {
            get { return this._Value; }
            // Notifies only on a real change.
            set { if (this._Value != value) { this._Value = value; OnPropertyChanged("Value"); } }
        }
    }
}

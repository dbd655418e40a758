using System;
using Lorrenia.Windows.Common;

namespace C_Service_WCF
{
    /// <summary>
    /// 字段String_Field。
    /// </summary>
    [DatabaseTable]
    public class StringField : Entity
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
        protected String _Value;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public StringField() { }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="id">ID。</param>
        /// <param name="value">值。</param>
        public StringField(Int32 id, String value)
        {
            // Sets the fields directly; the value may be null.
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
        public String Value
        {
            get { return this._Value; }
            // String comparison is by value, so assigning equal text raises no notification.
            set { if (this._Value != value) { this._Value = value; OnPropertyChanged("Value"); } }
        }
    }
}

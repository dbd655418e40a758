using System;
using Lorrenia.Windows.Common;

namespace C_Service_WCF
{
    /// <summary>
    /// 字段DateTime_Field。
    /// </summary>
    [DatabaseTable]
    public class DateTimeField : Entity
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
        protected DateTime? _Value;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public DateTimeField() { }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="id">ID。</param>
        /// <param name="value">值。</param>
        public DateTimeField(Int32 id, DateTime? value)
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
        public DateTime? Value
        {
            get { return this._Value; }
            // Nullable comparison: null to null counts as no change; null to a date counts as a
            // change.
            set { if (this._Value != value) { this._Value = value; OnPropertyChanged("Value"); } }
        }
    }
}

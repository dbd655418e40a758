using System;
using Lorrenia.Windows.Common;

namespace C_Service_WCF
{
    /// <summary>
    /// 字段Integer_Field。
    /// </summary>
    [DatabaseTable]
    public class IntegerField : Entity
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
        protected Int32 _Value;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public IntegerField() { }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="id">ID。</param>
        /// <param name="value">值。</param>
        public IntegerField(Int32 id, Int32 value)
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
        public Int32 Value
        {
            get { return this._Value; }
            // Notifies only on a real change.
            set { if (this._Value != value) { this._Value = value; OnPropertyChanged("Value"); } }
        }
    }
}

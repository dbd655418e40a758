/*
 * Persistable entity pairing an integer identity key with a string value, with fields and
 * properties marked by attributes for the data layer's table mapping.
 */
using Lorrenia.Windows.Common;

namespace C_Client
{
    [DatabaseTable]
    public class StringField : Entity
    {
        #region 字段
        [PropertyField]
        protected int _Id;
        [PropertyField]
        protected string _Value;
        #endregion

        #region 构造和析构
        public StringField()
        {
        }

        /// <summary>
        /// Writes the fields directly, so no change notifications are raised during construction.
        /// </summary>
        public StringField(int id, string value)
        {
            _Id = id;
            _Value = value;
        }
        #endregion

        #region 属性
        [PrimeField(PrimeFieldMode=EPrimeFieldMode.Identity)]
        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Unlike Value, Id raises a notification on every set, even when unchanged.
                _Id = value;
                OnPropertyChanged("Id");
            }
        }

        [PlainField]
        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // String != compares contents, not references, and treats null as different from
                // an empty string.
                if (_Value != value)
                {
                    _Value = value;
                    OnPropertyChanged("Value");
                }
            }
        }
        #endregion
    }
}

/*
 * Persistable entity pairing an integer identity key with a float value, with fields and
 * properties marked by attributes for the data layer's table mapping.
 */
using Lorrenia.Windows.Common;

namespace C_Client
{
    [DatabaseTable]
    public class SingleField : Entity
    {
        #region 字段
        [PropertyField]
        protected int _Id;
        [PropertyField]
        protected float _Value;
        #endregion

        #region 构造和析构
        public SingleField()
        {
        }

        /// <summary>
        /// Writes the fields directly, so no change notifications are raised during construction.
        /// </summary>
        public SingleField(int id, float value)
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
        public float Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // Exact float comparison, so any bit-level difference counts as a change.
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

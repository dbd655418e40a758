using System.Runtime.Serialization;

namespace C_Service_WCF
{
    #region 数据契约定义表
    /// <summary>
    /// SSL (secure sockets layer) 数据参数业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class SSLParm
    {
        /// <summary>
        /// DES 密钥编号
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Name = "A", Order = 1)]
        public byte CryptKeyNo;

        /// <summary>
        /// DES-CBC 加密向量
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Name = "B", Order = 2)]
        public byte[] CipherIV;

        /// <summary>
        /// DES 密钥
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Name = "C", Order = 3)]
        public byte[] CipherKey;

        /// <summary>
        /// DES-CBC 加密数据
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Name = "D", Order = 4)]
        public byte[] CipherData;

        /// <summary>
        /// Members travel under the short names A to D in that order. Renaming a field keeps the
        /// wire format, while changing a Name or Order changes the format that clients must match.
        /// </summary>
        public SSLParm() { }

        /// <summary>
        /// Sets only the key number. IV, key and data stay null until they are filled in.
        /// </summary>
        public SSLParm(byte cryptKeyNo)
        {
            this.CryptKeyNo = cryptKeyNo;
        }
    }
    #endregion
}

// Stand-in for the maker's business components (Lorrenia.BizComponents), client only: HSSL is the
// client half of the encrypted transport. A request is JSON (JavaScriptSerializer) or plain text,
// encrypted with MixedCrypto under the public key of pair S number CryptKeyNo, and packed into the
// proxy's SSLParm (CryptKeyNo, CipherIV, CipherKey, CipherData, as properties or fields); a reply
// is decrypted with the client's private key of pair C of the same number (see CommonCipher).
// It also encrypts local settings with symmetric key #1 (EncryptModel/DecryptModel) and computes
// file MD5s in the service's format (lowercase hex).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Lorrenia.CipherLibrary.CryptoApiWrapper;

namespace Lorrenia.BizComponents
{
    public static class HSSL
    {
        #region Private
        private const byte cModelKeyNo = 1; //Symmetric key of EncryptModel/DecryptModel.
        //Wire names (data member names) of CryptKeyNo, CipherIV, CipherKey and CipherData.
        private static readonly string[] cSSLParmMembers = { "A", "B", "C", "D" };

        private static MixedCrypto _Encoder; //Public key of pair S: encrypts requests.
        private static MixedCrypto _Decoder; //Private key of pair C: decrypts replies.
        private static Type _SSLParmType;    //The proxy's SSLParm, for EncryptBM<TBM>.

        private static MixedCrypto CreateMixedCrypto(string asymmetricKey)
        {
            MixedCrypto tMixedCrypto = new MixedCrypto();
            bool tOK = tMixedCrypto.Initialize(asymmetricKey,
                ESymmetricAlgorithm.Rijndael_256, EHashAlgorithm.Sha_512, ECryptStringFormat.CipherText_Xml_IV_Key_Data, EBase64Format.FormattingWithLineBreaks);
            return tOK ? tMixedCrypto : null;
        }

        /// <summary>
        /// The public property or field whose data member name is the wire name.
        /// </summary>
        private static MemberInfo FindMember(Type type, string name)
        {
            return type.GetMembers(BindingFlags.Public | BindingFlags.Instance).Where(m => m is PropertyInfo || m is FieldInfo)
                .FirstOrDefault(m => (m.GetCustomAttribute<DataMemberAttribute>()?.Name ?? m.Name) == name);
        }

        private static void SetMember(object target, string name, object value)
        {
            MemberInfo tMember = FindMember(target.GetType(), name);
            if (tMember is PropertyInfo tProperty)
            {
                tProperty.SetValue(target, value);
            }
            else if (tMember is FieldInfo tField)
            {
                tField.SetValue(target, value);
            }
            else
            {
                throw new MissingMemberException(target.GetType().FullName, name);
            }
        }

        private static object GetMember(object target, string name)
        {
            MemberInfo tMember = FindMember(target.GetType(), name);
            if (tMember is PropertyInfo tProperty)
            {
                return tProperty.GetValue(target);
            }
            if (tMember is FieldInfo tField)
            {
                return tField.GetValue(target);
            }
            throw new MissingMemberException(target.GetType().FullName, name);
        }

        /// <summary>
        /// The proxy's SSLParm: remembered from an earlier generic call, or else the class named
        /// SSLParm with the four members, looked for in the entry assembly and then in the others loaded.
        /// </summary>
        private static Type FindSSLParmType()
        {
            if (_SSLParmType != null)
            {
                return _SSLParmType;
            }
            IEnumerable<Assembly> tAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            Assembly tEntryAssembly = Assembly.GetEntryAssembly();
            if (tEntryAssembly != null)
            {
                tAssemblies = new[] { tEntryAssembly }.Concat(tAssemblies);
            }
            foreach (Assembly tAssembly in tAssemblies)
            {
                Type[] tTypes;
                try
                {
                    tTypes = tAssembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    tTypes = ex.Types.Where(t => t != null).ToArray();
                }
                Type tType = tTypes.FirstOrDefault(t => t.Name == "SSLParm" && t.GetConstructor(Type.EmptyTypes) != null
                    && cSSLParmMembers.All(m => FindMember(t, m) != null));
                if (tType != null)
                {
                    _SSLParmType = tType;
                    return tType;
                }
            }
            throw new InvalidOperationException("No SSLParm class was found.");
        }

        /// <summary>
        /// plainText encrypted for the service, in a new instance of sslParmType.
        /// </summary>
        private static object Encrypt(string plainText, Type sslParmType)
        {
            MixedCrypto tEncoder = _Encoder;
            if (tEncoder == null)
            {
                throw new InvalidOperationException("The encoder is not initialised.");
            }
            byte[] tCipherIV, tCipherKey, tCipherData;
            int tStatus = tEncoder.Encrypt(plainText, out tCipherIV, out tCipherKey, out tCipherData);
            if (tStatus < 0)
            {
                throw new InvalidOperationException($"Fail to encrypt! [{tStatus}]");
            }
            object tSSLParm = Activator.CreateInstance(sslParmType);
            SetMember(tSSLParm, "A", CryptKeyNo);
            SetMember(tSSLParm, "B", tCipherIV);
            SetMember(tSSLParm, "C", tCipherKey);
            SetMember(tSSLParm, "D", tCipherData);
            return tSSLParm;
        }

        private static RijndaelManaged CreateModelCipher()
        {
            string tKey;
            byte[] tInitVector;
            CommonCipher.GetSymmetricKey(cModelKeyNo, out tKey, out tInitVector);
            if (tKey == null)
            {
                throw new InvalidOperationException("The symmetric key for settings is missing.");
            }
            return new RijndaelManaged { BlockSize = 256, KeySize = 256, Key = Convert.FromBase64String(tKey), IV = tInitVector };
        }
        #endregion

        #region Public
        /// <summary>
        /// Key number of this session, sent with GetServiceInfo; chosen by InitializeAsymPublicEncoder.
        /// </summary>
        public static byte CryptKeyNo { get; private set; }

        public static JavaScriptSerializer JSONSerializer { get; } = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };

        /// <summary>
        /// Chooses a key number at random among those with both keys, and prepares the encoder
        /// (public key) and decoder (private key). False when no key number works.
        /// </summary>
        public static bool InitializeAsymPublicEncoder()
        {
            List<byte> tKeyNos = new List<byte>();
            for (int i = 1; i <= byte.MaxValue; i++)
            {
                if (CommonCipher.GetPublicKey((byte)i, out string _) && CommonCipher.GetPrivateKey((byte)i, out string _))
                {
                    tKeyNos.Add((byte)i);
                }
            }
            if (tKeyNos.Count == 0)
            {
                return false;
            }
            byte tKeyNo = tKeyNos[new Random().Next(tKeyNos.Count)];
            CommonCipher.GetPublicKey(tKeyNo, out string tPublicKey);
            CommonCipher.GetPrivateKey(tKeyNo, out string tPrivateKey);
            MixedCrypto tEncoder = CreateMixedCrypto(tPublicKey);
            MixedCrypto tDecoder = CreateMixedCrypto(tPrivateKey);
            if (tEncoder == null || tDecoder == null)
            {
                return false;
            }
            CryptKeyNo = tKeyNo;
            _Encoder = tEncoder;
            _Decoder = tDecoder;
            return true;
        }

        public static void DisposeAsymPublicEncoder()
        {
            _Encoder = null;
            _Decoder = null;
            CryptKeyNo = 0;
        }

        /// <summary>
        /// bm as JSON, encrypted into a new TSSL.
        /// </summary>
        public static TSSL EncryptBM<TBM, TSSL>(this TBM bm) where TSSL : new()
        {
            return EncryptString<TSSL>(JSONSerializer.Serialize(bm));
        }

        /// <summary>
        /// bm as JSON, encrypted into a new instance of the proxy's SSLParm.
        /// </summary>
        public static dynamic EncryptBM<TBM>(TBM bm)
        {
            return Encrypt(JSONSerializer.Serialize(bm), FindSSLParmType());
        }

        /// <summary>
        /// plainText encrypted into a new TSSL.
        /// </summary>
        public static TSSL EncryptString<TSSL>(string plainText) where TSSL : new()
        {
            TSSL tSSLParm = (TSSL)Encrypt(plainText, typeof(TSSL));
            _SSLParmType = typeof(TSSL);
            return tSSLParm;
        }

        /// <summary>
        /// The text a reply of the service carries; null for a null reply. Throws
        /// InvalidOperationException when it cannot be decrypted.
        /// </summary>
        public static string DecryptString(object sslParm)
        {
            if (sslParm == null)
            {
                return null;
            }
            MixedCrypto tDecoder = _Decoder;
            if (tDecoder == null)
            {
                throw new InvalidOperationException("The decoder is not initialised.");
            }
            byte tKeyNo = Convert.ToByte(GetMember(sslParm, "A"));
            if (tKeyNo != CryptKeyNo)
            {
                throw new InvalidOperationException($"The reply uses key {tKeyNo}, not {CryptKeyNo}.");
            }
            string tPlainText;
            int tStatus = tDecoder.Decrypt((byte[])GetMember(sslParm, "B"), (byte[])GetMember(sslParm, "C"), (byte[])GetMember(sslParm, "D"), out tPlainText);
            if (tStatus < 0)
            {
                throw new InvalidOperationException($"Fail to decrypt! [{tStatus}]({tPlainText})");
            }
            return tPlainText;
        }

        /// <summary>
        /// The JSON a reply carries, as T (DateTimes come as UTC); default(T) for a null reply.
        /// flag: the callers pass it, its meaning in the maker's library is unknown, and this stand-in does not use it.
        /// </summary>
        public static T DecryptDTO<T>(this object sslParm, bool flag = true)
        {
            string tJson = DecryptString(sslParm);
            return tJson == null ? default(T) : JSONSerializer.Deserialize<T>(tJson);
        }

        /// <summary>
        /// model as JSON, encrypted with symmetric key #1, as Base64 text (the same model gives the same text).
        /// </summary>
        public static string EncryptModel<T>(T model)
        {
            byte[] tPlain = Encoding.UTF8.GetBytes(JSONSerializer.Serialize(model));
            using (RijndaelManaged tRijndael = CreateModelCipher())
            using (ICryptoTransform tEncryptor = tRijndael.CreateEncryptor())
            {
                return Convert.ToBase64String(MixedCrypto.Transform(tEncryptor, tPlain));
            }
        }

        /// <summary>
        /// The model that EncryptModel turned into cipher. Throws InvalidOperationException when it cannot be decrypted.
        /// flag: as in DecryptDTO, not used.
        /// </summary>
        public static T DecryptModel<T>(string cipher, bool flag)
        {
            byte[] tPlain;
            try
            {
                using (RijndaelManaged tRijndael = CreateModelCipher())
                using (ICryptoTransform tDecryptor = tRijndael.CreateDecryptor())
                {
                    tPlain = MixedCrypto.Transform(tDecryptor, Convert.FromBase64String(cipher));
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                throw new InvalidOperationException("The saved settings cannot be decrypted.", ex);
            }
            return JSONSerializer.Deserialize<T>(Encoding.UTF8.GetString(tPlain));
        }

        /// <summary>
        /// MD5 of the file's contents as lowercase hex.
        /// </summary>
        public static string CalculateFileMD5(string path)
        {
            using (MD5 tMD5 = MD5.Create())
            using (FileStream tStream = File.OpenRead(path))
            {
                return BitConverter.ToString(tMD5.ComputeHash(tStream)).Replace("-", String.Empty).ToLowerInvariant();
            }
        }

        public static Task<string> CalculateFileMD5Async(string path)
        {
            return Task.Run(() => CalculateFileMD5(path));
        }
        #endregion
    }
}

// Stand-in for the maker's cipher library (Lorrenia.CipherLibrary): MixedCrypto is hybrid
// encryption. Each Encrypt makes a random Rijndael key and IV, encrypts the UTF-8 text followed
// by its hash with them, and encrypts the Rijndael key with the RSA key (OAEP); Decrypt undoes
// this with the RSA private key and checks the hash. Every call makes its own cipher objects, so
// one instance may be used from several threads at once.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Lorrenia.CipherLibrary.CryptoApiWrapper
{
    public class MixedCrypto
    {
        #region Private
        private RSAParameters _AsymmetricKey;
        private bool _HasPrivateKey;
        private int _SymmetricBits; //Block and key size of Rijndael; 0 until initialised.
        private EHashAlgorithm _HashAlgorithm;

        private RijndaelManaged CreateRijndael()
        {
            return new RijndaelManaged
            {
                BlockSize = this._SymmetricBits,
                KeySize = this._SymmetricBits,
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7
            };
        }

        private RSACryptoServiceProvider CreateRSA()
        {
            RSACryptoServiceProvider tRSA = new RSACryptoServiceProvider();
            tRSA.ImportParameters(this._AsymmetricKey);
            return tRSA;
        }

        private byte[] ComputeHash(byte[] data)
        {
            using (HashAlgorithm tHasher = HashCrypto.CreateHashAlgorithm(this._HashAlgorithm))
            {
                return tHasher.ComputeHash(data);
            }
        }

        /// <summary>
        /// Whether data ends with the hash of what comes before it; textLength is the length of that part.
        /// </summary>
        private bool CheckHash(byte[] data, out int textLength)
        {
            using (HashAlgorithm tHasher = HashCrypto.CreateHashAlgorithm(this._HashAlgorithm))
            {
                textLength = data.Length - tHasher.HashSize / 8;
                if (textLength < 0)
                {
                    return false;
                }
                byte[] tHash = tHasher.ComputeHash(data, 0, textLength);
                int tDifference = 0;
                for (int i = 0; i < tHash.Length; i++)
                {
                    tDifference |= tHash[i] ^ data[textLength + i];
                }
                return tDifference == 0;
            }
        }

        /// <summary>
        /// data run through transform (an encryptor or decryptor).
        /// </summary>
        internal static byte[] Transform(ICryptoTransform transform, byte[] data)
        {
            using (MemoryStream tStream = new MemoryStream())
            {
                using (CryptoStream tCryptoStream = new CryptoStream(tStream, transform, CryptoStreamMode.Write))
                {
                    tCryptoStream.Write(data, 0, data.Length);
                }
                return tStream.ToArray();
            }
        }
        #endregion

        #region Public
        /// <summary>
        /// Takes the RSA key (public or private, XML of RSA.ToXmlString) and the algorithms.
        /// False for a key that cannot be read, or an algorithm or key format it does not support.
        /// </summary>
        public bool Initialize(string asymmetricKey, ESymmetricAlgorithm symmetricAlgorithm, EHashAlgorithm hashAlgorithm, ECryptStringFormat cryptStringFormat, EBase64Format base64Format)
        {
            this._SymmetricBits = 0;
            if (cryptStringFormat != ECryptStringFormat.CipherText_Xml_IV_Key_Data || symmetricAlgorithm != ESymmetricAlgorithm.Rijndael_256 || String.IsNullOrEmpty(asymmetricKey))
            {
                return false;
            }
            using (HashAlgorithm tHasher = HashCrypto.CreateHashAlgorithm(hashAlgorithm))
            {
                if (tHasher == null)
                {
                    return false;
                }
            }
            //
            try
            {
                using (RSACryptoServiceProvider tRSA = new RSACryptoServiceProvider())
                {
                    tRSA.FromXmlString(asymmetricKey);
                    this._HasPrivateKey = !tRSA.PublicOnly;
                    this._AsymmetricKey = tRSA.ExportParameters(this._HasPrivateKey);
                }
            }
            catch (Exception) //Any failure to read the key (XmlSyntaxException, CryptographicException, FormatException …).
            {
                return false;
            }
            this._HashAlgorithm = hashAlgorithm;
            this._SymmetricBits = 256;
            return true;
        }

        /// <summary>
        /// Encrypts plainText: cipherIV is the Rijndael IV, cipherKey the Rijndael key encrypted
        /// with RSA, cipherData the text and its hash encrypted with Rijndael.
        /// 0 on success; -1 not initialised, -2 no text, -3 encryption failed.
        /// </summary>
        public int Encrypt(string plainText, out byte[] cipherIV, out byte[] cipherKey, out byte[] cipherData)
        {
            cipherIV = cipherKey = cipherData = null;
            if (this._SymmetricBits == 0)
            {
                return -1;
            }
            if (plainText == null)
            {
                return -2;
            }
            //
            byte[] tText = Encoding.UTF8.GetBytes(plainText);
            byte[] tHash = this.ComputeHash(tText);
            byte[] tPlain = new byte[tText.Length + tHash.Length];
            Buffer.BlockCopy(tText, 0, tPlain, 0, tText.Length);
            Buffer.BlockCopy(tHash, 0, tPlain, tText.Length, tHash.Length);
            try
            {
                using (RijndaelManaged tRijndael = this.CreateRijndael())
                {
                    tRijndael.GenerateKey();
                    tRijndael.GenerateIV();
                    using (ICryptoTransform tEncryptor = tRijndael.CreateEncryptor())
                    {
                        cipherData = Transform(tEncryptor, tPlain);
                    }
                    using (RSACryptoServiceProvider tRSA = this.CreateRSA())
                    {
                        cipherKey = tRSA.Encrypt(tRijndael.Key, true);
                    }
                    cipherIV = tRijndael.IV;
                }
            }
            catch (CryptographicException)
            {
                cipherIV = cipherKey = cipherData = null;
                return -3;
            }
            return 0;
        }

        /// <summary>
        /// Decrypts what Encrypt made with the public half of this private key. 0 on success;
        /// on failure a negative code, and plainText holds the reason. Never throws.
        /// </summary>
        public int Decrypt(byte[] cipherIV, byte[] cipherKey, byte[] cipherData, out string plainText)
        {
            plainText = null;
            if (this._SymmetricBits == 0)
            {
                plainText = "not initialised";
                return -1;
            }
            if (!this._HasPrivateKey)
            {
                plainText = "no private key";
                return -2;
            }
            int tBytes = this._SymmetricBits / 8;
            if (cipherIV == null || cipherIV.Length != tBytes || cipherKey == null || cipherKey.Length == 0 || cipherData == null || cipherData.Length == 0)
            {
                plainText = "missing or malformed input";
                return -3;
            }
            //
            byte[] tKey;
            try
            {
                using (RSACryptoServiceProvider tRSA = this.CreateRSA())
                {
                    tKey = tRSA.Decrypt(cipherKey, true);
                }
            }
            catch (Exception)
            {
                tKey = null;
            }
            if (tKey == null || tKey.Length != tBytes)
            {
                plainText = "the key cannot be decrypted";
                return -4;
            }
            //
            byte[] tPlain;
            try
            {
                using (RijndaelManaged tRijndael = this.CreateRijndael())
                using (ICryptoTransform tDecryptor = tRijndael.CreateDecryptor(tKey, cipherIV))
                {
                    tPlain = Transform(tDecryptor, cipherData);
                }
            }
            catch (Exception)
            {
                plainText = "the data cannot be decrypted";
                return -5;
            }
            //
            int tTextLength;
            if (!this.CheckHash(tPlain, out tTextLength))
            {
                plainText = "the integrity check failed";
                return -6;
            }
            //
            plainText = Encoding.UTF8.GetString(tPlain, 0, tTextLength);
            return 0;
        }
        #endregion
    }
}

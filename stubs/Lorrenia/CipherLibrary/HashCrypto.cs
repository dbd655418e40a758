// Stand-in for the maker's cipher library (Lorrenia.CipherLibrary): HashCrypto hashes a string
// (text or Base64) with the chosen algorithm and returns the hash as Base64 text.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lorrenia.CipherLibrary.CryptoApiWrapper
{
    public class HashCrypto
    {
        #region Private
        private EHashAlgorithm? _HashAlgorithm;
        #endregion

        #region Internal
        /// <summary>
        /// A new hash object for the algorithm, or null for an unknown one. The caller disposes it.
        /// </summary>
        internal static HashAlgorithm CreateHashAlgorithm(EHashAlgorithm hashAlgorithm)
        {
            switch (hashAlgorithm)
            {
                case EHashAlgorithm.Sha_512:
                    return new SHA512Managed();
                default:
                    return null;
            }
        }
        #endregion

        #region Public
        /// <summary>
        /// Chooses the algorithm; false for an unknown one.
        /// </summary>
        public bool Initialize(EHashAlgorithm hashAlgorithm)
        {
            using (HashAlgorithm tHasher = CreateHashAlgorithm(hashAlgorithm))
            {
                if (tHasher == null)
                {
                    return false;
                }
            }
            this._HashAlgorithm = hashAlgorithm;
            return true;
        }

        /// <summary>
        /// Hashes text: PlainText hashes its UTF-8 bytes, Base64String the bytes it encodes.
        /// The hash is Base64, with line breaks (FormattingWithLineBreaks) or on one line (InitVectorWithData).
        /// False when not initialised, when the text is null or not valid Base64, or for another format.
        /// </summary>
        public bool HashString(string text, ECryptStringFormat inputFormat, EBase64Format outputFormat, out string hash)
        {
            hash = null;
            if (this._HashAlgorithm == null || text == null)
            {
                return false;
            }
            //
            byte[] tBytes;
            switch (inputFormat)
            {
                case ECryptStringFormat.PlainText:
                    tBytes = Encoding.UTF8.GetBytes(text);
                    break;
                case ECryptStringFormat.Base64String:
                    try
                    {
                        tBytes = Convert.FromBase64String(text);
                    }
                    catch (FormatException)
                    {
                        return false;
                    }
                    break;
                default:
                    return false;
            }
            //
            Base64FormattingOptions tOptions;
            switch (outputFormat)
            {
                case EBase64Format.FormattingWithLineBreaks:
                    tOptions = Base64FormattingOptions.InsertLineBreaks;
                    break;
                case EBase64Format.InitVectorWithData:
                    tOptions = Base64FormattingOptions.None;
                    break;
                default:
                    return false;
            }
            //
            using (HashAlgorithm tHasher = CreateHashAlgorithm(this._HashAlgorithm.Value))
            {
                hash = Convert.ToBase64String(tHasher.ComputeHash(tBytes), tOptions);
            }
            return true;
        }
        #endregion
    }
}

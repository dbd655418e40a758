// Stand-in for the maker's cipher library (Lorrenia.CipherLibrary): the option enums that
// MixedCrypto and HashCrypto take. Only the values the product passes are declared.
namespace Lorrenia.CipherLibrary.CryptoApiWrapper
{
    /// <summary>
    /// Symmetric algorithm of MixedCrypto.
    /// </summary>
    public enum ESymmetricAlgorithm
    {
        /// <summary>Rijndael with a 256-bit block and a 256-bit key, in CBC mode.</summary>
        Rijndael_256
    }

    /// <summary>
    /// Hash algorithm of HashCrypto and of MixedCrypto's integrity check.
    /// </summary>
    public enum EHashAlgorithm
    {
        Sha_512,
        /// <summary>The client's spelling of Sha_512 (the same value).</summary>
        SHA512 = Sha_512
    }

    /// <summary>
    /// Form of a string given to the cipher classes.
    /// </summary>
    public enum ECryptStringFormat
    {
        /// <summary>Text, taken as its UTF-8 bytes.</summary>
        PlainText,
        /// <summary>Base64 text, taken as the bytes it encodes.</summary>
        Base64String,
        /// <summary>An asymmetric key in the XML form of RSA.ToXmlString; the IV, key and data travel as bytes.</summary>
        CipherText_Xml_IV_Key_Data
    }

    /// <summary>
    /// Form of Base64 text produced by the cipher classes.
    /// </summary>
    public enum EBase64Format
    {
        /// <summary>Base64 with a line break after every 76 characters.</summary>
        FormattingWithLineBreaks,
        /// <summary>Base64 on one line.</summary>
        InitVectorWithData
    }
}

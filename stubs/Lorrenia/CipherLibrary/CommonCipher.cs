// Stand-in for the maker's cipher library (Lorrenia.CipherLibrary): CommonCipher is the key
// store built into the library. This part is the same in the client and the server build: the
// public RSA keys and the symmetric keys. Each build adds its Side part (Side/ServerSide.cs or
// Side/ClientSide.cs), which says which side it is and holds that side's private RSA keys.
//
// Key layout. For every key number n (1..4; 0 is never valid) there are two RSA key pairs
// (2048 bits, XML of RSA.ToXmlString):
//   pair S: the server holds the private half; the client encrypts requests with its public half;
//   pair C: the client holds the private half; the server encrypts replies with its public half.
// So the server answers GetPublicKey(n) = C.public and GetPrivateKey(n) = S.private, and the
// client answers GetPublicKey(n) = S.public and GetPrivateKey(n) = C.private.
using System;
using System.Collections.Generic;

namespace Lorrenia.CipherLibrary.CryptoApiWrapper
{
    public static partial class CommonCipher
    {
        #region Private
        /// <summary>
        /// Public halves of the pairs S, whose private halves only the server holds.
        /// </summary>
        private static readonly Dictionary<byte, string> ServerPairPublicKeys = new Dictionary<byte, string>
        {
            [1] = "<RSAKeyValue><Modulus>kq6S+n554rL3iMZ0nCvK+B9s5T21BGDPeM33ri02EINmk5L+ibdKPP2dtxSAx0pF+IjliJKwYLLA42bjF08fZZz3DJlNVAlD/O7NaOdG9gWpoNKDAyxlQC+tQQgdq6fIg81VD6tWDCi2JqU0EkTHFSmuFNUwbj+SucWPJJSU7ndUR1Ybt8tc6dw5mr0cCz2vEYTwHIbTt8+n0j7HcGFZFt4Zc7S0gTB1dajCGwLT0NtKi+o8zBN1pEHPHXFKiRA+kN0NxT6O6gzUNT00z95x3WdodSlYmBUkq3907tVkoUXLiwdbRe32oIIQaJvLkAcHTacgf1bvBZp0GE8OdWKosw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>",
            [2] = "<RSAKeyValue><Modulus>kuWyAvnjGWH2jG9uRRHMxDnqiXwuOINT2XLuF5oJh9XcQ2h4sQNnx5bEuTWwbu0ytIELGyn6QngOetIGg8Xnk9Uh2qz4C77Nj1AU9fiGOSNhWAtoAkunxyM0IOM5TcnR9uFULrUVYWdcS2AMqqTndBZQ8nWcZEx5lb2bZ/nrvINAJbcWTPOKmvcLnL8JsOJ0bMzpjdPuIx57TbWGRETxFntKLWzdG/YrhML2960vY03hYlJ+jAozGwrk+uyNS3IyB5LKhgLFbOCgQZt5yONgXyyEG5fJAdLlFB3riw+rmz55l0O15qIMlkz6tgJn5qCwpqfw+dHPME1yVTYh7wgqRw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>",
            [3] = "<RSAKeyValue><Modulus>lCJq2AF0J/2QUUmNhgn02pNiHQPNyiA9ZpESOpM2apPYgImLgVm1f3BIrRAgCmjITlyVQpXoPcMJHggd3UW58tbQl1JvdcGFvh6rnZWKFBZBCKBB9v1tkBmbNc4CTJ+47ohd03yWNAgQAlk3oaTrsxF2YHlGTHDNohK4kJ4CPEaAzLK5exeNlSG8MLpf0gQQip8Q7FpIoyMtYBgIbS50EnrzpecyjKkb66YPJnM4xdQNs8Ty0amFBzLClycG3zvLcNIYiObE0SbNy8IEcq38sz+FT1099WfqBVud27uPueclWjC6Hc1Ruvpne3/oIrJsWNSb0hL7+rq3Fze62mH8hw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>",
            [4] = "<RSAKeyValue><Modulus>1yIz1XtdrgQ4mbPLLrMkyG/d5sFvaac/VlaDjr8n35d2MKKB9LjY3o/qjDiodXrfkkOydwSZg91Wi0sZvWRpBbotSg9mcx83YssnpygdepY/VCTl8hA8mTFGH8g9D0f2stRyAS0d+wzZZLCXnuH56E6s5YzNqTSeoMaowtARuh7RywK0UdexISE5ygY22QLPQznA4Js8pexQG2fBz3bL1f8axDBfRuA3ddYwGPt3xtzj3BGzjMOgBK5FsgHHxWjKRg/k1Xp6usFbjBkyIEgxqkgXiXK4NC+1eQuJ45Pj0IyDaPRNutbofrIP5Yc/0hsb3dfL/AJ7jPg0gR2UuwIqXQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>"
        };

        /// <summary>
        /// Public halves of the pairs C, whose private halves only the client holds.
        /// </summary>
        private static readonly Dictionary<byte, string> ClientPairPublicKeys = new Dictionary<byte, string>
        {
            [1] = "<RSAKeyValue><Modulus>vUSWp6qcyZveHAZdQDpUzSLdsCnOADIeSQ3fGSlIUJWmNlAlgPi/bkBMDa+VXq8BUzAlWX5StJORjADakb+KJfcgKRdgZaym/tVpOa7cL6WZeLHOmet0IO23DszeaIBx3Im8cjyVpNXBrb8WaPdhinmouoDfbswbtdzQ9tDUSlP5HFpweuSuz579bzh1EcOS0Gv7FT8+AVfkHP4OjlScptdhmThcuTvLn+zmD6FB/vsNjOuEND1l1ml9A9iC4vWSGxEcXZjtn1Dr/hfWckStX1LCX9F8jY4dTnkdEMzawUsj68krZhCVBk7xA7WmnbbKTEHE6N0Vsup37pkN5/kd8Q==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>",
            [2] = "<RSAKeyValue><Modulus>h+8tx8YqUmXhg1FSgVKTja7szxRNCs0F1V8674aZPBA83pKRLFLVMCH2jIfXtBUM0TfQG1et36j1MXN4F2pJOG/cXQRSqJC8gyFFc+0D7Cs7mtQk+UaJAyYfbZfqZSS8aeL9AgHoMbL9IOiTlfyNZn4/xwR6qGxbenmeMdPOU34SoGN0ittulCQiSZ1RQqQ2/bRUWSioGyV/YgL5Rk9GYmIw9t8GxagHh7zQ55k8UOoSkYXQW2w2LRYcK3jwJdmMaySrNeKvSrlTuAECLvwW/p+pluZMKDEccgHlbGMp2gSNgfVjwXPLDMEgg1CIoAcAWYPVdgp3yGhZnCbiVWpa+Q==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>",
            [3] = "<RSAKeyValue><Modulus>kVSIiWGchogdClMQNtlgGyISVh2GfycvYwdamYUJh5OrpxjC+yxjs23n5DgaTh33M0NdJ9d7PALoE0eS2Ew5StCf5rDb+F/DVpy318lUmzKDyAFs/xoJWH/X6X2fwcQg92wr6Rww/DCzsNOW9hurVtq8Lf0TIuW7WG3lKXVebJhwcKz9PC51AJb7qAwQRpEB5/qqKCy1MhtftnUmRhEPK6PueGcw9TehOYoCqKkUfxw1O6nQpja3PkdEvE8TbsvrZ4FS2QFaH+a92Yanmmf8znn5eZN0Ul/uGV7XupmouaHUWI6LTt7WNlVkckoYYF9w9RfIGIzjVpdMZArcjDPViQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>",
            [4] = "<RSAKeyValue><Modulus>vsF+s7I7TSdq6SwAV9/frHkzxWkSKQv03if2hWzENeYslL9wDl1dHZGT47sFmN9hxGyObRobvvR9m6V7pTLmYGGlafZhQEiePc2EwX5X5GOw5fcNlvVcShVfdY0TvgskEIXHUdEH0sxHfECHl3094XS19LQLjINaKO4Jx8Fj5kcQXKutwkDWNQygLfZ94QW1nCLmr5p1Utd7Kx0VffDri2/OuNW4rCJghZ0nOLn88/IQ8/7DGcFTr+30GAW5imQTLlMAHEVD42W4wyKNa2Lmqd+Sgpsq1W+WpMfbkvrEaRTIbPU0q7ZxjIOlXsrMY0RtMsunFfSMaqEdhLQGDSwu1Q==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>"
        };

        /// <summary>
        /// Symmetric keys by number: the key as Base64 text, and the IV as Base64 text.
        /// #1 (256-bit key and IV) encrypts local settings; #3 is the Base64 of the password of
        /// the server database.
        /// </summary>
        private static readonly Dictionary<byte, Tuple<string, string>> SymmetricKeys = new Dictionary<byte, Tuple<string, string>>
        {
            [1] = Tuple.Create("Iz1NDTNYLnWBjc6zUgqVzMalAYSFz4BrGFxnqrN9w58=", "sDQcVv5voiUAu+FcK+lyQuHUQx8icfaQkI2jWKoE2kg="),
            [3] = Tuple.Create("UTZJVTdNNzZIN1U4NUhpa1JCQVJRZEUzeml2cFNPeTU=", "yGByvznf7QVWCAnZx4Ua6YY/cRs6yW5tNxLwxEllQxs=")
        };
        #endregion

        #region Public
        /// <summary>
        /// The public key (XML) that this side encrypts with for key number keyNo; false for an unknown number.
        /// </summary>
        public static bool GetPublicKey(byte keyNo, out string publicKey)
        {
            return PeerPublicKeys.TryGetValue(keyNo, out publicKey);
        }

        /// <summary>
        /// The private key (XML) that this side decrypts with for key number keyNo; false for an unknown number.
        /// </summary>
        public static bool GetPrivateKey(byte keyNo, out string privateKey)
        {
            return OwnPrivateKeys.TryGetValue(keyNo, out privateKey);
        }

        /// <summary>
        /// The symmetric key number keyNo as Base64 text, and its IV; both null for an unknown number.
        /// </summary>
        public static void GetSymmetricKey(byte keyNo, out string symmetricKey, out byte[] initVector)
        {
            Tuple<string, string> tEntry;
            if (SymmetricKeys.TryGetValue(keyNo, out tEntry))
            {
                symmetricKey = tEntry.Item1;
                initVector = Convert.FromBase64String(tEntry.Item2);
            }
            else
            {
                symmetricKey = null;
                initVector = null;
            }
        }
        #endregion
    }
}

// Stand-in for the maker's cipher library (Lorrenia.CipherLibrary), server-side part of
// CommonCipher: only the server build (stubs/Lorrenia/Lorrenia.csproj) compiles this file. It
// answers "Server" and holds the private halves of the RSA pairs S (see CipherLibrary/CommonCipher.cs).
using System.Collections.Generic;

namespace Lorrenia.CipherLibrary.CryptoApiWrapper
{
    public static partial class CommonCipher
    {
        #region Private
        /// <summary>
        /// The server encrypts replies with the public halves of the pairs C.
        /// </summary>
        private static Dictionary<byte, string> PeerPublicKeys
        {
            get { return ClientPairPublicKeys; }
        }

        /// <summary>
        /// Private halves of the pairs S: the server decrypts requests with them.
        /// </summary>
        private static readonly Dictionary<byte, string> OwnPrivateKeys = new Dictionary<byte, string>
        {
            [1] = "<RSAKeyValue><Modulus>kq6S+n554rL3iMZ0nCvK+B9s5T21BGDPeM33ri02EINmk5L+ibdKPP2dtxSAx0pF+IjliJKwYLLA42bjF08fZZz3DJlNVAlD/O7NaOdG9gWpoNKDAyxlQC+tQQgdq6fIg81VD6tWDCi2JqU0EkTHFSmuFNUwbj+SucWPJJSU7ndUR1Ybt8tc6dw5mr0cCz2vEYTwHIbTt8+n0j7HcGFZFt4Zc7S0gTB1dajCGwLT0NtKi+o8zBN1pEHPHXFKiRA+kN0NxT6O6gzUNT00z95x3WdodSlYmBUkq3907tVkoUXLiwdbRe32oIIQaJvLkAcHTacgf1bvBZp0GE8OdWKosw==</Modulus><Exponent>AQAB</Exponent><P>2axyS3Uma0ce83pLhFNAUC6ueKkv5f9s+YBjfvMmfdQuurp0pxVAZAnLAWrvt2L7FFkikw0ZZjZp6t3Hf+TCH+iWcg+mbxnOOGZHqbdnDPIyDRi7E/TiwfMcK8JoQFFVyuZc+zzdSYEnDImJvpVpBh/gLc6scz1SMr1WzbRexA0=</P><Q>rII0eNChydjeNadGgMbZY7/5pjmr89l28lJpoxGYEiVgV/i9Mx5wfFolFJLkJfyVbnfSrZ3EgWjtist+0rimR+wSAqyMECR52c8lpr5i7WCSJRqZJcU24SRgA/48MCitwb9dR/LsxzWpCnd3ETqZJ3wqrLGKGTjjfxEqV9NwL78=</Q><DP>r3gB0q4nQEdevesRwSPTLk/TOVU5VXCoCiDjE80ydDB9Uu1HaAELnRj/2q63et+Bgw+vfVcL6IdornoFfiWMD2jRDjVrdxgYUwKwNjGwEpGSo1gSRq4btTkitmvK2j42qI822RhhUgWY0tR0g3ux48wCTSrTfTorbteOh9gkpGk=</DP><DQ>j4ZtHa+HTCaRCla4A+Btcd6BWNlWxTVDD22d0jyLJ13NgKPE1kkXEX72pt1n0GsL8LLkp+pBWeHw8K9KPwu93Mz+Vxc0GSIf9yWvj8GLETBtp00v6grhFARtliTp8q+FkVMjyv7EHSH6GGk4uS7lycI2xyOXYFDChi/D6PpTtoU=</DQ><InverseQ>YCqPpxJ0hUhOiA9hxegUHoN5eq/KnPAPAwWkPERm6vNXEk7jz4FZJCZubILOm8G8vpA1FWoANnwh4itnEeTElRIt6IpMniqOzLkCLFkEDgLM7/zSd9LoSxDKIQwNOLDhS7uFE/SAwcl7PeCw7cZ41dyMxPbPrsdvhm1X1jkjhdY=</InverseQ><D>Co9CyYG9aJKVu2T+FBga/o3UmxQ8KdqGVR4OzJ04nSu4gLs+U8+8KnPfnMR/GNnB+8hvLcvRosR7mmNXyd/KVNhd+Kw4ouof2N+gLgMoWqHBunAtOldB2sMT5/CbojXr+4EWtJATG8D6jAGso/wLkPx1Kc7HM8ij2XfdfDauGhSlB6Xn169ed+v1FaQCfM2oULQw48PpRSEXYaZe0Ebhz5hW1hkVeirLIoF28ork9vb5Nf5ZAFMIrFXqprBJNM/aZ6YptjsGDcmWZcIjoFCE4pgpWcfr9vMaOvuZSWAA06qzOHK6Xy2qaY6Ec+72XLZ8rYqgh2NfdQ895W5LbH8LsQ==</D></RSAKeyValue>",
            [2] = "<RSAKeyValue><Modulus>kuWyAvnjGWH2jG9uRRHMxDnqiXwuOINT2XLuF5oJh9XcQ2h4sQNnx5bEuTWwbu0ytIELGyn6QngOetIGg8Xnk9Uh2qz4C77Nj1AU9fiGOSNhWAtoAkunxyM0IOM5TcnR9uFULrUVYWdcS2AMqqTndBZQ8nWcZEx5lb2bZ/nrvINAJbcWTPOKmvcLnL8JsOJ0bMzpjdPuIx57TbWGRETxFntKLWzdG/YrhML2960vY03hYlJ+jAozGwrk+uyNS3IyB5LKhgLFbOCgQZt5yONgXyyEG5fJAdLlFB3riw+rmz55l0O15qIMlkz6tgJn5qCwpqfw+dHPME1yVTYh7wgqRw==</Modulus><Exponent>AQAB</Exponent><P>8Uv+4ubSgAo/Nxpl1pIFHcB0oJK17t+kcxASz8e8h3mwXswvdKgOAHYNtU+G6CABiDyPf0+GQPTAM+UZ5byjffj9VfdkrEbku5BA3DLhGhCpExOrt2HwubXf5reWV6h7vdRPARAcrKF30MWghoDZggEw4Z3LvZgL+q4b/2Mx/t8=</P><Q>m9knieE7puIsc6DiOM68i4ZKyCFXF9GysSP6DzIglv0g/BXwkyHjSeK/SiD/XJF/yRA8rEGbv0rWnjlIXHmLDIq5bPPpRt4HNSMC8q/8Re9CkHAsj6u1GBYOCH+cUyPvGNEHz/DQLmcGmU/MdPccSSyVZ16PggCcRODjEk7vCZk=</Q><DP>QYLRe8cRRYQCr7IyDfRtASvcPjA2xtjfLAIkKVdgHyPxt3sWM0ThMEzc4enqhaES6WsPxo/PslkAydYcltwFQ1FTboCRS5ifxzCd+2qw5MO7M5u2lj43/iOb22bioX/zwJEgtfgq4M+h2QOe1oWrB/nMzKRryVi7f96/aTIEQ98=</DP><DQ>KiVIjv3s/s1tTfu1Eb2+uVCgyoxRnCxmUYc0KYXZ0Fs131Yjj/Z7G9EJAAf6ZtMmJn6QmdjIQKwBbBp7mh54XvTo/jDb5gFHG7STKIQ1CciRTLQ5KMU7nP7h3qR75vPxxdlJbo9mDRZpb25oET1+Vb+Ly7+DuZlmqS3T2nCkLgk=</DQ><InverseQ>K8aBPAasto7r1M2dHljapnCd8dp2bRNhvUu4HEr05KXJCrrcHKFiQG1fe/52hHfGwuGnSrHq0OLJi/2YcyhZZm0zkXMlDmVDwVh4vkr1Y40TKSXZf14YI5TcZVM29dgDscR1DyW5cQUH80gOCJwqQtI0ykb6pNsHmhK8fjt3vcU=</InverseQ><D>Ke0XFpRdxfPY25I+RcZjzCm/kAf6ZTTObMTJwcC8MaHPYQnjUJppN2UHttjlB3P5wd0G33Tmsav0bgedxmRoyR/Orswpa6jEoL+5i86n+IzpjqiKwgT32PVqPmy8AUC2BaGgVkhm1ssaY4UBeH7idJad+eWpglL1bNCWF2IUb1QRU/r19zFFdx7ewtsjbFU/xheajA2iJy4+5NrnDGx/iASHgNVoGSW9Yr+sK03nNGHvScVxz50QTuRdMcbi0SnjGNZm8TfkwJbMuHK7GzXhS06IC6ekHp3y3+qaORFd1qo+2o/DcPB7OT8YtkyPizKJlivJt6TsLNsAl+RFZSyO0Q==</D></RSAKeyValue>",
            [3] = "<RSAKeyValue><Modulus>lCJq2AF0J/2QUUmNhgn02pNiHQPNyiA9ZpESOpM2apPYgImLgVm1f3BIrRAgCmjITlyVQpXoPcMJHggd3UW58tbQl1JvdcGFvh6rnZWKFBZBCKBB9v1tkBmbNc4CTJ+47ohd03yWNAgQAlk3oaTrsxF2YHlGTHDNohK4kJ4CPEaAzLK5exeNlSG8MLpf0gQQip8Q7FpIoyMtYBgIbS50EnrzpecyjKkb66YPJnM4xdQNs8Ty0amFBzLClycG3zvLcNIYiObE0SbNy8IEcq38sz+FT1099WfqBVud27uPueclWjC6Hc1Ruvpne3/oIrJsWNSb0hL7+rq3Fze62mH8hw==</Modulus><Exponent>AQAB</Exponent><P>3rLvfp5h2z3Jm2Ep94DVsd3ao22GI/GBGyze4hOKB7ZlJKIuQnrnj2oMg+M9Tb/e4YKRbwle1jw0FBxKN73dslvoa5qFqV5UFHNX1q7NtO3pOC9VuTEmuWoW5TVp0npufzbKrf3ynlEMX5fyojr5OpmbmhK541g7/LKxORwrfnM=</P><Q>qkkaL6fUCOjA2km+jLH2fIZ577mKKqAm1gb7Jv8BdlWZNmvUGtN3ZCngO8ykvC1s5GV0Q5+mOJtHztrhVA3sW8iBK4LlxhxZBP6bi26TiSzUbSJAVe8BTrL0QKyvlq/EzrSU0OgbxXiMsRiHgceNZL0+ILk+XXc3knZ5Utko0J0=</Q><DP>zVoSnZ9OfOwsy6p9GE0kwC7jPW/xEZPQiU6G99Espo/6FB24qnTKseQIRlV0Yg1baHcNxGXPnZ1GKIUtqtjZZW56kz6ZoePphDIX/U6TQRNgyv5a/bnlC3RYSGNIgV2EJqpPmsFgx7vUvRFQG2hmCTM72IcMAieKqSndYdwn/yE=</DP><DQ>R4S+Z8eACWHgJY4VZrgTwwcjzWhKvE5ZIUj7UMyHS7D10WKGSeII4duontT7V0Fo26A0rXYu9NVa2mkZfBkA7SeQALtQT912Ed/xaiU9974JVfCtvqnMDcahSUx9zrbx3LMBUaA6kbxosrSPrRUnsGi+4DWNGOpKP8xcdkxYlQ0=</DQ><InverseQ>FbusX4/Ny2fZpBXd2IQ0vMtWYUwseT7AVv9QHCF84ltlWG/F5g38uLlLPrAfd1O4UC8h5plqEN9LmE4cq7jXR/Vvddh2oM8tOwKDQa/WpAxwAtN4R2d0jn1FgxgfXpU/g5vRJsGubyfvRUD2Qew5yzfo+r89AfLK9I1PM1rsmUI=</InverseQ><D>CJUZ5Zvn8+0v8FW3ml13Tzacx5uRz7UgeZHMIZKn43LfZ0sQxxTAfDqwKz607IV3nXqlty7iPrnPDGth95DzngsuGKZRCNyGeCZkwQOJ9XH4oJxQVhQGxgOFx49A+NmEKGXEMd2VAjy5WLl8jKP2d/B6EErWdNVQRKSbBt3wuTcxuGgi2xR78YlYL6ah986QDrHgKY8Iqvyd1t5crg6k/Gk5mgtLA4neXn7BCNiOg0MaDcbt26zzn/4TZLx4O/8p/YRMg0KpBhKVDWL4asLAhCt6I8TnhLlnyELpQJBRdZ/wyl3a9XbdaE/AbJDP9SE0hnnXkbf4wiAkQxmGbwTk2Q==</D></RSAKeyValue>",
            [4] = "<RSAKeyValue><Modulus>1yIz1XtdrgQ4mbPLLrMkyG/d5sFvaac/VlaDjr8n35d2MKKB9LjY3o/qjDiodXrfkkOydwSZg91Wi0sZvWRpBbotSg9mcx83YssnpygdepY/VCTl8hA8mTFGH8g9D0f2stRyAS0d+wzZZLCXnuH56E6s5YzNqTSeoMaowtARuh7RywK0UdexISE5ygY22QLPQznA4Js8pexQG2fBz3bL1f8axDBfRuA3ddYwGPt3xtzj3BGzjMOgBK5FsgHHxWjKRg/k1Xp6usFbjBkyIEgxqkgXiXK4NC+1eQuJ45Pj0IyDaPRNutbofrIP5Yc/0hsb3dfL/AJ7jPg0gR2UuwIqXQ==</Modulus><Exponent>AQAB</Exponent><P>5msqNho8E5ylbn/9d7pIv4CvrMocJ+iYefrG42+6jZKR7T9Qi7Q9g2M2MJS7OnI5Z3Ijkipg1itjkGauV8Uw8DuCcrsSg8xtHjj/lUjSF8NGoEGSF7x1fez827NX9/YJHD/NzEDobTUcX9S8XZ4n4HxHvATPySGFEdiubg2u9ek=</P><Q>7wSdfRcf9PjC3A6M0FERfM0c0VmwRunmwxPBo1cUJBB8ulWiUd4iNWujDi3M/6uyP2Crd9ci3Bp+hKwb6wVTlv3LxZZSvFGptOeoUeSeZ3r4Qsdm/hOxzpZ+3Me5XGWrmXPRw4VuJuXc9Lrt51QWHr9AN5XqiKnOeA3bempP5FU=</Q><DP>gRL3CmeXz8SoR0YbTr5jkiMcRcbSDukUwP/h+fXUownABQ66qAfHjZo9+OjYGN1zmqctlet3Y4HavEFI2JH14Bz17h8tN/eECLIVOiMYzYbuQUd59yHzDx96ZfgJBzYj1FdJiWmyybo+stAQ1MCLxgzYglKPszO7v0uKKswvfkE=</DP><DQ>gA8/9epy48R4WoCtL1uP/AbFPuFH0ea2DaTDJamdD+mJeigxbJ2QRIDj/s/JOt6aBNzdYbrxYW4MhTbVSmkzLP3TtIxizaUPQO6xPxc3S4gWBWlipBSXOnFljRKxHHEYrIHiTFhr+QlFBhY1KrDhnR2o4V9AJnKcPbRm+EKHhXU=</DQ><InverseQ>noVvFGuJ5wULywl9vBy6LZ0YVQE0CD4O3QSVgSLLMvyARe4YtLHP5rQFUp4Be9/M4X6kLNZYJ6jxDb6yxzIH9TLp7G1yz7hfTCiLZUqMGYzROY6SWJglIM/rgIyyfAPtsEL38wvj2GpsR0NhjUJhX6rb5w3Un6bw86vyX8FE1jA=</InverseQ><D>kYgzpGEWGFgGqgN0mZzabzUt2aJVahWXxSI1UOWDZcAiVfg5DYHWQ4j70+uoGgELKPjey6Cy8P9UQlqFiRdZ7GPrq0QLvCkL4KspoeyDNKBbKuLjIwNU2xT4KRveIm4+Nu98R8trkp84mOLVTsfztPE0CP1dSu+rt3tsQo1a0Jo3JMgflQfSFuL+AzFtdHZrI9fL48nKdxI8ZuLEHrEJOBhs8zIagi7Cfthxsle3CIhZD+CmrOqMPBwJcEuwi8DKkuCZgaiSw9ShAH3dg7Xiny8C8z5VWnJN/oBR2u8neJVcNSSkc7g0XlljcUxR8gq0CiEVcYnNpY9tUbBAQf0FwQ==</D></RSAKeyValue>"
        };
        #endregion

        #region Public
        /// <summary>
        /// The side this build of the library belongs to.
        /// </summary>
        public static string WhatsMySide()
        {
            return "Server";
        }
        #endregion
    }
}

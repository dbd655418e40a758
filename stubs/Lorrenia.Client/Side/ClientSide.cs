// Stand-in for the maker's cipher library (Lorrenia.CipherLibrary), client-side part of
// CommonCipher: only the client build (stubs/Lorrenia.Client/Lorrenia.Client.csproj) compiles this
// file. It answers "Client" and holds the private halves of the RSA pairs C (see
// ../Lorrenia/CipherLibrary/CommonCipher.cs).
using System.Collections.Generic;

namespace Lorrenia.CipherLibrary.CryptoApiWrapper
{
    public static partial class CommonCipher
    {
        #region Private
        /// <summary>
        /// The client encrypts requests with the public halves of the pairs S.
        /// </summary>
        private static Dictionary<byte, string> PeerPublicKeys
        {
            get { return ServerPairPublicKeys; }
        }

        /// <summary>
        /// Private halves of the pairs C: the client decrypts replies with them.
        /// </summary>
        private static readonly Dictionary<byte, string> OwnPrivateKeys = new Dictionary<byte, string>
        {
            [1] = "<RSAKeyValue><Modulus>vUSWp6qcyZveHAZdQDpUzSLdsCnOADIeSQ3fGSlIUJWmNlAlgPi/bkBMDa+VXq8BUzAlWX5StJORjADakb+KJfcgKRdgZaym/tVpOa7cL6WZeLHOmet0IO23DszeaIBx3Im8cjyVpNXBrb8WaPdhinmouoDfbswbtdzQ9tDUSlP5HFpweuSuz579bzh1EcOS0Gv7FT8+AVfkHP4OjlScptdhmThcuTvLn+zmD6FB/vsNjOuEND1l1ml9A9iC4vWSGxEcXZjtn1Dr/hfWckStX1LCX9F8jY4dTnkdEMzawUsj68krZhCVBk7xA7WmnbbKTEHE6N0Vsup37pkN5/kd8Q==</Modulus><Exponent>AQAB</Exponent><P>yJrivyoqt6+RyN/BfG/5R5WcBpAbxwG897nQHZMQO9jGgUN5+tIJoSB01erTSwKHIsHlyCzfXs8y18J4g2cl7r7Vo+BVClJ7HM5m8uirFgDwN14hecd3PxOhDy3Qze9KpF3j7z7g4u9VooHGsJJgxXrp5M5/2yeQeADyPes31h8=</P><Q>8YhDhZ7w3WWjpLydHg6V4BfX9TVOoQO3RYnVkV58+iDgR7KmlfstxRkPLYJCFfG1GPZz3jQaaOwZkTZjhV79TtMVxNNjl4hleZuDsSQhMoA9tB/ESni1KGtTm0S76WBdYAjE9VvlUdd1wJAPXbxEiji+kQMjgyeBc9LL12hK6e8=</Q><DP>ABnb3V7HELqc5y39qfNge8G+h15RNUNx9en5CdrGGlGcn/oJuK+cY6Fhja4FlzcUHFdep0AmiKSwEN2/M8m8gidEckWtpUivWS9da+fkFim/9Tct6yLHk5eN8DUEsuXY8sY9VCSC9npKX7+S+wnH1LGgJoZYGCMn9neBp7hTmd8=</DP><DQ>5IqHOZxXVWajHXHLSXGLp2toUQGL0RdvB0GQ7+h0YUlSbwVAU5JEkMdRcUJbvd/j+CbbJFow0y70Uk8ghEaJcViStJdBGVVaj2LzjV4ee2aU/CdC2SS2ZfSIO9ch54XjVMd3dqLprjMtnHOz1oIaaJ+g0h4iMCvlde70KnLoz8k=</DQ><InverseQ>bLlTnUonbHiSY9eFiGpS6+6JOxnwRbJD0il34k8meTibRWzgw041U/54SRbP9A5gqHKCXdy9GMJjj8xbmhG7/hvjZCsFZVe0pyF02nosp00h7CWD+GOZEis6eE7R6bkpryXp8eWze4t1QHcr0svXNBQBWbkzFyUHP4J1uhJKnXY=</InverseQ><D>kqxopB7Pyl2ETuuPsIqD1UVDz5VWE0jDt5GMZw9a/zg5yrVpmv0qPOKPDbwYYXv15uXUy/ndVhtWG809lN1+zdUpky6Ogby+3ZW9KfqcoEARIzuIBDg3kp0l085oPUvs8R+8bjsNLOSKZ39Ceq3bZVjKrV3ZyR9cCh/JwLwtCDucmbsYcXqK+a98ycYSYSmqLTtLHC6wdbgCQUT/M5xDscuLPjjey1TM0ARQPe9wwscGDVnNMj+gcxqhwbHPYC6PXIlfJjKwBNeZOm+cMo6OfKjH7eSiuzURlHPr7z99OD9V2fEda8WDuTTV969zdTLycve8Fx+fQz05tkYjhcoFEQ==</D></RSAKeyValue>",
            [2] = "<RSAKeyValue><Modulus>h+8tx8YqUmXhg1FSgVKTja7szxRNCs0F1V8674aZPBA83pKRLFLVMCH2jIfXtBUM0TfQG1et36j1MXN4F2pJOG/cXQRSqJC8gyFFc+0D7Cs7mtQk+UaJAyYfbZfqZSS8aeL9AgHoMbL9IOiTlfyNZn4/xwR6qGxbenmeMdPOU34SoGN0ittulCQiSZ1RQqQ2/bRUWSioGyV/YgL5Rk9GYmIw9t8GxagHh7zQ55k8UOoSkYXQW2w2LRYcK3jwJdmMaySrNeKvSrlTuAECLvwW/p+pluZMKDEccgHlbGMp2gSNgfVjwXPLDMEgg1CIoAcAWYPVdgp3yGhZnCbiVWpa+Q==</Modulus><Exponent>AQAB</Exponent><P>mZ4ccff78prHrAzbFVYSXPXc8joMQbW3r4VL3RZolylp0J3qA3nw3gCdSWqr8A/IG9RgpqJZV1lkCavCt0+3BjtID97dFR3rTbP6ONzTh6LJfK2xbT1n+lrnhoSEU/wQ3PR+jbxQ4O1INw1BF/mq7rZLqOL1y+lRVabkcO57540=</P><Q>4of6dD7bYvxavW+dq+xzcICrnOGRI1Q7LsoxVYUon2wS28Qty9PeQ149M3+uYLPd4y9aITbZRkMWImL9FCIm5dwYy9eST1f6NJPV8ICqyr+rqLetz7+PN1k9xJanvfyAJwH8iawQlgrxddoQd3igmCW7TQc62OqFc6Q7VriNoB0=</Q><DP>MIXV3FYFektTuM/Sv/mREVYD9WtKhdL9c266WNqELQNCzkejLHfvEmDFTfRo3QpPHiNGaDwt1j6BL+DWP4rpeAlvqLuvv8TUl5W6+w0dr+FGnaBLxAK6fkUKjt364oBjXzfHZcPPFE0/G0yPfCA70u04Ft+h3kgTjeeKjvV1o90=</DP><DQ>CMXPUzUj9d9j/DYYWxIbHl49RyQNJNscN6Go63Dus83RpSUhyOT5lI5PvHDTZfdRPn0U9nhTTb9HWimPN3pjGz+8zhgZGG2FyQd4n4m8E4H8udnzJzp552DTXYugD2F57QjMqOA6/DSMSU4amSXYwkujx0XiZ4gdhu7zRVZ8VZk=</DQ><InverseQ>Ve56aRshh7AjmFUUPLezTx1p8Keo0Y/BfNrwPQYF91f0vBJ18YCqs3m26310Pzjy349B7qc0dmIvKg1tvgOql1Br/9uLI62A4f8FHUloInFKdRwNeMPhW+eQyaU/mavdwEoX6rjwdDoKp2kQ8IlZdN3qI8zdItsBFBFiyuwmdWA=</InverseQ><D>LKtMP/m+rpUMJjrzAcxA8K4q42Gob4QwBo3ksBFrCXHMjtdbHVWa+NYwTr3VBDhmndnZaSLG4FiFOlrXe9pRdVpM78Qb5YiqaezlBdM9Fr6eN6K/A6tKGt7MNRdWzyXjRGhy+9Xkl3BZ/hZvaTo0vRl/m8a9B9uTtAuDEJypkIXAbS/7FWDDVWDbeY4qQ9+6jdC0YCUDRQN+KrgLMNCEILDLgJh2gcuk1oqJTw7+GM3mHxI5GZITsHGN1eKBTSPC68PMy/T3AjkY+eUTWsQZd7gA+MWJFotRuFJl44pXLp7o9AycSijbuGNKelivSXfx1GrUiwBpcjTjV70d52+qAQ==</D></RSAKeyValue>",
            [3] = "<RSAKeyValue><Modulus>kVSIiWGchogdClMQNtlgGyISVh2GfycvYwdamYUJh5OrpxjC+yxjs23n5DgaTh33M0NdJ9d7PALoE0eS2Ew5StCf5rDb+F/DVpy318lUmzKDyAFs/xoJWH/X6X2fwcQg92wr6Rww/DCzsNOW9hurVtq8Lf0TIuW7WG3lKXVebJhwcKz9PC51AJb7qAwQRpEB5/qqKCy1MhtftnUmRhEPK6PueGcw9TehOYoCqKkUfxw1O6nQpja3PkdEvE8TbsvrZ4FS2QFaH+a92Yanmmf8znn5eZN0Ul/uGV7XupmouaHUWI6LTt7WNlVkckoYYF9w9RfIGIzjVpdMZArcjDPViQ==</Modulus><Exponent>AQAB</Exponent><P>rF/bFCr82HB3T7RelwW0CVVLfaluS+XOhHD6LfZNWWImjiPBu3pyRv4sRLtxzOm3aVxAJw+TIxAHhVpyQJEkUnhkH2oKp84iXndXWJzaEwMPFjv9GADVSv/nLWdUtfHh4HUfy7NJW8fQYLyLX3WY9f1qKmZtCi95zYiBIQQBAh0=</P><Q>19XnXo5YgkUB3H3/g1cQMvTOXQKpp8IvVhccRFXxvP31i+5FJ8MioLhR9mdMC2Y28S8+0OQ8KiIjronSootss8aQBUnMLcXY9ZQu2uYaZITr6Q/PjrXQiVVH1OD7ZBrHthBBWkDvVM21pI6vAnWsD5Kde1EvOLutcxVCl7whhV0=</Q><DP>l93sGpy1H8wWkjaLj+sKb56iYBhCgMP7a1xOTuhNxY5gAaMnMJH01O9i+TtcS/kuCrmoG8HxFFcvCSJivtghdDd1nufCc419YlUqs3ud9loflKtNlTRGt0k22B3N2G8/Xo5ScRmIbEBjKpdzA6uMFE4slyaesvaZDahSfFAWw1E=</DP><DQ>R0BbIBD30RF82tBRgIdGVrwQQA43+aSWQeJhN4HzysM/w1EGTWkSzmHq1OAm74Bv1NEW+JjP78zTYLQo7/X9DaAYPVaua9HrnK6thR//SH3E72yDxYXp8NxRWUpoUxSwJz9Yg7X6DFHYjBl6VuKHyaBKEsKrRxxV1y8Gi9bUbhU=</DQ><InverseQ>gATuM/K/Lr43uSP4aoN7N4Xcc6X9R5PLhO4FxSDXwwCrfznbHuV53N9WXbU3UmfopLinS7wcA0StjixEGYVgDOdXxGDwBTqiFHRqft8i0o5tRHKBjqm7Cw8cl4dw8WveUgPLw9ppeCCkHFvPOnPcXK7PIxpbgJLXTfvgQ/+w2+Q=</InverseQ><D>iCSaq6gni9fi7JMXs2o7n+9xIf8SyfcZazmuY/a/EKUDvstxjP7uf15MR/1OlzN3KizHDdXM+lD2u2jnZX0yhqWdxeyUhL6hLXguuRVADwtpbGn5g5kOfDt3NqKakFh9UYuiLwRb10SAcPwmhXMyNXE/rA1SafSwZoy8ivQKest/jUm+bAmZmhjZCjLnFhjgX6AEfwaqsAorg17wVu2elnwuO6Gn7ImiI+NbDFdrz/6yySm6SpaaP7HjDZ+t2LqXhj+LpQGJndHxEixWlMmBZqL5Fv0QC/xwutrcp+3EnMEImdYDBsJyqYzaZKtRj64qQUi2C/4fKcaTITHvlPH5IQ==</D></RSAKeyValue>",
            [4] = "<RSAKeyValue><Modulus>vsF+s7I7TSdq6SwAV9/frHkzxWkSKQv03if2hWzENeYslL9wDl1dHZGT47sFmN9hxGyObRobvvR9m6V7pTLmYGGlafZhQEiePc2EwX5X5GOw5fcNlvVcShVfdY0TvgskEIXHUdEH0sxHfECHl3094XS19LQLjINaKO4Jx8Fj5kcQXKutwkDWNQygLfZ94QW1nCLmr5p1Utd7Kx0VffDri2/OuNW4rCJghZ0nOLn88/IQ8/7DGcFTr+30GAW5imQTLlMAHEVD42W4wyKNa2Lmqd+Sgpsq1W+WpMfbkvrEaRTIbPU0q7ZxjIOlXsrMY0RtMsunFfSMaqEdhLQGDSwu1Q==</Modulus><Exponent>AQAB</Exponent><P>ySsfYJNkVo1zIXg0dip6j6HlY60rQjMo4fRZSTRvAW/m510Svft6bVVmPZsJC0W/d/bpqb10TTHC/ivMHLyxvae+K+Gn61SJDJnCSu3eRysUGBWtlX3pIxr4MJqdCZig+EbqALO7+VC+Z2COnIqeBwdyktLnHYgMkz/xSl9MohU=</P><Q>8r/QiBtJjQHNXTyZQKXySZPgNref8kOWMYzCwD2fKfx8tW+q1fldR8RUbf7vGqusgjlkq8RpMGuAqfe6n5JvEKqe5Vu1566Zs1KM73ZaSMaRWT1U4EBIM7oQMqUIw7yZIxvfIoBHHBnHazQ9XFJwh9WgvXtC2dF+lij87bL2ScE=</Q><DP>Wbzt01QMt3uD91M6+9d5MueCf5N5L5/IxfsNdVV5i0eS1nSzbqJm+6zT3flx8GBdyDMSCxEjd2gSVvXMqKkYFMVmVQbltFnShRd2D5zKwi6aWSAafgxb2rgmLPBbyzMV44smycdjvBTjyxPMqlI/ql0NJCgGxyqwiWNFzOp0Mf0=</DP><DQ>5F/A98t0Lsx7QDQ6ma+FeeM9FT07pNgg/QzIS8Otcfqv+KHNvvCS6WmzZKhqmlTYPstwAokNzRfWPBFr6aQCCVP7mRvmzshcoXAQV1ipJ75oD+S7bR4Mz11Ez+CjlkJgb79Q9Uxpme5GxnynHawRYjmAt8K26eVFik+VZKrxOgE=</DQ><InverseQ>AgIxAbcjTQDUx5AUz6A6ZgpNjQk8+w6jorRgEmNZSPQMsqWSzJjQjxD9SeeG5X4NcTO4lOGI3qzb+I36RhotiH0MXD7yrFxA81KgCFCKPmQBVZB6/do3pk+6HOJLq0FF+2PxfrvK+E8ExRZTD6VDWuo3fZ9+gY9QKSVGHcYsaXY=</InverseQ><D>L/2uSrdEhByuoQsY6wK/2zyC8d+FWh5P9LRJKTg8BPNrs+CV6IdErfO6KUkcF2HbzvcgvgIbiOcp0sbHXMB5hTYLz6TUwr+CUDosdCG9KxCJqNGG8bu5BEpsQb7EgMN8x0tg4gyc00PhmDkD4/D2aIpcXLwPS8KgJDv+6eqVn5FBtXtwEYSe12eL5FeF/X73tCk00H1j6/uX2QV6amMZwrXmuWc5lYOLrRDF2SMbXN8vSvxQFi6T5Q5DHbf1Lbu2z0AIYLwJgeJXiHSSJvNX7fFx9++LX9WhaDrbott1beFON4juvBa7zzF0nq0lulZDIX3HF2y4JBxJ1dLmB4I4AQ==</D></RSAKeyValue>"
        };
        #endregion

        #region Public
        /// <summary>
        /// The side this build of the library belongs to.
        /// </summary>
        public static string WhatsMySide()
        {
            return "Client";
        }
        #endregion
    }
}

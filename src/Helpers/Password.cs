/*
 * Hashes a password with PBKDF2 using SHA-256, 100000 iterations and a random 16-byte salt, which
 * gives a 32-byte hash. Salt and hash are kept as Base64 strings. Verify derives again with the
 * stored salt and compares the bytes in fixed time. CalculateMD5Hash is separate and returns the
 * MD5 of the UTF-8 text as 32 upper-case hex digits.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SoltaRia.GooPatient.Helpers
{
    public class Password
    {
        private const int Iterations = 100000;

        public Password(char[] password)
        {
            var salt = RandomNumberGenerator.GetBytes(16);
            Salt = Convert.ToBase64String(salt);
            Hash = Convert.ToBase64String(Derive(password, salt));
        }

        /// <summary>
        /// This rebuilds a stored pair without checking it. Verify throws FormatException if either
        /// string is not valid Base64.
        /// </summary>
        public Password(string salt, string hash)
        {
            Salt = salt;
            Hash = hash;
        }

        public string Hash { get; }

        public string Salt { get; }

        public bool Verify(char[] password)
        {
            return CryptographicOperations.FixedTimeEquals(Derive(password, Convert.FromBase64String(Salt)), Convert.FromBase64String(Hash));
        }

        private static byte[] Derive(char[] password, byte[] salt)
        {
            return Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, 32);
        }

        public static string CalculateMD5Hash(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}

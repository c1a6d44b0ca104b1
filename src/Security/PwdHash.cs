/*
 * Turns a password into Base64 text of the SHA-1 hash of its UTF-8 bytes, so equal passwords
 * always give the same 28-character string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace FO.Security
{
    public static class PwdHash
    {
        public static string GetHash(string pwd)
        {
            byte[] data = _toByteArray(pwd);
            var hash = _calculateHash(data);
            return Convert.ToBase64String(hash);
        }

        static byte[] _calculateHash(byte[] data)
        {
            return new SHA1CryptoServiceProvider().ComputeHash(data);
        }

        static byte[] _toByteArray(string s)
        {
            return Encoding.UTF8.GetBytes(s);
        }
    }
}

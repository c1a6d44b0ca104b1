/*
 * Encrypts text with AES into a Base64 string and decrypts it back, with both directions sharing
 * one fixed IV and key held in static fields. Text becomes UTF-16 bytes before encryption and is
 * read back as UTF-16 after, with PKCS7 padding on both sides. Each direction writes through a
 * CryptoStream into a memory stream and reads the buffer only after the crypto stream is closed.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace FO.Utility
{
    public static class AesCrypter
    {
        // do not change random numbers at all, these numbers are shared across all machines...

        static readonly byte[] _iv = new byte[] { 0xE4, 0x22, 0x30, 0xA6, 0x8A, 0x92, 0x08, 0x0B, 0x28, 0x00, 0xDE, 0x43, 0x41, 0x35, 0xFF, 0x00 };

        // placeholder: supply the shared 256-bit key
        static readonly byte[] _ky = new byte[32];

        private static byte[] EncryptToBytes(string plainText)
        {
            byte[] encrypted = null;
            using (SymmetricAlgorithm algorithm = new AesManaged())
            {
                algorithm.Padding = PaddingMode.PKCS7;
                algorithm.IV = _iv;
                algorithm.Key = _ky;
                // Key and IV must match on both sides; changing either makes strings encrypted
                // earlier fail to decrypt.
                ICryptoTransform encryptor = algorithm.CreateEncryptor(algorithm.Key, algorithm.IV);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Closing the crypto stream flushes the final padded block. For example, "AB"
                    // is 4 UTF-16 bytes, padded by 12 to one 16-byte block, while input of exactly
                    // 16 bytes grows to 32.
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        byte[] plains = Encoding.Unicode.GetBytes(plainText);
                        cryptoStream.Write(plains, 0, plains.Length);
                    }

                    // ToArray still works after the memory stream was closed along with the crypto
                    // stream.
                    encrypted = memoryStream.ToArray();
                }
            }

            return encrypted;
        }

        /// <summary>
        /// Desifruje obsah zadaneho pole bytu.
        /// </summary>
        /// <param name="data">Data k desifrovani.</param>
        /// <returns>Desifrovany text.</returns>
        public static string DecryptToString(byte[] data)
        {
            string plain = string.Empty;
            using (SymmetricAlgorithm algorithm = new AesManaged())
            {
                algorithm.Padding = PaddingMode.PKCS7;
                algorithm.IV = _iv;
                algorithm.Key = _ky;
                ICryptoTransform decryptor = algorithm.CreateDecryptor(algorithm.Key, algorithm.IV);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Data of the wrong length, or usually data from another key, fails the
                    // padding check and throws when the crypto stream closes.
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(data, 0, data.Length);
                    }

                    byte[] plains = memoryStream.ToArray();
                    // Must use the same UTF-16 encoding as the encrypt side, or the text comes
                    // back garbled.
                    plain = Encoding.Unicode.GetString(plains);
                }
            }

            return plain;
        }

        /// <summary>
        /// Zasifruje zadany retezec.
        /// </summary>
        /// <param name="plainText">Retezec k zasifrovani.</param>
        /// <returns>Zasifrovany obsah v retezci typu base64.</returns>
        public static string EncryptToBase64String(string plainText)
        {
            var data = EncryptToBytes(plainText);
            return Convert.ToBase64String(data, Base64FormattingOptions.None);
        }

        /// <summary>
        /// Desifruje obsah zadaneho retezce typu Base64.
        /// </summary>
        /// <param name="base64String">Retezec se zakodovanymi daty k desifrovani.</param>
        /// <returns>Desifrovany text.</returns>
        public static string DecryptBase64String(string base64String)
        {
            // Input that is not valid Base64 throws FormatException before any decryption.
            var data = Convert.FromBase64String(base64String);
            return DecryptToString(data);
        }

    }
}

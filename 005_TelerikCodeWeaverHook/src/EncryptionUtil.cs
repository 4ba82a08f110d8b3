/*
 * Turns strings into Base64 ciphertext and back with a symmetric cipher. EncryptionUtil's two
 * static methods each build a DES-backed StringEncryption, make one call with the desKey field,
 * then dispose it, so nothing is shared between calls. StringEncryption fits the key string to the
 * algorithm's legal size, uses the resulting bytes as both key and IV, and streams data through a
 * CryptoStream. Both directions catch any exception and return an empty string, so a caller cannot
 * tell a failure from an empty value.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Telerik.CodeWeaver.Hook
{
    internal static class EncryptionUtil
    {
        private static readonly string desKey = @"PLACEHOLDER_ENCRYPTION_KEY";

        internal static string Decrypt(string encryptedValue)
        {
            using (var decryptor = new StringEncryption(StringEncryption.StringEncryptionMethod.DES))
            {
                return decryptor.Decrypt(encryptedValue, desKey);
            }
        }

        internal static string Encrypt(string settingValue)
        {
            using (var encryptor = new StringEncryption(StringEncryption.StringEncryptionMethod.DES))
            {
                return encryptor.Encrypt(settingValue, desKey);
            }
        }

        private sealed class StringEncryption : IDisposable
        {
            public StringEncryption(StringEncryptionMethod method)
            {
                switch (method)
                {
                    case StringEncryptionMethod.DES:
                        this.myCryptoService = new DESCryptoServiceProvider();
                        break;
                    case StringEncryptionMethod.RC2:
                        this.myCryptoService = new RC2CryptoServiceProvider();
                        break;
                    case StringEncryptionMethod.Rijndael:
                        this.myCryptoService = new RijndaelManaged();
                        break;
                }
            }

            internal StringEncryption(SymmetricAlgorithm serviceProvider)
            {
                this.myCryptoService = serviceProvider;
            }

            internal string Decrypt(string source, string key)
            {
                // A null source throws here, because this check sits outside the try block; an
                // empty source returns at once without touching the cipher.
                if (source.Length == 0)
                {
                    return string.Empty;
                }

                try
                {
                    byte[] inputByteArray = System.Convert.FromBase64String(source);
                    // Encrypt trims trailing zero bytes off its output, so the decoded ciphertext
                    // may not be a whole number of 8-byte blocks; zero bytes are appended to round
                    // it up. Example: 13 decoded bytes give 8 * (13 / 8) + 8 = 16, so three zeros
                    // are added.
                    if (inputByteArray.Length % 8 != 0)
                    {
                        byte[] extendedByteArray = new byte[8 * (inputByteArray.Length / 8) + 8];
                        Array.Copy(inputByteArray, extendedByteArray, inputByteArray.Length);

                        inputByteArray = extendedByteArray;
                    }

                    MemoryStream memstream = new MemoryStream(
                        inputByteArray, 0, inputByteArray.Length);

                    byte[] key1 = this.GetLegalKey(key);
                    this.myCryptoService.Key = key1;
                    // Encrypt sets Key and IV from the same derived bytes, so both sides must use
                    // the same key string for the round trip to work.
                    this.myCryptoService.IV = key1;

                    ICryptoTransform encoder = this.myCryptoService.CreateDecryptor();

                    CryptoStream cstream = new CryptoStream(
                        memstream, encoder, CryptoStreamMode.Read);

                    return new StreamReader(cstream).ReadToEnd();
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }

            public void Dispose()
            {
                if (this.myCryptoService != null)
                {
                    this.myCryptoService.Dispose();
                }
            }

            internal string Encrypt(string source, string key)
            {
                try
                {
                    byte[] inputByteArray = Encoding.UTF8.GetBytes(source);

                    MemoryStream memstream = new MemoryStream();

                    byte[] key1 = this.GetLegalKey(key);
                    this.myCryptoService.Key = key1;
                    this.myCryptoService.IV = key1;

                    ICryptoTransform encoder = this.myCryptoService.CreateEncryptor();

                    CryptoStream cstream = new CryptoStream(
                        memstream, encoder, CryptoStreamMode.Write);

                    cstream.Write(inputByteArray, 0, inputByteArray.Length);
                    cstream.FlushFinalBlock();

                    // GetBuffer returns the stream's whole internal array, which can be longer
                    // than the bytes written, with zeros past the end. The loop walks back to the
                    // last non-zero byte, and i + 1 bytes are encoded. If every byte is zero, i
                    // ends at -1 and the result is an empty string.
                    byte[] ret = memstream.GetBuffer();
                    int i = ret.Length - 1;
                    for (; i >= 0; i--)
                    {
                        if (ret[i] != 0)
                        {
                            break;
                        }
                    }

                    return System.Convert.ToBase64String(ret, 0, i + 1);
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Reads only the first LegalKeySizes entry and counts 8 bits per character. Characters
            /// are dropped from the end while the key is too long, and spaces are appended while it
            /// is too short. For DES, whose legal size is 64 bits, a 10-character key keeps its
            /// first 8 characters and a 5-character key gains 3 spaces.
            /// </summary>
            private byte[] GetLegalKey(string key)
            {
                if (this.myCryptoService.LegalKeySizes.Length > 0)
                {
                    KeySizes keySizes = this.myCryptoService.LegalKeySizes[0];
                    while (key.Length * 8 > keySizes.MaxSize)
                    {
                        key = key.Remove(key.Length - 1, 1);
                    }

                    while (key.Length * 8 < keySizes.MinSize)
                    {
                        key += ' ';
                    }
                }

                return Encoding.UTF8.GetBytes(key);
            }

            private SymmetricAlgorithm myCryptoService;

            public enum StringEncryptionMethod
            {
                DES,
                RC2,
                Rijndael
            }
        }
    }
}

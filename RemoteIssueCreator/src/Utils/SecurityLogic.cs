/*
 * Encrypts and decrypts bytes and UTF-8 text with Rijndael set to a 256-bit block and key, and
 * produces random keys and IVs. The string methods wrap the stream methods: text is UTF-8 encoded,
 * and keys, IVs and ciphertext travel as Base64. The same key and IV must be used on both sides.
 * GetUniqueKey binds a key to the current machine name and application folder by XOR-ing in their
 * MD5 hashes.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.IO.Compression;
using Newtonsoft.Json;

namespace RemoteIssueCreator.Utils
{
    static class SecurityLogic
    {
        public const string ClientKey = "<CLIENT_KEY_BASE64>";
        public const string ClientIv = "<CLIENT_IV_BASE64>";
        /// <summary>
        /// The key repeats over the input through i % key.Length. With a 16-byte key and 32-byte
        /// input, input[17] is combined with key[1]. The output always has the input's length, so
        /// empty input gives an empty array. An empty key with non-empty input throws
        /// DivideByZeroException.
        /// </summary>
        public static byte[] XorIt(byte[] key, byte[] input)
        {
            var output = new byte[input.Length];
            for (var i = 0; i < input.Length; ++i) output[i] = (byte)(input[i] ^ key[i % key.Length]);
            return output;
        }
        /// <summary>
        /// Round-trips with the string overload of DecryptString when given the same Base64 key and
        /// IV.
        /// </summary>
        public static string EncryptString(string text, string key, string iv)
        {
            return Convert.ToBase64String(EncryptStream(new MemoryStream(Encoding.UTF8.GetBytes(text)), 
                Convert.FromBase64String(key), Convert.FromBase64String(iv)));
        }
        /// <summary>
        /// Reads the source from its current position to its end. The key and IV must match the
        /// 256-bit sizes set below, which means 32 bytes each; the Key and IV setters reject other
        /// lengths with CryptographicException.
        /// </summary>
        public static byte[] EncryptStream(Stream stream, byte[] key, byte[] iv)
        {
            if (key == null || key.Length == 0) throw new ArgumentNullException(nameof(key));
            if (iv == null || iv.Length == 0) throw new ArgumentNullException(nameof(iv));
            using (var rijAlg = new RijndaelManaged())
            {
                rijAlg.BlockSize = 256;
                rijAlg.FeedbackSize = 256;
                rijAlg.KeySize = 256;
                rijAlg.Key = key;
                rijAlg.IV = iv;
                var encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        stream.CopyTo(csEncrypt);
                        // Writes the padded last block into msEncrypt; without it, ToArray would
                        // miss the final block.
                        csEncrypt.FlushFinalBlock();
                        return msEncrypt.ToArray();
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for a null or zero-length stream, so the stream must support Length.
        /// Disposing the CryptoStream also disposes cipher_stream, so callers cannot reuse it
        /// afterwards.
        /// </summary>
        public static byte[] DecryptStream(Stream cipher_stream, byte[] key, byte[] iv)
        {
            if (cipher_stream == null || cipher_stream.Length <= 0) return null;
            if (key == null || key.Length == 0) throw new ArgumentNullException(nameof(key));
            if (iv == null || iv.Length == 0) throw new ArgumentNullException(nameof(iv));
            using (var rijAlg = new RijndaelManaged())
            {
                rijAlg.BlockSize = 256;
                rijAlg.FeedbackSize = 256;
                rijAlg.KeySize = 256;
                rijAlg.Key = key;
                rijAlg.IV = iv;
                var decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);
                using (var csDecrypt = new CryptoStream(cipher_stream, decryptor, CryptoStreamMode.Read))
                {
                    using (var memory_stream = new MemoryStream())
                    {
                        csDecrypt.CopyTo(memory_stream);
                        return memory_stream.ToArray();
                    }
                }
            }
        }
        /// <summary>
        /// Decodes the Base64 key and IV and delegates to the byte-array overload.
        /// </summary>
        public static string DecryptString(string cipher_text, string key, string iv)
        {
            return DecryptString(cipher_text, Convert.FromBase64String(key), Convert.FromBase64String(iv));
        }
        /// <summary>
        /// Returns null for null or empty ciphertext. The ciphertext must be Base64. A wrong key or
        /// IV normally surfaces as a CryptographicException from padding removal during reading.
        /// </summary>
        public static string DecryptString(string cipher_text, byte[] key, byte[] iv)
        {
            if (cipher_text == null || cipher_text.Length <= 0) return null;
            if (key == null || key.Length == 0) throw new ArgumentNullException(nameof(key));
            if (iv == null || iv.Length == 0) throw new ArgumentNullException(nameof(iv));
            string plain_text;
            using (var rijAlg = new RijndaelManaged())
            {
                rijAlg.BlockSize = 256;
                rijAlg.FeedbackSize = 256;
                rijAlg.KeySize = 256;
                rijAlg.Key = key;
                rijAlg.IV = iv;
                var decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);
                using (var msDecrypt = new MemoryStream(Convert.FromBase64String(cipher_text)))
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (var srDecrypt = new StreamReader(csDecrypt)) plain_text = srDecrypt.ReadToEnd();
            }
            return plain_text;
        }
        /// <summary>
        /// Returns a random key sized to a fresh instance's default KeySize of 256 bits, which is
        /// 32 bytes.
        /// </summary>
        public static byte[] GenerateKey()
        {
            using (var rijAlg = new RijndaelManaged())
            {
                rijAlg.GenerateKey();
                return rijAlg.Key;
            }
        }
        /// <summary>
        /// XORs the MD5 hash of the machine name and then of the application base directory into
        /// the key. Because the 16-byte hash repeats, bytes 0 and 16 of a 32-byte key receive the
        /// same hash byte. XOR undoes itself, so calling this again on the same machine and folder
        /// restores the original key.
        /// </summary>
        public static byte[] GetUniqueKey(byte[] key)
        {
            var app_root =new DirectoryInfo( AppDomain.CurrentDomain.BaseDirectory);
            using (var md5_hasher = MD5.Create())
            {
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(Environment.MachineName)))
                    key = XorIt(md5_hasher.ComputeHash(ms), key);
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(app_root.FullName)))
                    key = XorIt(md5_hasher.ComputeHash(ms), key);
            }
            return key;
        }
        /// <summary>
        /// Returns random IV bytes whose length follows the block size of this fresh instance,
        /// which is left at its default.
        /// </summary>
        public static byte[] GenerateIv()
        {
            using (var rijAlg = new RijndaelManaged())
            {
                rijAlg.GenerateIV();
                return rijAlg.IV;
            }
        }
    }
}

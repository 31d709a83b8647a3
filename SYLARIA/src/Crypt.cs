using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace SYLARIA
{
    /// <summary>
    /// Defines methods for encrypting and decrypting data
    /// </summary>
    public sealed class Crypt
    {
        #region Encryption/decryption

        /// <summary>
        /// Encrypts given text using Rijndael algorithm (using password and a random salt to make result different every time)
        /// </summary>
        /// <param name="text">Text which has to be encrypted</param>
        /// <param name="password">Password used for data encryption</param>
        /// <returns>Returns encrypted text</returns>
        public static string Encrypt(string text, string password)
        {
            // Convert string to byte array, encrypt byte arrays
            return Convert.ToBase64String(TransformData(
                Encoding.Unicode.GetBytes(text), password, CryptDirection.Encrypt));
        }

        /// <summary>
        /// Decrypts given text using Rijndael algorithm (using password and the salt stored with the text)
        /// </summary>
        /// <param name="text">Text which has to be decrypted</param>
        /// <param name="password">Password used for data decryption</param>
        /// <returns>Returns decrypted text</returns>
        public static string Decrypt(string text, string password)
        {
            // Decrypt byte array, convert decrypted to string
            byte[] data = TransformData(
                Convert.FromBase64String(text), password, CryptDirection.Decrypt);
            return Encoding.Unicode.GetString(data);
        }

        /// <summary>
        /// Encrypts given data using Rijndael algorithm with password based Key and IV
        /// </summary>
        /// <param name="text">Data which has to be encrypted</param>
        /// <param name="password">Password used for encryption</param>
        /// <returns>Returns encrypted data</returns>
        public static byte[] Encrypt(byte[] data, string password)
        {
            return TransformData(data, password, CryptDirection.Encrypt);
        }

        /// <summary>
        /// Decrypts given data using Rijndael algorithm with password based Key and IV
        /// </summary>
        /// <param name="text">Data which has to be decrypted</param>
        /// <param name="password">Password used for decryption</param>
        /// <returns>Returns decrypted data</returns>
        public static byte[] Decrypt(byte[] data, string password)
        {
            return TransformData(data, password, CryptDirection.Decrypt);
        }

        /// <summary>
        /// Encrypts given file using Rijndael algorithm with password based Key and IV
        /// </summary>
        /// <param name="sourcePath">Path to file which has to be encrypted</param>
        /// <param name="targetPath">Path to file where encrypted data has to be written</param>
        /// <param name="password">Password used for encryption</param>
        public static void EncryptFile(string sourcePath, string targetPath, string password)
        {
            TransformFile(sourcePath, targetPath, password, CryptDirection.Encrypt);
        }

        /// <summary>
        /// Decrypts given file using Rijndael algorithm with password based Key and IV
        /// </summary>
        /// <param name="sourcePath">Path to file which has to be decrypted</param>
        /// <param name="targetPath">Path to file where decrypted data has to be written</param>
        /// <param name="password">Password used for decrypted</param>
        public static void DecryptFile(string sourcePath, string targetPath, string password)
        {
            TransformFile(sourcePath, targetPath, password, CryptDirection.Decrypt);
        }

        #endregion

        #region Signing (Digital signature)

        /// <summary>
        /// Computes hash value of specified string
        /// </summary>
        /// <param name="text">String which has to be hashed</param>
        /// <returns>Returns hash value of string</returns>
        public static string ComputeHash(string text)
        {
            // MD5 hash
            string hash = Convert.ToBase64String(ComputeHash(Encoding.Unicode.GetBytes(text)));
            // Set B64 encoding
            hash = Convert.ToBase64String(Encoding.ASCII.GetBytes(hash));

            return hash;
        }

        /// <summary>
        /// Computes hash value of specified data
        /// </summary>
        /// <param name="data">Data which has to be hashed</param>
        /// <returns>Returns hash value of data</returns>
        public static byte[] ComputeHash(byte[] data)
        {
            MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
            return provider.ComputeHash(data);
        }

        /// <summary>
        /// Signs specified message using specified key container
        /// </summary>
        /// <param name="text">Message that has to be signed</param>
        /// <param name="keyContainer">Key container name which will be used for signing</param>
        /// <returns>Returns digital signature</returns>
        public static string Sign(string data, string keyContainer)
        {
            return Sign(Encoding.Unicode.GetBytes(data), keyContainer);
        }

        /// <summary>
        /// Signs specified message using specified key container
        /// </summary>
        /// <param name="data">Message that has to be signed</param>
        /// <param name="keyContainer">Key container name which will be used for signing</param>
        /// <returns>Returns digital signature</returns>
        public static string Sign(byte[] data, string keyContainer)
        {
            // Define key container
            CspParameters parameters = new CspParameters()
            {
                KeyContainerName = keyContainer
            };

            // Initialize RSA provider
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider(parameters);
            
            // Sign data using SHA1 algorithm
            return Convert.ToBase64String(provider.SignData(data, "SHA1"));
        }

        /// <summary>
        /// Signs specifies file using key stored in specified container
        /// <param name="path">Path to file which has to be signed</param>
        /// <param name="keyContainer">Name of key container which has to be used</param>
        /// </summary>
        public static string SignFile(string path, string keyContainer)
        {
            // Open file
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);

            // Read file data
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, (int)stream.Length);
            stream.Close();

            // Sign file data
            return Sign(data, keyContainer);
        }

        /// <summary>
        /// Verify specified data by signature
        /// </summary>
        /// <param name="data">Data that has to be verified</param>
        /// <param name="signature">Digital signature</param>
        /// <param name="publicKeyXml">Public key which has to be used for verifying</param>
        /// <returns>Returns true if verifying success</returns>
        public static bool Verify(byte[] data, string signature, string publicKeyXml)
        {
            // Convert signature string from B64 to byte array
            byte[] sign = Convert.FromBase64String(signature);

            // Initialize RSA provider
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();

            // Set public key and verify
            provider.FromXmlString(publicKeyXml);
            return provider.VerifyData(data, "SHA1", sign);
        }

        /// <summary>
        /// Verify specified data by signature
        /// </summary>
        /// <param name="data">Data that has to be verified</param>
        /// <param name="signature">Digital signature</param>
        /// <param name="publicKeyXml">Public key which has to be used for verifying</param>
        /// <returns>Returns true if verifying success</returns>
        public static bool Verify(string data, string signature, string publicKeyXml)
        {
            return Verify(Encoding.Unicode.GetBytes(data), signature, publicKeyXml);
        }

        /// <summary>
        /// Verify specified file by signature of its contents
        /// <param name="path">Path to file which has to be verified</param>
        /// <param name="signature">Signature which has to be used for verifying</param>
        /// <param name="publicKeyXml">Public key which has to be used for verifying</param>
        /// <returns>Returns true if verifying success</returns>
        /// </summary>
        public static bool VerifyFile(string path, string signature, string publicKeyXml)
        {
            // Open file
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);

            // Read file data
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, (int)stream.Length);
            stream.Close();

            // Verify file data
            return Verify(data, signature, publicKeyXml);
        }

        /// <summary>
        /// Gets public key from container
        /// </summary>
        /// <param name="keyContainer">Key container which holds public key</param>
        /// <returns>Returns public key</returns>
        public static string GetPublicKeyXml(string keyContainer)
        {
            // Define key container
            CspParameters parameters = new CspParameters()
            {
                KeyContainerName = keyContainer
            };

            // Open existing container and get public key
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider(parameters);
            return provider.ToXmlString(false);
        }

        /// <summary>
        /// Erases specified key container
        /// </summary>
        /// <param name="keyContainer">Name of container that has to be erased</param>
        public static void EraseKey(string keyContainer)
        {
            // Define key container
            CspParameters parameters = new CspParameters()
            {
                KeyContainerName = keyContainer
            };

            // Set key container erasing
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider(parameters);
            provider.PersistKeyInCsp = false;
            provider.Clear();
        }

        #endregion

        #region Support

        /// <summary>
        /// Length of the random salt written ahead of encrypted data; never a whole number of 16-byte blocks
        /// </summary>
        private const int SaltLength = 8;

        /// <summary>
        /// Can't be instantiated by user
        /// </summary>
        private Crypt() { }

        /// <summary>
        /// Transforms (encrypts or decrypts) given data
        /// </summary>
        /// <param name="data">Data which has to be encrypted</param>
        /// <param name="password">password used for data encryption</param>
        /// <param name="direction">Direction - encrypt or decrypt</param>
        /// <returns>Returns transformation result</returns>
        private static byte[] TransformData(byte[] data, string password, CryptDirection direction)
        {
            // Prepare target stream
            MemoryStream memory = new MemoryStream();
            MemoryStream source = new MemoryStream(data);
            CryptoStream stream = GetCryptStream(memory, password, direction,
                direction == CryptDirection.Decrypt ? ReadSalt(source) : null);

            // Encrypt data
            stream.Write(data, (int)source.Position, data.Length - (int)source.Position);
            stream.Close();

            // Return encrypted data (memory stream is destroyed after method returns)
            // So we convert to byte array
            return memory.ToArray();
        }

        /// <summary>
        /// Transforms specified file
        /// </summary>
        /// <param name="sourcePath">Path to file which has to be transformed</param>
        /// <param name="targetPath">Path to file where transformed data has to be written</param>
        /// <param name="password">Password used for transformation</param>
        private static void TransformFile(
            string sourcePath, string targetPath,
            string password, CryptDirection direction)
        {
            // Open source file with read permission
            FileStream source = new FileStream(sourcePath, FileMode.Open, FileAccess.Read);

            // Create target file stream and link it to crypt stream
            FileStream target = new FileStream(targetPath, FileMode.Create, FileAccess.Write);
            CryptoStream crypt = GetCryptStream(target, password, direction,
                direction == CryptDirection.Decrypt ? ReadSalt(source) : null);

            // Transform
            int bufferSize = 0x1000;
            byte[] buffer = new byte[bufferSize];
            int readBytes = 1; // assume anything read
            while (readBytes != 0)
            {
                readBytes = source.Read(buffer, 0, bufferSize);
                crypt.Write(buffer, 0, readBytes);
            }

            // Release resources
            crypt.Close();
            source.Close();
        }

        /// <summary>
        /// Creates crypto stream which has to be used for reading/writing
        /// transformed/original data to it
        /// </summary>
        /// <param name="stream">Base stream</param>
        /// <param name="password">Password to generate encryption Key</param>
        /// <param name="direction">Encrypt/Decrypt</param>
        /// <param name="salt">Salt read from the encrypted data (ignored when encrypting)</param>
        /// <returns>Returns crypto stream writing to the base stream</returns>
        private static CryptoStream GetCryptStream(Stream stream, string password, CryptDirection direction, byte[] salt)
        {
            // Encryption takes a new random salt and writes it to the base stream ahead of the data
            if (direction == CryptDirection.Encrypt)
            {
                salt = new byte[SaltLength];
                new RNGCryptoServiceProvider().GetBytes(salt);
                stream.Write(salt, 0, salt.Length);
            }

            // Get key and IV
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, salt);

            Rijndael rijndael = Rijndael.Create();

            rijndael.Key = pdb.GetBytes(32);
            rijndael.IV = pdb.GetBytes(16);

            // Create encryptor or decryptor
            ICryptoTransform transform = null;
            switch (direction)
            {
                case CryptDirection.Encrypt:
                    transform = rijndael.CreateEncryptor();
                    break;
                case CryptDirection.Decrypt:
                    transform = rijndael.CreateDecryptor();
                    break;
            }

            // Create crypto stream
            return new CryptoStream(stream, transform, CryptoStreamMode.Write);
        }

        /// <summary>
        /// Reads the salt that encryption wrote ahead of the data. Data without one (its length a whole
        /// number of blocks) was encrypted with the zero salt and is read with it
        /// </summary>
        /// <param name="source">Encrypted data, at its start</param>
        /// <returns>Returns the salt</returns>
        private static byte[] ReadSalt(Stream source)
        {
            byte[] salt = new byte[source.Length % 16 == SaltLength ? SaltLength : 16];
            if (salt.Length == SaltLength)
                source.Read(salt, 0, SaltLength);
            return salt;
        }

        #endregion

        #region Type definitions

        /// <summary>
        /// Defines crypt direction - encrypt or decrypt
        /// </summary>
        private enum CryptDirection
        {
            Encrypt,
            Decrypt
        }

        #endregion
    }
}

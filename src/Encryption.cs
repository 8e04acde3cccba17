using System;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using System.IO;

namespace TVWallpaper
{
    /// <summary>
    /// Stores an XmlDocument in a file as one base64 string of its Rijndael-encrypted text.
    /// DecryptString rebuilds the key from the static values below and all file calls use them, so
    /// changing any one of them makes every earlier file unreadable.
    /// </summary>
    public class Encryption
    {
        private static string passPhrase = "PASSPHRASE_PLACEHOLDER";		// can be any string
        /// <summary>
        /// Salt and IV become bytes through ASCII, where every non-ASCII character turns into '?'.
        /// Two salts that differ only in such characters therefore derive the same key.
        /// </summary>
        private static string saltValue = "SALT_PLACEHOLDER";			// can be any string
        /// <summary>
        /// PasswordDeriveBytes takes the hash by name, so this must name one the framework can
        /// create, such as "SHA1" or "MD5".
        /// </summary>
        private static string hashAlgorithm = "SHA1";
        private static int passwordIterations = 2;						// can be any number
        /// <summary>
        /// Sixteen ASCII characters give 16 bytes, the 128-bit block RijndaelManaged uses by
        /// default. Any other length makes CreateEncryptor and CreateDecryptor throw.
        /// </summary>
        private static string initVector = "@1B2c3D4e5F6g7H8";		// must be 16 bytes
        /// <summary>
        /// Divided by 8 for the key length in bytes: 256 gives 32, 192 gives 24 and 128 gives 16.
        /// Other values make CreateEncryptor throw.
        /// </summary>
        private static int keySize = 256;								// can be 192 or 128

        public static void EncryptXML(string filePath, XmlDocument xmlDoc)
        {
            StringWriter oStringWriter = new StringWriter();
            XmlTextWriter oXmlWriter = new XmlTextWriter(oStringWriter);
            xmlDoc.WriteTo(oXmlWriter);

            string plainText = oStringWriter.ToString();

            // Encrypting before the file is touched means a failure here leaves the old file as it
            // was.
            string cipherText = EncryptString(plainText, passPhrase, saltValue, hashAlgorithm, passwordIterations, initVector, keySize);

            StreamWriter writer = null;

            try
            {
                // From here on, a failure can leave no file or a partial one, because the old file
                // is removed before the new text is written.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // CreateText writes UTF-8. Base64 text is plain ASCII, so the file's bytes are
                // exactly the characters DecryptXML reads back.
                writer = File.CreateText(filePath);

                writer.Write(cipherText);
            }
            finally
            {
                // a failed write reaches the caller, with the file closed
                if (writer != null)
                {
                    writer.Close();
                }
            }

            GC.Collect();
        }

        /// <summary>
        /// Returns the decrypted XML as text for the caller to parse. Content that isn't base64
        /// makes Convert.FromBase64String throw FormatException. A file written with other
        /// parameters most often ends in a CryptographicException from the padding check.
        /// </summary>
        public static string DecryptXML(string filePath)
        {
            // Open the text file using a stream reader.
            StreamReader reader = new StreamReader(filePath);
            // Convert.FromBase64String skips whitespace, so a trailing newline added to the file
            // still decodes.
            string cipherText = reader.ReadToEnd();
            reader.Close();

            GC.Collect();

            return DecryptString(cipherText, passPhrase, saltValue, hashAlgorithm, passwordIterations, initVector, keySize);
        }

        /// <summary>
        /// ASCII turns each character above 127 into '?' (63): "Ab" gives {65, 98} and "é" gives
        /// {63}. Such characters can't be recovered from the bytes.
        /// </summary>
        public static byte[] StrToByteArray(string str)
        {
            // removed Unicode to work between vista/xp
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

            return encoding.GetBytes(str);
        }

        /// <summary>
        /// Encrypts specified plaintext using Rijndael symmetric key algorithm
        /// and returns a base64-encoded result.
        /// </summary>
        /// <param name="PlainText">
        /// Plaintext value to be encrypted.
        /// </param>
        /// <param name="Password">
        /// Passphrase from which a pseudo-random password will be derived. The
        /// derived password will be used to generate the encryption key.
        /// Passphrase can be any string. In this example we assume that this
        /// passphrase is an ASCII string.
        /// </param>
        /// <param name="Salt">
        /// Salt value used along with passphrase to generate password. Salt can
        /// be any string. In this example we assume that salt is an ASCII string.
        /// </param>
        /// <param name="HashAlgorithm">
        /// Hash algorithm used to generate password. Allowed values are: "MD5" and
        /// "SHA1". SHA1 hashes are a bit slower, but more secure than MD5 hashes.
        /// </param>
        /// <param name="PasswordIterations">
        /// Number of iterations used to generate password. One or two iterations
        /// should be enough.
        /// </param>
        /// <param name="InitialVector">
        /// Initialization vector (or IV). This value is required to encrypt the
        /// first block of plaintext data. For RijndaelManaged class IV must be
        /// exactly 16 ASCII characters long.
        /// </param>
        /// <param name="KeySize">
        /// Size of encryption key in bits. Allowed values are: 128, 192, and 256.
        /// Longer keys are more secure than shorter keys.
        /// </param>
        /// <returns>
        /// Encrypted value formatted as a base64-encoded string.
        /// </returns>
        public static string EncryptString(
            string PlainText,
            string Password,
            string Salt,
            string HashAlgorithm,
            int PasswordIterations,
            string InitialVector,
            int KeySize)
        {
            // Convert strings into byte arrays.
            // Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8
            // encoding.
            byte[] InitialVectorBytes = Encoding.ASCII.GetBytes(InitialVector);
            // The plaintext uses UTF-8 while salt and IV use ASCII, so any character in the
            // document survives the round trip.
            byte[] SaltValueBytes = Encoding.ASCII.GetBytes(Salt);
            // Default PKCS7 padding fills the data up to the next multiple of 16 bytes, adding a
            // whole block when it is already aligned: 20 bytes encrypt to 32 and 32 bytes to 48.
            // Base64 then writes 4 characters per 3 bytes, so 32 bytes become 44 characters.
            byte[] PlainTextBytes = Encoding.UTF8.GetBytes(PlainText);

            // First, we must create a password, from which the key will be derived.
            // This password will be generated from the specified passphrase and
            // salt value. The password will be created using the specified hash
            // algorithm. Password creation can be done in several iterations.
            PasswordDeriveBytes DerivedPassword = new PasswordDeriveBytes(
                                                            Password,
                                                            SaltValueBytes,
                                                            HashAlgorithm,
                                                            PasswordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] KeyBytes = DerivedPassword.GetBytes(KeySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged SymmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            SymmetricKey.Mode = CipherMode.CBC;

            // Generate encryptor from the existing key bytes and initialization
            // vector. Key size will be defined based on the number of the key
            // bytes.
            ICryptoTransform Encryptor = SymmetricKey.CreateEncryptor(
                                                             KeyBytes,
                                                             InitialVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream MemStream = new MemoryStream();

            // Define cryptographic stream (always use Write mode for encryption).
            CryptoStream CryptStream = new CryptoStream(MemStream,
                                                          Encryptor,
                                                          CryptoStreamMode.Write);
            // Start encrypting.
            CryptStream.Write(PlainTextBytes, 0, PlainTextBytes.Length);

            // Finish encrypting.
            CryptStream.FlushFinalBlock();

            // Convert our encrypted data from a memory stream into a byte array.
            byte[] CipherTextBytes = MemStream.ToArray();

            // Close both streams.
            MemStream.Close();
            // FlushFinalBlock has already written the padded last block and ToArray has copied the
            // result, so closing the memory stream first loses nothing.
            CryptStream.Close();
            GC.Collect();

            // Convert encrypted data into a base64-encoded string.
            return Convert.ToBase64String(CipherTextBytes);
        }

        /// <summary>
        /// Decrypts specified ciphertext using Rijndael symmetric key algorithm.
        /// </summary>
        /// <param name="CipherText">
        /// Base64-formatted ciphertext value.
        /// </param>
        /// <param name="Password">
        /// Passphrase from which a pseudo-random password will be derived. The
        /// derived password will be used to generate the encryption key.
        /// Passphrase can be any string. In this example we assume that this
        /// passphrase is an ASCII string.
        /// </param>
        /// <param name="Salt">
        /// Salt value used along with passphrase to generate password. Salt can
        /// be any string. In this example we assume that salt is an ASCII string.
        /// </param>
        /// <param name="HashAlgorithm">
        /// Hash algorithm used to generate password. Allowed values are: "MD5" and
        /// "SHA1". SHA1 hashes are a bit slower, but more secure than MD5 hashes.
        /// </param>
        /// <param name="PasswordIterations">
        /// Number of iterations used to generate password. One or two iterations
        /// should be enough.
        /// </param>
        /// <param name="InitialVector">
        /// Initialization vector (or IV). This value is required to encrypt the
        /// first block of plaintext data. For RijndaelManaged class IV must be
        /// exactly 16 ASCII characters long.
        /// </param>
        /// <param name="KeySize">
        /// Size of encryption key in bits. Allowed values are: 128, 192, and 256.
        /// Longer keys are more secure than shorter keys.
        /// </param>
        /// <returns>
        /// Decrypted string value.
        /// </returns>
        /// <remarks>
        /// Most of the logic in this function is similar to the Encrypt
        /// logic. In order for decryption to work, all parameters of this function
        /// - except cipherText value - must match the corresponding parameters of
        /// the Encrypt function which was called to generate the
        /// ciphertext.
        /// </remarks>
        public static string DecryptString(
            string CipherText,
            string Password,
            string Salt,
            string HashAlgorithm,
            int PasswordIterations,
            string InitialVector,
            int KeySize)
        {
            // Convert strings defining encryption key characteristics into byte
            // arrays. Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8
            // encoding.
            byte[] InitialVectorBytes = Encoding.ASCII.GetBytes(InitialVector);
            // Base64 decoding throws FormatException before any key is derived. The key comes only
            // from these parameters, so they must equal the ones given to EncryptString.
            byte[] SaltValueBytes = Encoding.ASCII.GetBytes(Salt);

            // Convert our ciphertext into a byte array.
            byte[] CipherTextBytes = Convert.FromBase64String(CipherText);

            // First, we must create a password, from which the key will be
            // derived. This password will be generated from the specified
            // passphrase and salt value. The password will be created using
            // the specified hash algorithm. Password creation can be done in
            // several iterations.
            PasswordDeriveBytes DerivedPassword = new PasswordDeriveBytes(
                                                            Password,
                                                            SaltValueBytes,
                                                            HashAlgorithm,
                                                            PasswordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] KeyBytes = DerivedPassword.GetBytes(KeySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged SymmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            SymmetricKey.Mode = CipherMode.CBC;

            // Generate decryptor from the existing key bytes and initialization
            // vector. Key size will be defined based on the number of the key
            // bytes.
            ICryptoTransform Decryptor = SymmetricKey.CreateDecryptor(
                                                             KeyBytes,
                                                             InitialVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream MemStream = new MemoryStream(CipherTextBytes);

            // Define cryptographic stream (always use Read mode for decryption).
            CryptoStream CryptStream = new CryptoStream(MemStream,
                                                          Decryptor,
                                                          CryptoStreamMode.Read);

            // Since at this point we don't know what the size of decrypted data
            // will be, allocate the buffer long enough to hold ciphertext;
            // plaintext is never longer than ciphertext.
            byte[] PlainTextBytes = new byte[CipherTextBytes.Length];

            // Start decrypting.
            int DecryptedByteCount = CryptStream.Read(PlainTextBytes,
                                                       0,
                                                       PlainTextBytes.Length);

            // Close both streams.
            MemStream.Close();
            // Only the first DecryptedByteCount bytes are plaintext, because the buffer is sized
            // for the ciphertext. For 32 ciphertext bytes from a 20-byte text, the last 12 stay
            // zero and are left out below.
            CryptStream.Close();
            GC.Collect();

            // Convert decrypted data into a string.
            // Let us assume that the original plaintext string was UTF8-encoded.
            string PlainText = Encoding.UTF8.GetString(PlainTextBytes,
                                                        0,
                                                        DecryptedByteCount);
            // Return decrypted string.
            return PlainText;
        }
    }
}

using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO;

namespace TORTARIX.Helpers
{
    public class CryptoHelper
    {
        /// <summary>
        /// Encrypts the string to bytes by AES.
        /// </summary>
        /// <param name="plainText">The plainText.</param>
        /// <param name="Key">The Key.</param>
        /// <param name="IV">The IV.</param>
        /// <returns>Returns the encrypted object.</returns>
        public static byte[] EncryptStringToBytesByAES(string plainText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }
            if (Key == null || Key.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (IV == null || IV.Length <= 0)
            {
                throw new ArgumentNullException("IV");
            }
      
            MemoryStream memStream = null;
            AesManaged AES = null;

            try
            {
                // Create an AesManaged object
                // with the specified key and IV.
                AES = new AesManaged();
                AES.Key = Key;
                AES.IV = IV;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = AES.CreateEncryptor(AES.Key, AES.IV);

                // Create the streams used for encryption.
                memStream = new MemoryStream();
                using (CryptoStream csEncrypt = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        //Write all data to the stream.
                        swEncrypt.Write(plainText);
                    }
                }               
            }
            finally
            {
                // Clear the AesManaged object.
                if (AES != null)
                {
                    AES.Clear();
                }
            }

            // Return the encrypted bytes from the memory stream.
            return memStream.ToArray();
        }

        /// <summary>
        /// Decrypts the string by AES.
        /// </summary>
        /// <param name="cipherText">The cipherText.</param>
        /// <param name="Key">The Key.</param>
        /// <param name="IV">The IV.</param>
        /// <returns></returns>
        public static string DecryptStringByAES(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
            {
                throw new ArgumentNullException("cipherText");
            }
            if (Key == null || Key.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (IV == null || IV.Length <= 0)
            {
                throw new ArgumentNullException("IV");
            }

            // Declare the AesManaged used to
            // decrypt the data.
            AesManaged AES = null;
            String plainText = null;
             try
            {
                // Create an AesManaged object
                // with the specified key and IV.
                AES = new AesManaged();
                AES.Key = Key;
                AES.IV = IV;

                // Create an decryptor to perform the stream transform.
                ICryptoTransform decryptor = AES.CreateDecryptor(AES.Key, AES.IV);

                // Create the streams used for decryption.
                using (MemoryStream memStream = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            //Read all data from the stream.
                            plainText = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            finally
            {
                // Clear the AesManaged object.
                if (AES != null)
                {
                    AES.Clear();
                }
            }

            return plainText;

        }
    }
}

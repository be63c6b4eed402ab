/*
 * Encrypts and decrypts text with 256-bit Rijndael in CBC mode on 128-bit blocks, using a key and
 * IV derived by PBKDF2 from a fixed passphrase and salt. The public methods turn text into ASCII
 * bytes, pass them to the private byte-level Encrypt or Decrypt, and carry the ciphertext as
 * Base64. Encrypt and Decrypt derive the same key and IV from the same inputs, which is what lets
 * one reverse the other. Changing the passphrase, salt, iteration count or sizes in only one of
 * them makes stored values unreadable.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Dranetia.EvraVik.Common.Utilities
{
    public class AESEncryption
    {
        public static String EncryptToBase64(string plaintText)
        {
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            // Characters above 0x7F become '?' in ASCII before encryption, so they do not come
            // back from DecryptBase64. A null argument throws from GetBytes, because this call has
            // no guard.
            return System.Convert.ToBase64String(Encrypt(asciiEncoding.GetBytes(plaintText), "ENCRYPTION_KEY_PLACEHOLDER"));
        }

        public static String DecryptBase64(string chiperedDataBase64)
        {
            // Every failure gives an empty string, the same result as empty input. This covers bad
            // Base64 and a CryptographicException from a wrong key or cut-off data.
            try
            {
                if (string.IsNullOrEmpty(chiperedDataBase64))  return "";
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] decoded = System.Convert.FromBase64String(chiperedDataBase64);
                return asciiEncoding.GetString(Decrypt(decoded, "ENCRYPTION_KEY_PLACEHOLDER"));
            }
            catch (Exception) { }

            return ""; // Return default
        }

        private static String DecryptASCII(byte[] chiperedData, String key)
        {
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            return asciiEncoding.GetString(Decrypt(chiperedData, key));
        }

        private static byte[] Encrypt(String plaintText, String Key)
        {
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            return Encrypt(asciiEncoding.GetBytes(plaintText), Key);
        }

        private static byte[] Encrypt(byte[] plaintText, String Key)
        {
            byte[] outdata = null;
            byte[] saltvalue = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

            //Encrypt into stream
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (RijndaelManaged rijndaelManaged = new RijndaelManaged())
                {
                    rijndaelManaged.KeySize = 256;
                    rijndaelManaged.BlockSize = 128;

                    // This is PBKDF2 with 1000 iterations. Successive GetBytes calls continue one
                    // output stream, so the key is the first 32 bytes (256/8) and the IV is the
                    // next 16 (128/8).
                    Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(Key, saltvalue, 1000);
                    rijndaelManaged.Key = key.GetBytes(rijndaelManaged.KeySize / 8);
                    rijndaelManaged.IV = key.GetBytes(rijndaelManaged.BlockSize / 8);
                    rijndaelManaged.Mode = CipherMode.CBC;

                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, rijndaelManaged.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(plaintText, 0, plaintText.Length);
                        // Closing flushes the final padded block into memoryStream, and ToArray
                        // still works after the stream is closed. With the default PKCS7 padding,
                        // a 5-byte input gives 16 bytes and a 16-byte input gives 32.
                        cryptoStream.Close();
                    }

                    outdata = memoryStream.ToArray();
                }
            }

            return outdata;
        }

        // decrypt
        private static byte[] Decrypt(byte[] chiperedData, String key)
        {
            byte[] outdata = null;
            byte[] saltvalue = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

            //Decrypt into stream
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (RijndaelManaged rijndaelManagedManaged = new RijndaelManaged())
                {
                    rijndaelManagedManaged.KeySize = 256;
                    rijndaelManagedManaged.BlockSize = 128;
                    Rfc2898DeriveBytes Key = new Rfc2898DeriveBytes(key, saltvalue, 1000);
                    rijndaelManagedManaged.Key = Key.GetBytes(rijndaelManagedManaged.KeySize / 8);
                    rijndaelManagedManaged.IV = Key.GetBytes(rijndaelManagedManaged.BlockSize / 8);
                    rijndaelManagedManaged.Mode = CipherMode.CBC;

                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, rijndaelManagedManaged.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(chiperedData, 0, chiperedData.Length);
                        // Padding is checked when the last block is flushed here, so a wrong key
                        // or damaged input usually throws at this point rather than at Write.
                        cryptoStream.Close();
                    }

                    outdata = memoryStream.ToArray();
                }
            }

            return outdata;
        }
    }
}

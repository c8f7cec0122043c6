using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Forms;

namespace ObneRex
{

    /// <summary>
    /// Encrypts and decrypts text with AES in CBC mode with PKCS7 padding, using Base64 for the
    /// ciphertext.
    /// </summary>
    class RendaVex
    {
        // Encrypt a string using the supplied key. Write the result in output param
        public bool EncryptText(string p_input, string p_psw, ref string p_output)
        {
            try
            {
                // Check input
                if (string.IsNullOrEmpty(p_psw))
                    return false;

                // The password becomes a 16-character key: the first 16 characters, or left-padded
                // with '0'. "abc" gives "0000000000000abc".
                string key = "";
                if (p_psw.Length >= 16)
                    key = p_psw.Substring(0, 16);
                else
                    key = p_psw.PadLeft(16, '0');

                // Any character that needs more than one UTF-8 byte makes keyBytes longer than 16.
                // The Key or IV assignment then fails and the method returns false.
                byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);

                // An empty password has already returned false silently. Empty input goes through
                // the error message box.
                if (p_input == null || p_input.Length <= 0)
                    throw new ArgumentNullException("p_input");
                if (p_psw == null || p_psw.Length <= 0)
                    throw new ArgumentNullException("p_psw");
                byte[] encrypted;

                // Create an RijndaelManaged object
                // with the specified key and IV.
                using (RijndaelManaged rijAlg = new RijndaelManaged())
                {
                    rijAlg.Mode = CipherMode.CBC;
                    rijAlg.Padding = PaddingMode.PKCS7;
                    rijAlg.FeedbackSize = 128;
                    rijAlg.Key = keyBytes;
                    // Key and IV are derived identically in DecryptText. A change here must be
                    // mirrored there, or old ciphertext no longer decrypts.
                    rijAlg.IV = keyBytes;

                    // Create an encryptor to perform the stream transform.
                    ICryptoTransform cryptoTransform = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

                    // Create the streams used for encryption.
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, cryptoTransform, CryptoStreamMode.Write))
                        {
                            // Disposing the writer flushes the text as UTF-8 and closes the
                            // CryptoStream. That writes the final padded block, so it must happen
                            // before ToArray.
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                //Write all data to the stream.
                                swEncrypt.Write(p_input);
                            }

                            // MemoryStream.ToArray still works after the stream has been closed.
                            encrypted = msEncrypt.ToArray();
                        }
                    }
                }

                // Return the encrypted bytes from the memory stream.
                p_output = Convert.ToBase64String(encrypted);

                return true;
            }
            catch (Exception ex)
            {
                // Every failure shows a message box and returns false, leaving p_output unchanged.
                System.Windows.Forms.MessageBox.Show(string.Format("input:{0}, error: {1}" , p_input, ex.Message), "EncryptText");
            }
            return false;
        }

        // Decrypt a string using the supplied key. Write the result in output param
        public bool DecryptText(string p_input, string p_psw, ref string p_output)
        {
            try
            {
                if (p_input == null || p_input.Length <= 0)
                    throw new ArgumentNullException("input");

                // Input that is not valid Base64 throws a FormatException and returns false.
                byte[] inputBytes = System.Convert.FromBase64String(p_input);

                string key = "";
                // A null password throws here and returns false. An empty one becomes sixteen '0'
                // characters, although EncryptText refuses it.
                if (p_psw.Length >= 16)
                    key = p_psw.Substring(0, 16);
                else
                    key = p_psw.PadLeft(16, '0');

                byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);

                // Declare the string used to hold
                // the decrypted text.
                string plaintext = null;

                // Create an RijndaelManaged object
                // with the specified key and IV.
                using (RijndaelManaged rijAlg = new RijndaelManaged())
                {
                    rijAlg.Mode = CipherMode.CBC;
                    rijAlg.Padding = PaddingMode.PKCS7;
                    rijAlg.FeedbackSize = 128;
                    rijAlg.Key = keyBytes;
                    rijAlg.IV = keyBytes;

                    // Create a decryptor to perform the stream transform.
                    ICryptoTransform cryptoTransform = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                    // Create the streams used for decryption.
                    using (MemoryStream msDecrypt = new MemoryStream(inputBytes))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, cryptoTransform, CryptoStreamMode.Read))
                        {
                            // A wrong key usually fails the padding check, which throws a
                            // CryptographicException and returns false.
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                // Read the decrypted bytes from the decrypting stream
                                // and place them in a string.
                                plaintext = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
                p_output = plaintext;
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("input:{0}, error: {1}", string.IsNullOrEmpty(p_input) ? "null" : p_input, ex.Message), "DecryptText");
            }
            return false;
        }


    }
}

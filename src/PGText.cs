/*
 * Encrypts and decrypts strings with DES for storage, turning UTF-8 text into Base64 ciphertext
 * and back. Both methods take the first eight characters of the given key as the DES key and use
 * the Keys array as the IV. Only text encrypted with the same key string can be read back.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
public static class PGText
{
    private static byte[] Keys = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="encryptString"></param>
    /// <param name="encryptKey"></param>
    /// <returns></returns>
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // A key shorter than eight characters makes Substring throw, and characters that
            // encode to more than one UTF-8 byte give a key of the wrong length. Either failure is
            // caught, and the exception message is returned in place of ciphertext.
            string key = encryptKey.Substring(0, 8);
            byte[] rgbKey = Encoding.UTF8.GetBytes(key);
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);

            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch (System.Exception error)
        {
            return error.Message;
        }
    }

    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="decryptString"></param>
    /// <param name="decryptKey"></param>
    /// <returns></returns>
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            string key = decryptKey.Substring(0, 8);
            //密钥必须为8位 
            byte[] rgbKey = Encoding.UTF8.GetBytes(key);
            byte[] rgbIV = Keys;
            // Input that is not valid Base64, or that was encrypted with another key, throws; the
            // exception message is then returned as if it were the plain text.
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);

            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();

            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch (System.Exception error)
        {
            return error.Message;
        }
    }
}

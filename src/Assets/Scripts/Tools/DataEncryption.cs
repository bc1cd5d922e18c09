/*
 * Decipher only reverses Base64: it trims the text, decodes it and reads the bytes as UTF-8.
 */
using System;
using System.Text;

namespace WelneLor
{
    public class DataEncryption
    {
        //解密：Base64 还原为 UTF-8 文本
        public static string Decipher(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text.Trim()));
        }
    }
}

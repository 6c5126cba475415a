/*
 * Encrypts UTF-8 text with AES (Rijndael) in ECB mode with PKCS7 padding, and offers wrappers that
 * present the ciphertext as Base64, as hex, or as Base64 applied twice. Every encrypt path goes
 * through Encrypt_byte and every decrypt path ends in Decrypt. Both sides must therefore use the
 * same key and the same static encoding. A null or blank key is replaced by a built-in fallback in
 * GetIv before use.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace RemoveWatermark.Util
{
    public class AesUtil
    {
        private static readonly string myIV = ",bc34%|789yt.%^5";
        /// <summary>
        /// Shared by every conversion between text and bytes; changing it at run time breaks
        /// decryption of text that was encrypted under the previous encoding.
        /// </summary>
        public static Encoding encoding = Encoding.UTF8;

        /// <summary>
        /// The returned string becomes the AES key itself. Whitespace-only keys count as blank, but
        /// a non-blank key is returned untrimmed, so surrounding spaces stay part of the key.
        /// </summary>
        private static string GetIv(string key)
        {
            if (key == null || key.Trim() == "")
            {
                return myIV;
            }
            else
            {
                return key;
            }
        }

        /// <summary>
        ///     加密
        /// </summary>
        /// <param name="toEncrypt"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Encrypt(string toEncrypt, string key)
        {
            var result = Encrypt_byte(toEncrypt, key);
            var toBase64 = Convert.ToBase64String(result, 0, result.Length);
            return toBase64;
        }

        /// <summary>
        /// The key's UTF-8 byte count must be a valid AES key size (16, 24 or 32 bytes), otherwise
        /// assigning Key throws and nothing here catches it. PKCS7 rounds the output up to whole
        /// 16-byte blocks: 5 bytes of text give 16 bytes, and exactly 16 bytes give 32.
        /// </summary>
        private static byte[] Encrypt_byte(string toEncrypt, string key)
        {
            key = GetIv(key);
            var keyArray = encoding.GetBytes(key);
            var toEncryptArray = encoding.GetBytes(toEncrypt);

            var rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            var cTransform = rDel.CreateEncryptor();
            var result = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return result;
        }

        /// <summary>
        ///     转成16进制
        /// </summary>
        /// <param name="toEncrypt"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Encrypt_16(string toEncrypt, string key)
        {
            return Hex_2To16(Encrypt_byte(toEncrypt, key));
        }

        /// <summary>
        ///     加密后转base64
        /// </summary>
        /// <param name="toDecrypt"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Encrypt_64(string toDecrypt, string key)
        {
            // The Base64 ciphertext is itself UTF-8 encoded and Base64-encoded again, so
            // Decrypt_64 must undo both layers.
            return Hex_Base64Code(Encrypt(toDecrypt, key));
        }

        /// <summary>
        ///     解密
        /// </summary>
        /// <param name="toDecrypt">密文</param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Decrypt(string toDecrypt, string key)
        {
            // Failures inside this block, such as bad Base64 or a key of invalid size, yield an
            // empty string instead of an exception.
            try
            {
                key = GetIv(key);
                var keyArray = encoding.GetBytes(key);
                var toEncryptArray = Convert.FromBase64String(toDecrypt);

                var rDel = new RijndaelManaged();
                rDel.Key = keyArray;
                rDel.Mode = CipherMode.ECB;
                rDel.Padding = PaddingMode.PKCS7;
                var cTransform = rDel.CreateDecryptor();
                var result = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
                return encoding.GetString(result);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        ///     先从base64转成密钥再解密
        /// </summary>
        /// <param name="toDecrypt"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Decrypt_64(string toDecrypt, string key)
        {
            // Only the inner Base64 layer is decoded inside Decrypt's try; invalid outer Base64
            // throws from Hex_Base64Decode to the caller.
            return Decrypt(Hex_Base64Decode(toDecrypt), key);
        }

        /// <summary>
        ///     先从16进制字串转成base64再解密
        /// </summary>
        /// <param name="toDecrypt"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Decrypt_16(string toDecrypt, string key)
        {
            // The hex is turned back into bytes and re-encoded as Base64 because Decrypt accepts
            // only Base64; malformed hex throws here, outside Decrypt's error handling.
            return Decrypt(Convert.ToBase64String(Hex_16To2(toDecrypt)), key);
        }

        private static string Hex_Base64Code(string Message)
        {
            var data = encoding.GetBytes(Message);
            var ret = Convert.ToBase64String(data);
            return ret;
        }

        private static string Hex_Base64Decode(string Message)
        {
            var data = Convert.FromBase64String(Message);
            var ret = encoding.GetString(data);
            return ret;
        }

        /// <summary>
        /// Writes two lowercase hex digits per byte, so 16 bytes of ciphertext become 32
        /// characters. Input of 65535 bytes or more is cut to its first 65535 bytes, and null gives
        /// an empty string.
        /// </summary>
        private static string Hex_2To16(byte[] bytes)
        {
            var result = string.Empty;
            var maxLen = 65535;
            if (bytes != null)
            {
                var sb = new StringBuilder();
                if (bytes.Length < maxLen)
                {
                    maxLen = bytes.Length;
                }

                for (var i = 0; i < maxLen; i++)
                {
                    sb.Append(bytes[i].ToString("x2"));
                }

                result = sb.ToString();
            }

            return result;
        }

        private static byte[] Hex_16To2(string hexString)
        {
            // Appending a space makes the length even, so the loop below also reaches the last
            // lone digit, which is then parsed together with that space.
            if (hexString.Length % 2 != 0)
            {
                hexString += " ";
            }

            var BG = new byte[hexString.Length / 2];
            for (var i = 0; i < BG.Length; i++)
            {
                BG[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }

            return BG;
        }
    }
}

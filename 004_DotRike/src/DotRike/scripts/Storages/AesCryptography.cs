using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BrateVo.DotRike.Game.Storages
{
    public class AesCryptography
    {
        private const string AesInitVector = @"1gTRQWxzTH3a0NvSdIfldxwCA1nl5K2O";

        private string _aesKey;

        private const int BlockSize = 256;
        private const int KeySize = 256;

        public AesCryptography(string aesKey)
        {
            this._aesKey = aesKey;
        }

        /// <summary>
        /// 渡された文字列を暗号化する。
        /// </summary>
        /// <param name="strData">暗号化対象文字列</param>
        public string Encrypt(string strData)
        {
            return Convert.ToBase64String(this.Encrypt(Encoding.UTF8.GetBytes(strData)));
        }

        public string Decrypt(string strData)
        {
            return Encoding.UTF8.GetString(this.Decrypt(Convert.FromBase64String(strData)));
        }

        /// <summary>
        /// 渡されたデータを暗号化する。
        /// </summary>
        /// <param name="binData">暗号化対象データ</param>
        /// <returns>暗号化されたデータ</returns>
        public byte[] Encrypt(byte[] binData)
        {
            RijndaelManaged aes;
            aes = new RijndaelManaged();
            aes.Padding = PaddingMode.PKCS7;
            aes.Mode = CipherMode.CBC;
            aes.KeySize = KeySize;
            aes.BlockSize = BlockSize;

            // 秘密鍵の読み込み
            byte[] key = new byte[0];
            byte[] iv = new byte[0];
            key = System.Text.Encoding.UTF8.GetBytes(this._aesKey);
            iv = System.Text.Encoding.UTF8.GetBytes(AesInitVector);

            ICryptoTransform encryptor = aes.CreateEncryptor(key, iv);

            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, encryptor, CryptoStreamMode.Write);
            cStream.Write(binData, 0, binData.Length);
            cStream.FlushFinalBlock();

            return mStream.ToArray();
        }

        public byte[] Decrypt(byte[] binData)
        {
            RijndaelManaged aes = new RijndaelManaged();
            aes.Padding = PaddingMode.PKCS7;
            aes.Mode = CipherMode.CBC;
            aes.KeySize = KeySize;
            aes.BlockSize = BlockSize;

            // 秘密鍵の読み込み
            byte[] key = new byte[0];
            byte[] iv = new byte[0];
            key = System.Text.Encoding.UTF8.GetBytes(this._aesKey);
            iv = System.Text.Encoding.UTF8.GetBytes(AesInitVector);

            ICryptoTransform decryptor = aes.CreateDecryptor(key, iv);

            byte[] tRes = binData;
            byte[] fromEncrypt = new byte[tRes.Length];


            MemoryStream msDecrypt = new MemoryStream(tRes);
            CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
            var readLength = csDecrypt.Read(fromEncrypt, 0, fromEncrypt.Length);
            Array.Resize(ref fromEncrypt, readLength);

            return fromEncrypt;
        }
    }
}

/*
 * Encrypts and decrypts with a 256-bit-block Rijndael in CBC mode with PKCS7 padding. The string
 * calls wrap the byte calls: encryption goes from UTF-8 to Base64, and decryption goes back the
 * other way. Each byte call builds a fresh cipher from the stored key and the constant IV, so
 * calls share no cipher state and may run in any order.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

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
            // Convert.FromBase64String in the matching Decrypt throws FormatException on text that
            // is not valid Base64.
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
            return this.CreateCipher(true).DoFinal(binData);
        }

        public byte[] Decrypt(byte[] binData)
        {
            // DoFinal processes the whole input at once. It throws when the data is not whole
            // blocks or the padding does not check out, as happens with a wrong key.
            return this.CreateCipher(false).DoFinal(binData);
        }

        /// <summary>
        /// ブロック長 256 ビットの Rijndael (CBC, PKCS7)。.NET の Aes は 128 ビットのブロックしか扱えないため BouncyCastle を使う。
        /// </summary>
        private PaddedBufferedBlockCipher CreateCipher(bool forEncryption)
        {
            // 秘密鍵の読み込み
            var key = System.Text.Encoding.UTF8.GetBytes(this._aesKey);
            // The IV is the UTF-8 bytes of a constant string, so the same key and input always
            // give the same ciphertext. CBC requires the IV length to equal the 32-byte block.
            var iv = System.Text.Encoding.UTF8.GetBytes(AesInitVector);

            var cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(BlockSize)), new Pkcs7Padding());
            cipher.Init(forEncryption, new ParametersWithIV(new KeyParameter(key), iv));
            return cipher;
        }
    }
}

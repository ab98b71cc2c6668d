/*
 * Gives the dungeon storages common file access. A non-empty key turns on encryption, so SaveData
 * encrypts before writing and ReadData decrypts after reading. A null or empty key stores bytes
 * exactly as given. Subclasses use Storage directly for Exists and Delete.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Storages
{
    public abstract class DungeonStorageBase
    {
        public IStorage Storage { get; }
        private AesCryptography _aesCryptography;

        public DungeonStorageBase(IStorage storage, string aesKey)
        {
            this.Storage = storage;
            if (!string.IsNullOrEmpty(aesKey))
            {
                this._aesCryptography = new AesCryptography(aesKey);
            }
        }

        protected void SaveData(string fileName, byte[] data)
        {
            if (this._aesCryptography != null)
            {
                using (var stream = Storage.OpenWrite(fileName))
                {
                    var writer = new BinaryWriter(stream);
                    // Write(byte[]) emits the bytes with no length prefix, so ReadData can treat
                    // the whole stream as ciphertext.
                    writer.Write(this._aesCryptography.Encrypt(data));
                }
            }
            else
            {
                Storage.Write(fileName, data);
            }
        }

        protected byte[] ReadData(string fileName)
        {
            if (!Storage.Exists(fileName))
            {
                return null;
            }

            if (this._aesCryptography != null)
            {
                Exception ex = null;
                using (var stream = Storage.OpenRead(fileName))
                {
                    try
                    {
                        var reader = new BinaryReader(stream);
                        // The cast to int limits a readable file to int.MaxValue bytes.
                        return this._aesCryptography.Decrypt(reader.ReadBytes((int)stream.Length));
                    }
                    catch (Exception e)
                    {
                        ex = e;
                    }
                }

                // Reached only when reading or decrypting failed. The file is deleted after its
                // stream is closed, so the next read finds no file and returns null instead of
                // failing again. The error is then rethrown.
                Storage.Delete(fileName);
                throw ex;
            }
            else
            {
                return Storage.ReadBytes(fileName);
            }
        }
    }
}

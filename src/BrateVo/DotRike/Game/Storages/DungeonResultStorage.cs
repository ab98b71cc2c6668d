/*
 * Saves, reads, checks and deletes one dungeon result in a fixed file. It serializes through the
 * shared factory and stores via the base class, which encrypts when a key was given.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Serialization;
using WelneLio.Storage;
using Random = System.Random;

namespace BrateVo.DotRike.Game.Storages
{
    public class DungeonResultStorage : DungeonStorageBase
    {
        private ISerializerFactory _serializer;

        private const string FileName = "resulting_data.dat";

        public DungeonResultStorage(
            IStorage storage,
            ISerializerFactory serializer,
            string aesKey) : base(storage, aesKey)
        {
            this._serializer = serializer;
        }

        public void Save(DungeonResultData dungeonData)
        {
            var data = _serializer.SerializeToBytes(dungeonData);
            this.SaveData(FileName, data);
        }

        public DungeonResultData Read()
        {
            // For a missing file ReadData returns null, and that null is handed to the
            // deserializer as is.
            var bytes = this.ReadData(FileName);
            return this._serializer.DeserializeFromBytes<DungeonResultData>(bytes);
        }

        public bool Exists()
        {
            return this.Storage.Exists(FileName);
        }

        public void Delete()
        {
            this.Storage.Delete(FileName);
        }
    }
}

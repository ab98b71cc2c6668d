/*
 * Keeps one interruption record in a fixed file. Save serializes the record and stores it through
 * the base class, which encrypts when a key was given, and Read reverses those steps. Exists and
 * Delete act on the file directly. The two Deserialize methods parse a string without touching
 * storage or encryption.
 */
using GeneratedCommon;
using GeneratedCommon.Serialization;
using BrateVo.DotRike;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Storages
{
    public class DungeonInterruptionStorage : DungeonStorageBase
    {
        private ISerializerFactory _serializer;

        private const string FileName = "interruptiondata.dat";

        public DungeonInterruptionStorage(
            IStorage storage,
            ISerializerFactory serializer,
            string aesKey) : base(storage, aesKey)
        {
            this._serializer = serializer;
        }

        public void Save(DungeonInterruptionData dungeonData)
        {
            var data = _serializer.SerializeToBytes(dungeonData);
            this.SaveData(FileName, data);
        }

        public DungeonInterruptionData Read()
        {
            // ReadData returns null when the file is missing, and that null goes straight to the
            // deserializer.
            var bytes = this.ReadData(FileName);
            return this._serializer.DeserializeFromBytes<DungeonInterruptionData>(bytes);
        }

        public DungeonInterruptionData Deserialize(string json)
        {
            return this._serializer.DeserializeFromString<DungeonInterruptionData>(json);
        }

        public DebugDungeonInterruptionData Debug_Deserialize(string json)
        {
            return this._serializer.DeserializeFromString<DebugDungeonInterruptionData>(json);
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

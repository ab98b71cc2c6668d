/*
 * Stores a single replay-interruption record under a fixed file name. It serializes to bytes and
 * writes through the base class, which encrypts when a key is set, and reads back the same way.
 * Exists and Delete touch the file directly.
 */
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Storages
{
    public class DungeonReplayInterruptionStorage : DungeonStorageBase
    {
        private ISerializerFactory _serializer;

        private const string ReplayInterruptionDataFileName = "replay-interruptiondata.dat";

        public DungeonReplayInterruptionStorage(IStorage storage, ISerializerFactory serializer, string aesKey) : base(
            storage, aesKey)
        {
            this._serializer = serializer;
        }

        public DungeonReplayInterruptionData Read()
        {
            // A missing file gives null from ReadData, and that null is passed to the deserializer
            // unchanged.
            return this._serializer.DeserializeFromBytes<DungeonReplayInterruptionData>(
                this.ReadData(ReplayInterruptionDataFileName));
        }

        public void Save(DungeonReplayInterruptionData data)
        {
            this.SaveData(ReplayInterruptionDataFileName, this._serializer.SerializeToBytes(data));
        }

        public bool ExistsDungeonReplayInterruptionData()
        {
            return this.Storage.Exists(ReplayInterruptionDataFileName);
        }

        public void Delete()
        {
            this.Storage.Delete(ReplayInterruptionDataFileName);
        }
    }
}

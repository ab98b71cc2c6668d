/*
 * Stores one replay per file, named by a caller-given prefix plus a fixed suffix. RankingStorage
 * builds the prefix with GetReplayDataFileNamePrefix. Save, Read, Exists and Delete all derive the
 * same name, and DeleteAll removes every stored file that carries the suffix.
 */
using System;
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Storages
{
    public class DungeonReplayStorage : DungeonStorageBase
    {
        private ISerializerFactory _serializer;

        private const string ReplayDataFileNameSuffix = "-replaydata.dat";

        public DungeonReplayStorage(IStorage storage, ISerializerFactory serializer, string aesKey) : base(
            storage, aesKey)
        {
            this._serializer = serializer;
        }

        private string GetReplayDataFileName(string fileNamePrefix)
        {
            return fileNamePrefix + ReplayDataFileNameSuffix;
        }

        public static string GetReplayDataFileNamePrefix(DateTimeOffset dateTime)
        {
            // Gives fourteen digits, from year down to seconds, after converting to UTC. The same
            // instant in different offsets therefore yields one name, and two times within the
            // same second share a file.
            return string.Format("{0:yyyyMMddHHmmss}", dateTime.UtcDateTime);
        }

        public void Save(string fileNamePrefix, DungeonReplayData data)
        {
            if (data == null)
            {
                // A null replay is skipped silently, leaving any existing file under that name as
                // it was.
                return;
            }
            this.SaveData(this.GetReplayDataFileName(fileNamePrefix), this._serializer.SerializeToBytes(data));
        }

        public DungeonReplayData Read(string fileNamePrefix)
        {
            return this._serializer.DeserializeFromBytes<DungeonReplayData>(
                this.ReadData(this.GetReplayDataFileName(fileNamePrefix)));
        }

        public void Delete(string fileNamePrefix)
        {
            Storage.Delete(this.GetReplayDataFileName(fileNamePrefix));
        }

        public bool Exists(string fileNamePrefix)
        {
            return Storage.Exists(this.GetReplayDataFileName(fileNamePrefix));
        }

        public void DeleteAll()
        {
            foreach (var file in Storage.GetFiles())
            {
                if (file.EndsWith(ReplayDataFileNameSuffix))
                {
                    Storage.Delete(file);
                }
            }
        }
    }
}

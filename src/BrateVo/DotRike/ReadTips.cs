/*
 * Holds a tips record of three Int32 fields and lets a serializer reach each field by position.
 * The static constructor registers the fields with TypeRepository as 0 id, 1 dungeon_id and 2
 * tips_id, and every switch below must keep those indices. It also registers a factory for empty
 * instances. Both accessor pairs cover all three fields, because each one is an integer.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public partial class ReadTips
        : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public Int32 Id { get; set; }
        public Int32 DungeonId { get; set; }
        public Int32 TipsId { get; set; }

        public ReadTips(Int32 id = 0, Int32 dungeonId = 0, Int32 tipsId = 0)
        {
            this.Id = id;
            DungeonId = dungeonId;
            TipsId = tipsId;
        }

        static ReadTips()
        {
            TypeRepository.Register(typeof(ReadTips), new ComplexTypeInfo(typeof(ReadTips), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(Int32), "id", 0, true),
                new RecordFieldInfo(typeof(Int32), "dungeon_id", 1, true),
                new RecordFieldInfo(typeof(Int32), "tips_id", 2, true),
            }, -797631407, () => new ReadTips(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return DungeonId;
                case 2: return TipsId;
                // An index past 2 yields null instead of throwing, and GetNumber likewise yields
                // default(Number).
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)DungeonId;
                case 2: return (Number)TipsId;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (Int32)value; break;
                case 1: DungeonId = (Int32)value; break;
                case 2: TipsId = (Int32)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: DungeonId = (int)value; break;
                case 2: TipsId = (int)value; break;
            }
        }

        /// <summary>
        /// The explicit implementation keeps the public Int32 Id visible on the class, while
        /// IIdentifiable callers get the Identity form built by IdentityExtensions.ToIdentity.
        /// </summary>
        Identity IIdentifiable.Id { get { return IdentityExtensions.ToIdentity(this.Id); } }
    }

}

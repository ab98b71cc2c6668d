/*
 * Holds one drama record of four integer-backed fields and exposes each by position, so a
 * serializer can read and write it without reflection. The static constructor registers the fields
 * with TypeRepository in the same 0–3 order the switch statements use, along with a factory that
 * builds an empty instance. Get and Set move boxed values. GetNumber and SetNumber move the same
 * fields as Number, with the Category enum passing through int both ways.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public partial class ReadDrama
        : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public Int32 Id { get; set; }
        public DramaCategory Category { get; set; }
        public Int32 DramaId { get; set; }
        public Int32 CharacterMasterId { get; set; }

        /// <summary>
        /// Every argument defaults to zero, so the parameterless call made by the registered
        /// factory yields an instance whose fields are then filled through Set or SetNumber.
        /// </summary>
        public ReadDrama(Int32 id = 0, DramaCategory category = default(DramaCategory), Int32 dramaId = 0, Int32 characterMasterId = 0)
        {
            this.Id = id;
            Category = category;
            DramaId = dramaId;
            CharacterMasterId = characterMasterId;
        }

        static ReadDrama()
        {
            TypeRepository.Register(typeof(ReadDrama), new ComplexTypeInfo(typeof(ReadDrama), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(Int32), "id", 0, true),
                new RecordFieldInfo(typeof(DramaCategory), "category", 1, true),
                new RecordFieldInfo(typeof(Int32), "drama_id", 2, true),
                new RecordFieldInfo(typeof(Int32), "character_master_id", 3, true),
            }, -699477993, () => new ReadDrama(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return Category;
                case 2: return DramaId;
                case 3: return CharacterMasterId;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)(int)Category;
                case 2: return (Number)DramaId;
                case 3: return (Number)CharacterMasterId;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Unboxing needs the exact boxed type: a boxed Int64 throws InvalidCastException and a
        /// null value throws NullReferenceException. Indices outside 0–3 are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (Int32)value; break;
                case 1: Category = (DramaCategory)value; break;
                case 2: DramaId = (Int32)value; break;
                case 3: CharacterMasterId = (Int32)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                // The enum cast does not validate, so a number such as 99 is stored even if
                // DramaCategory has no member with that value.
                case 1: Category = (DramaCategory)(int)value; break;
                case 2: DramaId = (int)value; break;
                case 3: CharacterMasterId = (int)value; break;
            }
        }

        Identity IIdentifiable.Id { get { return IdentityExtensions.ToIdentity(this.Id); } }
    }

}

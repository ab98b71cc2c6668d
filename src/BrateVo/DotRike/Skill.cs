/*
 * Describes one skill as a SkillType identity plus an array of integer values, registered with
 * TypeRepository for positional serialization. Only the id can pass through the Number accessors.
 * The Values array moves as a whole object through Get and Set.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public partial class Skill
        : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public SkillType Id { get; set; }
        public Int32[] Values { get; set; }

        /// <summary>
        /// Defaults to SkillType.None with a null Values array, so code that reads Values must
        /// allow for null.
        /// </summary>
        public Skill(SkillType id = SkillType.None, Int32[] values = null)
        {
            this.Id = id;
            Values = values;
        }

        static Skill()
        {
            TypeRepository.Register(typeof(Skill), new ComplexTypeInfo(typeof(Skill), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(SkillType), "id", 0, true),
                new RecordFieldInfo(typeof(Int32[]), "values", 1, false),
            }, -333726667, () => new Skill(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return Values;
            }
            return null;
        }

        /// <summary>
        /// The enum goes through int, so a SkillType whose value is 3 comes back as Number 3.
        /// SetNumber reverses this without checking that the number names a defined member.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            if (index == 0)
                return (Number)(int)this.Id;
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (SkillType)value; break;
                case 1: Values = (Int32[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            if (index == 0)
                this.Id = (SkillType)(int)value;
        }

        Identity IIdentifiable.Id { get { return ToIdentityExtensions.ToIdentity(this.Id); } }
    }

}

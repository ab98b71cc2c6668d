/*
 * Pairs an actor display with a message text as a nested record with two columns. It has no
 * numeric columns and no id, so the number accessors do nothing. It does not keep the repository
 * itself, and SetRepository only forwards it to the actor.
 */
using System;
using GeneratedCommon.Dependency;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// プレゼントを案内するアクターとメッセージ
    /// </summary>
    public class GiftGuideInfo : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public DramaActorDisplay Actor { get; set; }
        public string Message { get; set; }

        public GiftGuideInfo(DramaActorDisplay actor = default(DramaActorDisplay), string message = default(string))
        {
            Actor = actor;
            Message = message;
        }

        static GiftGuideInfo()
        {
            TypeRepository.Register(typeof(GiftGuideInfo), new ComplexTypeInfo(typeof(GiftGuideInfo), new RecordFieldInfo[] { new RecordFieldInfo(typeof(DramaActorDisplay), "actor", 0, false), new RecordFieldInfo(typeof(string), "message", 1, false) }, -174591367, () => new GiftGuideInfo()));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Actor;
                case 1: return Message;
            }
            return null;
        }

        /// <summary>
        /// Always returns default(Number), because the switch has no cases and neither column is
        /// numeric.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Both cases are reference casts, so null is accepted and a value of another type
                // throws InvalidCastException.
                case 0: Actor = (DramaActorDisplay)value; break;
                case 1: Message = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
        #endregion

        /// <summary>
        /// A null Actor is skipped. Otherwise the repository is passed to it through
        /// DependentExtensions, and Message needs none.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            if (Actor != null) DependentExtensions.SetRepository<MasterRepository>(Actor, repository);
        }
    }
}

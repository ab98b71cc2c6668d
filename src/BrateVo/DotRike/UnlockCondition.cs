/*
 * Abstract base of unlock conditions. It registers as a merged base type with no fields of its own
 * and lists three subclasses. Discriminator can be overridden; the base returns the enum's default
 * value. The record accessors here have no fields: Get returns null, GetNumber returns the
 * default, and both setters do nothing. The master repository is injected through IDependent and
 * read by subclasses through MasterRepository.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 解禁条件の基底
    /// </summary>
    public abstract class UnlockCondition : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public virtual UnlockConditionType Discriminator => default(UnlockConditionType);

        protected UnlockCondition()
        {
        }

        static UnlockCondition()
        {
            TypeRepository.Register(typeof(UnlockCondition), new MergedBaseTypeInfo(typeof(UnlockCondition), new RecordFieldInfo[0], -635764005, new[] { typeof(UnlockConditionDungeon), typeof(UnlockConditionExpedition), typeof(UnlockConditionPaid) }, null));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
            }
            return null;
        }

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
        /// Stays null until SetRepository is called, so MasterRepository returns null before
        /// injection.
        /// </summary>
        protected MasterRepository _masters;

        protected MasterRepository MasterRepository => _masters;

        /// <summary>
        /// Explicit implementation, so it can only be called through
        /// IDependent&lt;MasterRepository&gt;.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }
    }
}

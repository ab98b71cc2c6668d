/*
 * Stores a drop's probability and an item master id as an indexed record, and resolves that id to
 * its item master through the injected repository. Both fields are plain integers, so the boxed
 * accessors and the numeric accessors cover the same two indexes.
 */
using System;
using GeneratedCommon.Drama;
using GeneratedCommon.Reflection;

namespace BrateVo.DotRike
{
	public class DropCrystal : IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
	{
		protected MasterRepository _masters;

		public Int32 Probability { get; set; }
		public Int32 ItemMasterId { get; set; }
		public DropCrystal(Int32 probability = 0, Int32 itemMasterId = 0)
		{
			this.Probability = probability;
			this.ItemMasterId = itemMasterId;
		}
		static DropCrystal()
		{
			TypeRepository.Register(typeof(DropCrystal), new GeneratedCommon.Reflection.ComplexTypeInfo(
				typeof(DropCrystal), 
				new GeneratedCommon.Reflection.RecordFieldInfo[]{
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "probability", 0, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "item_master_id", 1, true),
				}, 
				-1580897176, 
				() => new DropCrystal(), 
				null));
		}
		
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0:
					return this.Probability;
				case 1:
					return this.ItemMasterId;
			}
			// Returns null, not a boxed zero, for indexes other than 0 and 1.
			return null;
		}
		
		GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0:
					return this.Probability;
				case 1:
					return this.ItemMasterId;
			}
			// Index 2 and above give the default Number.
			return default(GeneratedCommon.Serialization.Number);
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					// Unboxing with (Int32) throws a NullReferenceException on null and an
					// InvalidCastException on a boxed value of any other type, such as a long.
					this.Probability = (Int32)value;
					break;
				case 1:
					this.ItemMasterId = (Int32)value;
					break;
			}
		}
		
		void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0:
					this.Probability = (Int32)value;
					break;
				case 1:
					this.ItemMasterId = (Int32)value;
					break;
			}
		}

        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
			_masters = repository;
        }
		
        private MasterRepository MasterRepository => _masters;
		
        /// <summary>
        /// Looks the item up again on every access; SetRepository must run first, or the null
        /// repository makes this throw a NullReferenceException.
        /// </summary>
        public ItemMaster ItemMaster => MasterRepository.GetItem(this.ItemMasterId);
    }
}

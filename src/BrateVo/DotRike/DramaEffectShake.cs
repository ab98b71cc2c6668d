/*
 * Shake variant of DramaEffect, which adds an optional Distance to the inherited wait flag. Like
 * the fade variant, it re-lists the record interfaces, so index 0 maps to
 * IsWaitReactionAfterEffect and index 1 to Distance when an instance is accessed through them. The
 * registration describes the same two indexes and gives a parameterless factory, which leaves both
 * values null.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class DramaEffectShake : DramaEffect, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Discriminator
        /// </summary>
        public override DramaEffectType Discriminator => DramaEffectType.Shake;


        /// <summary>
        /// Distance
        /// </summary>
		public double? Distance { get; set; }
		
        /// <summary>
        /// The base receives default and the flag is then assigned here, so the argument passed in
        /// is the value kept.
        /// </summary>
        public DramaEffectShake(bool? isWaitReactionAfterEffect = default(bool?), double? distance = default(double?)) : base(default)
        {
			IsWaitReactionAfterEffect = isWaitReactionAfterEffect;
			Distance = distance;
        }

		#region Reflectional Behavior
        /// <summary>
        /// This is also the type that DramaEffect.New falls back to for discriminators it does not
        /// match.
        /// </summary>
        static DramaEffectShake()
		{
			TypeRepository.Register(typeof(DramaEffectShake),
				new MergedChildTypeInfo(typeof(DramaEffectShake),
										  new[] {
										  new RecordFieldInfo(typeof(bool?), "is_wait_reaction_after_effect", 0, true),
										  new RecordFieldInfo(typeof(double?), "distance", 1, true)
										  },
										  -781364296, () => new DramaEffectShake(), 1, null
							));

		}
		
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return IsWaitReactionAfterEffect;
				case 1: return Distance;
				default: return null;
			}
		}
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return IsWaitReactionAfterEffect;
				// Distance goes into the Number as a double? and SetNumber reads it back as a
				// double?, so null passes through in both directions.
				case 1: return Distance;
				default: return default;
			}
		}
		
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: IsWaitReactionAfterEffect = (bool?)value; break;
				case 1: Distance = (double?)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: IsWaitReactionAfterEffect = (bool?)value; break;
				case 1: Distance = (double?)value; break;
			}
		}
		#endregion

		#region ManyToOneRelation
		#endregion
		
    }
}

/*
 * Abstract base for drama effects, which holds the shared wait flag and chooses a concrete
 * subclass by its Discriminator. New maps Shake and Fade to their classes and falls back to a
 * DramaEffectShake for any other value, including Unknown. The static constructor registers the
 * base together with both child types and the one shared field at index 0, which each child
 * repeats at the same index.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public abstract partial class DramaEffect : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Discriminator
        /// </summary>
		public virtual DramaEffectType Discriminator => DramaEffectType.Unknown;
        /// <summary>
        /// IsWaitReactionAfterEffect
        /// </summary>
		public bool? IsWaitReactionAfterEffect { get; set; }

        /// <summary>
        /// Subclass constructors pass default here and then assign the flag themselves.
        /// </summary>
        public DramaEffect(bool? isWaitReactionAfterEffect = default)
        {
			IsWaitReactionAfterEffect = isWaitReactionAfterEffect;
        }

        /// <summary>
        /// Discriminator に対応する具象インスタンスを生成するファクトリメソッド
        /// </summary>
        /// <param name="disc">Discriminator</param>
        /// <returns>具象インスタンス</returns>
        public static DramaEffect New(DramaEffectType disc)
        {
			// For example, New(DramaEffectType.Fade) returns a DramaEffectFade whose Discriminator
			// is Fade; an unmatched value drops through to the Shake fallback after the switch.
			switch (disc)
			{
				case DramaEffectType.Shake: return new DramaEffectShake();
				case DramaEffectType.Fade: return new DramaEffectFade();
			}
			return new DramaEffectShake();
		}
		#region Reflectional Behavior
        static DramaEffect()
		{
			TypeRepository.Register(typeof(DramaEffect),
				new MergedBaseTypeInfo(typeof(DramaEffect),
										  new[] {
										  new RecordFieldInfo(typeof(bool?), "is_wait_reaction_after_effect", 0, true)
										  },
										  -302862081,
											new[] { typeof(DramaEffectShake), typeof(DramaEffectFade) },
										  null
							));

		}
		
		/// <summary>
		/// Only index 0 is known at this level; the subclasses re-implement the interface, so calls
		/// through the interface on a child instance reach the child's version instead.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return IsWaitReactionAfterEffect;
				default: return null;
			}
		}
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return IsWaitReactionAfterEffect;
				default: return default;
			}
		}
		
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: IsWaitReactionAfterEffect = (bool?)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: IsWaitReactionAfterEffect = (bool?)value; break;
			}
		}
		#endregion

		#region ManyToOneRelation
		#endregion
		
    }
}

/*
 * Fade variant of DramaEffect, which adds a FadeMode alongside the inherited wait flag. It lists
 * IRecordAccessor and IRecordNumberAccessor again, so for instances of this type its explicit
 * implementations replace the base class's, covering index 0 for the inherited flag and index 1
 * for Mode. The static constructor registers both fields and a parameterless factory.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class DramaEffectFade : DramaEffect, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Discriminator
        /// </summary>
        public override DramaEffectType Discriminator => DramaEffectType.Fade;


        /// <summary>
        /// Mode
        /// </summary>
		public FadeMode Mode { get; set; }
		
        /// <summary>
        /// The base constructor receives default and the flag is then set here; Mode defaults to
        /// FadeMode.In, which is what the registered factory produces.
        /// </summary>
        public DramaEffectFade(bool? isWaitReactionAfterEffect = default(bool?), FadeMode mode = FadeMode.In) : base(default)
        {
			IsWaitReactionAfterEffect = isWaitReactionAfterEffect;
			Mode = mode;
        }

		#region Reflectional Behavior
        static DramaEffectFade()
		{
			TypeRepository.Register(typeof(DramaEffectFade),
				new MergedChildTypeInfo(typeof(DramaEffectFade),
										  new[] {
										  new RecordFieldInfo(typeof(bool?), "is_wait_reaction_after_effect", 0, true),
										  new RecordFieldInfo(typeof(FadeMode), "mode", 1, true)
										  },
										  -898547513, () => new DramaEffectFade(), 2, null
							));

		}
		
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return IsWaitReactionAfterEffect;
				case 1: return Mode;
				default: return null;
			}
		}
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return IsWaitReactionAfterEffect;
				// Mode goes into a Number as its integer value and comes back in SetNumber through
				// an int cast, so both sides depend on the enum's underlying values.
				case 1: return (int)Mode;
				default: return default;
			}
		}
		
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: IsWaitReactionAfterEffect = (bool?)value; break;
				// Unboxing null here throws because Mode is not nullable.
				case 1: Mode = (FadeMode)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: IsWaitReactionAfterEffect = (bool?)value; break;
				case 1: Mode = (FadeMode)(int)value; break;
			}
		}
		#endregion

		#region ManyToOneRelation
		#endregion
		
    }
}

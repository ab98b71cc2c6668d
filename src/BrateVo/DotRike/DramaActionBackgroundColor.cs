/*
 * Defines the background-colour drama action, a record of an optional duration and a Color that is
 * read and written by field index. The static constructor registers the field layout and a factory
 * with TypeRepository. The accessor switches use the same indices, 0 and 1, so the registered list
 * and the switch cases must stay in step.
 */
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class DramaActionBackgroundColor : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        public override DramaActionType Discriminator => DramaActionType.BackgroundColor;
        public Color Color { get; set; }

        public DramaActionBackgroundColor(double? duration = null, Color color = default(Color))
            : base(default(double?))
        {
            Duration = duration;
            Color = color;
        }

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used, so the type
        /// is registered only after something first touches this class.
        /// </summary>
        static DramaActionBackgroundColor()
        {
            TypeRepository.Register(typeof(DramaActionBackgroundColor), new MergedChildTypeInfo(typeof(DramaActionBackgroundColor), new RecordFieldInfo[]{
                new RecordFieldInfo(typeof(double?), "duration", 0, true),
                new RecordFieldInfo(typeof(Color), "color", 1, false)
            }, 543865274, () => new DramaActionBackgroundColor(), 7, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return Color;
            }
            return null;
        }

        /// <summary>
        /// Only Duration is numeric, so index 1 (the Color) and any unknown index return a default
        /// Number.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Duration;
            }
            return new Number();
        }

        /// <summary>
        /// Indices other than 0 and 1 are ignored. Index 1 unboxes to Color, so a null value or a
        /// value of another type throws.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                case 1: Color = (Color)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
            }
        }
    }
}

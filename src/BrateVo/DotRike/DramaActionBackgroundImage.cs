/*
 * Models the background-image action: an optional duration and an optional image id, both nullable
 * numbers that are exposed by field index. The static constructor registers the field names,
 * indices and a parameterless factory with TypeRepository. The four accessor methods read and
 * write the same indices.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class DramaActionBackgroundImage : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        public override DramaActionType Discriminator => DramaActionType.BackgroundImage;
        public int? ImageId { get; set; }

        public DramaActionBackgroundImage(double? duration = null, int? imageId = null)
            : base(default(double?))
        {
            Duration = duration;
            ImageId = imageId;
        }

        static DramaActionBackgroundImage()
        {
            TypeRepository.Register(typeof(DramaActionBackgroundImage), new MergedChildTypeInfo(typeof(DramaActionBackgroundImage), new RecordFieldInfo[]{
                new RecordFieldInfo(typeof(double?), "duration", 0, true),
                new RecordFieldInfo(typeof(int?), "image_id", 1, true)
            }, -653196860, () => new DramaActionBackgroundImage(), 8, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return ImageId;
            }
            return null;
        }

        /// <summary>
        /// Both fields are numeric, so index 1 returns ImageId as a Number as well. Unknown indices
        /// give a default Number.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return ImageId;
            }
            return new Number();
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                case 1: ImageId = (int?)value; break;
            }
        }

        /// <summary>
        /// Casts the Number back to double? for index 0 and to int? for index 1. Indices other than
        /// 0 and 1 change nothing.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                case 1: ImageId = (int?)value; break;
            }
        }
    }
}

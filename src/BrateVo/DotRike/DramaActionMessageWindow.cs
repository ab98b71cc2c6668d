/*
 * Models the message-window action, an optional duration and an optional visibility flag,
 * registered with TypeRepository and accessed by field index. The flag is also treated as a
 * number, so it can be read and written through the Number accessors by way of the conversions
 * between bool? and Number.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class DramaActionMessageWindow : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        public override DramaActionType Discriminator => DramaActionType.MessageWindow;
        public bool? Visibility { get; set; }

        public DramaActionMessageWindow(double? duration = null, bool? visibility = null)
            : base(default(double?))
        {
            Duration = duration;
            Visibility = visibility;
        }

        static DramaActionMessageWindow()
        {
            TypeRepository.Register(typeof(DramaActionMessageWindow), new MergedChildTypeInfo(typeof(DramaActionMessageWindow), new RecordFieldInfo[]{
                new RecordFieldInfo(typeof(double?), "duration", 0, true),
                new RecordFieldInfo(typeof(bool?), "visibility", 1, true)
            }, 353200994, () => new DramaActionMessageWindow(), 5, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return Visibility;
            }
            return null;
        }

        /// <summary>
        /// Visibility needs an explicit cast to Number, while Duration converts implicitly. Unknown
        /// indices return a default Number.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return (Number)Visibility;
            }
            return new Number();
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                case 1: Visibility = (bool?)value; break;
            }
        }

        /// <summary>
        /// Index 1 converts the Number back to bool? with an explicit cast. Indices other than 0
        /// and 1 change nothing.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                case 1: Visibility = (bool?)value; break;
            }
        }
    }
}

/*
 * Holds four font sizes and resolves a font size type to one of them. A static constructor
 * registers the record layout with the type repository: four int fields with snake_case names at
 * indices 0 to 3, plus a factory that builds an instance with every size zero. The index-based
 * accessors for objects and Numbers use the same indices. A new field has to be added to the
 * registration and to all four switches at the same index.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class FontSizeSetting : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Small, Large and ExtraLarge get their own sizes; Normal and any other value return
        /// NormalSize.
        /// </summary>
        public int GetFontSize(FontSizeType type)
        {
            switch (type)
            {
                case FontSizeType.Small:
                    return SmallSize;

                case FontSizeType.Large:
                    return LargeSize;

                case FontSizeType.ExtraLarge:
                    return ExtraLargeSize;

                default:
                    return NormalSize;
            }
        }

        public int SmallSize { get; set; }

        public int NormalSize { get; set; }

        public int LargeSize { get; set; }

        public int ExtraLargeSize { get; set; }

        /// <summary>
        /// Every size defaults to 0, which is also what the registered factory produces.
        /// </summary>
        public FontSizeSetting(int smallSize = 0, int normalSize = 0, int largeSize = 0, int extraLargeSize = 0)
        {
            SmallSize = smallSize;
            NormalSize = normalSize;
            LargeSize = largeSize;
            ExtraLargeSize = extraLargeSize;
        }

        /// <summary>
        /// Field indices 0 to 3 here must match the case labels in Get, GetNumber, Set and
        /// SetNumber below.
        /// </summary>
        static FontSizeSetting()
        {
            TypeRepository.Register(typeof(FontSizeSetting), new ComplexTypeInfo(
                typeof(FontSizeSetting),
                new[]
                {
                    new RecordFieldInfo(typeof(int), "small_size", 0, true),
                    new RecordFieldInfo(typeof(int), "normal_size", 1, true),
                    new RecordFieldInfo(typeof(int), "large_size", 2, true),
                    new RecordFieldInfo(typeof(int), "extra_large_size", 3, true),
                },
                -520835964,
                () => new FontSizeSetting(),
                null));
        }

        /// <summary>
        /// Returns the size boxed as an int; an index outside 0 to 3 gives null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return SmallSize;

                case 1:
                    return NormalSize;

                case 2:
                    return LargeSize;

                case 3:
                    return ExtraLargeSize;

                default:
                    return null;
            }
        }

        /// <summary>
        /// An index outside 0 to 3 gives default(Number), not an error.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0:
                    return (Number)SmallSize;

                case 1:
                    return (Number)NormalSize;

                case 2:
                    return (Number)LargeSize;

                case 3:
                    return (Number)ExtraLargeSize;

                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// Unboxing needs a boxed int, so any other boxed type throws InvalidCastException; an
        /// index outside 0 to 3 is ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    SmallSize = (int)value;
                    break;

                case 1:
                    NormalSize = (int)value;
                    break;

                case 2:
                    LargeSize = (int)value;
                    break;

                case 3:
                    ExtraLargeSize = (int)value;
                    break;
            }
        }

        /// <summary>
        /// Uses Number's explicit conversion to int; an index outside 0 to 3 is ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    SmallSize = (int)value;
                    break;

                case 1:
                    NormalSize = (int)value;
                    break;

                case 2:
                    LargeSize = (int)value;
                    break;

                case 3:
                    ExtraLargeSize = (int)value;
                    break;
            }
        }
    }
}

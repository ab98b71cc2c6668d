/*
 * Splits a nine-position message anchor into separate horizontal and vertical alignments. The
 * horizontal mapping reads the anchor's column (Left, Center, Right), and the vertical mapping
 * reads its row (Upper, Middle, Lower). Anchor values outside the nine named cases fall back to
 * Left and Top, the same result as UpperLeft.
 */
using PrimitiveTypes = BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.DotRike
{
    static class DramaMessageAnchorExtensions
    {
        /// <summary>
        /// Only the column counts here, so UpperLeft, MiddleLeft and LowerLeft all give Left.
        /// </summary>
        public static PrimitiveTypes.HorizontalAlignment ToHorizontalAlignment(this DramaMessageAnchor anchor)
        {
            switch (anchor)
            {
                case DramaMessageAnchor.UpperLeft:
                case DramaMessageAnchor.MiddleLeft:
                case DramaMessageAnchor.LowerLeft:
                    return PrimitiveTypes.HorizontalAlignment.Left;

                case DramaMessageAnchor.UpperCenter:
                case DramaMessageAnchor.MiddleCenter:
                case DramaMessageAnchor.LowerCenter:
                    return PrimitiveTypes.HorizontalAlignment.Center;

                case DramaMessageAnchor.UpperRight:
                case DramaMessageAnchor.MiddleRight:
                case DramaMessageAnchor.LowerRight:
                    return PrimitiveTypes.HorizontalAlignment.Right;

                // Any value not listed above is treated as left-aligned.
                default:
                    return PrimitiveTypes.HorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// Only the row counts here, so every Upper anchor gives Top, whatever its column.
        /// </summary>
        public static PrimitiveTypes.VerticalAlignment ToVerticalAlignment(this DramaMessageAnchor anchor)
        {
            switch (anchor)
            {
                case DramaMessageAnchor.UpperLeft:
                case DramaMessageAnchor.UpperCenter:
                case DramaMessageAnchor.UpperRight:
                    return PrimitiveTypes.VerticalAlignment.Top;

                case DramaMessageAnchor.MiddleLeft:
                case DramaMessageAnchor.MiddleCenter:
                case DramaMessageAnchor.MiddleRight:
                    return PrimitiveTypes.VerticalAlignment.Middle;

                case DramaMessageAnchor.LowerLeft:
                case DramaMessageAnchor.LowerCenter:
                case DramaMessageAnchor.LowerRight:
                    return PrimitiveTypes.VerticalAlignment.Bottom;

                // Any value not listed above is treated as top-aligned.
                default:
                    return PrimitiveTypes.VerticalAlignment.Top;
            }
        }
    }
}

/*
 * Stairs on the field. FieldStairsFactory creates the stairs sprite at a cell's position, and
 * FieldStairs forwards visibility to that sprite. Disposing the wrapper disposes the sprite.
 */
using System;

namespace InGame
{
    public class FieldStairs : IDisposable
    {
        private SSStairs _ssStairs;

        public FieldStairs(SSStairs ssStairs)
        {
            _ssStairs = ssStairs;
        }

        public bool Visible
        {
            get
            {
                return _ssStairs.Visible;
            }

            set
            {
                _ssStairs.Visible = value;
            }
        }

        public void Dispose()
        {
            _ssStairs.Dispose();
        }
    }

    public static class FieldStairsFactory
    {
        // 階段
        public static FieldStairs Create(Loc loc)
        {
            SSStairs ssStairs = SSStairs.Create(loc.ToPosition());
            return new FieldStairs(ssStairs);
        }
    }
}

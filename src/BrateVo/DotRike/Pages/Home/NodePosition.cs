/*
 * Integer grid position for nodes on the home screen, with component-wise + and -, equality, and a
 * projection to a 2D UI position. Equality, != and the hash use only X and Y. Positions that
 * differ only in height Z therefore compare equal and act as the same dictionary key, while + and
 * - carry all three components.
 */
using UnityEngine;

namespace BrateVo.DotRike.Pages.Home
{
    public struct NodePosition
    {
        private const float NodeBaseX = 40f;

        private const float NodeBaseY = -171f;

        private const float NodeW = 80f;

        private const float NodeH = 40f;

        private const float NodeHeightW = 30f;

        private const float NodeHeightH = 44f;

        public NodePosition(int x, int y, int z = 0)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public int X { get; set; }

        public int Y { get; set; }

        public int Z { get; set; }

        public static NodePosition operator +(NodePosition a, NodePosition b)
        {
            return new NodePosition(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static NodePosition operator -(NodePosition a, NodePosition b)
        {
            return new NodePosition(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static bool operator ==(NodePosition lhs, NodePosition rhs)
        {
            return lhs.X == rhs.X && lhs.Y == rhs.Y;
        }

        public static bool operator !=(NodePosition lhs, NodePosition rhs)
        {
            return lhs.X != rhs.X || lhs.Y != rhs.Y;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is NodePosition)) return false;

            var other = (NodePosition)obj;
            return X == other.X && Y == other.Y;
        }

        public override int GetHashCode()
        {
            int hashCode = 1861411795;
            hashCode = hashCode * -1521134295 + X.GetHashCode();
            hashCode = hashCode * -1521134295 + Y.GetHashCode();
            return hashCode;
        }

        public Vector2 ToVector()
        {
            int xadd;
            int yadd;
            xadd = X + Y;
            yadd = X - Y;

            // Worked example: X=1, Y=0, Z=0 gives xadd=1 and yadd=1, so the result is (40+80,
            // -171-40) = (120, -211). With Z=1, the next line lifts y by 44 to -167.
            var vec = new Vector2(NodeBaseX + NodeW * xadd, NodeBaseY - NodeH * yadd);

            vec.y += Z * NodeHeightH;

            return vec;
        }
    }
}

/*
 * Gives the eight directions a circular order: Up, RightUp, Right, RightDown, Down, LeftDown,
 * Left, LeftUp. Rotations, opposites, diagonality and grid deltas all derive from that order. Left
 * and Right are two-step turns built on the one-step rotations, and Dirs supplies the full list
 * plus random picks from it.
 */
using BrateVo.DotRike;
using WelneLio.Randoms;

namespace InGame {
    public static class DirExtensions {
        /// <summary>
        /// Steps one eighth turn clockwise n times, so n = 2 is a right angle. An n of 0 or less
        /// returns dir unchanged, and a value outside the eight cases stays put on every step.
        /// </summary>
        public static Dir Clockwise (this Dir dir, int n = 1) {
            var result = dir;
            for (var i=0; i < n; i++) switch (result) {
                case Dir.Up    : result = Dir.RightUp; break;                
                case Dir.RightUp  : result = Dir.Right; break;
                case Dir.Right  : result = Dir.RightDown; break;
                case Dir.RightDown  : result = Dir.Down; break;
                case Dir.Down  : result = Dir.LeftDown; break;
                case Dir.LeftDown  : result = Dir.Left; break;                            
                case Dir.Left  : result = Dir.LeftUp; break;
                case Dir.LeftUp  : result = Dir.Up; break;                
            }
            return result;
        }
        
        /// <summary>
        /// Mirror of Clockwise, so Anticlockwise(k) undoes Clockwise(k) for any of the eight
        /// directions.
        /// </summary>
        public static Dir Anticlockwise (this Dir dir, int n = 1) {
            var result = dir;
            for (var i=0; i < n; i++) switch (result) {
                case Dir.Up    : result = Dir.LeftUp; break;                
                case Dir.LeftUp  : result = Dir.Left; break;
                case Dir.Left  : result = Dir.LeftDown; break;
                case Dir.LeftDown  : result = Dir.Down; break;
                case Dir.Down  : result = Dir.RightDown; break;
                case Dir.RightDown  : result = Dir.Right; break;                            
                case Dir.Right  : result = Dir.RightUp; break;
                case Dir.RightUp  : result = Dir.Up; break;                
            }
            return result;
        }

        /// <summary>
        /// Gives the same result as four eighth turns.
        /// </summary>
        public static Dir Opposite (this Dir dir) {
            switch (dir) {
                case Dir.Up : return Dir.Down;
                case Dir.RightUp: return Dir.LeftDown;
                case Dir.Right: return Dir.Left;
                case Dir.RightDown : return Dir.LeftUp;                
                
                case Dir.Down : return Dir.Up;
                case Dir.LeftDown: return Dir.RightUp;
                case Dir.Left: return Dir.Right;
                case Dir.LeftUp: return Dir.RightDown;                
            }
            // Reached only for a value outside the eight directions, which maps to Down.
            return Dir.Down;
        }
        public static Dir Left (this Dir dir) {
            // Two anticlockwise steps, e.g. Up becomes Left and RightUp becomes LeftUp.
            return dir.Anticlockwise(2);
        }
        public static Dir DiagonallyLeft (this Dir dir) {
            // One anticlockwise step, e.g. Up becomes LeftUp.
            return dir.Anticlockwise(1);
        }
        public static Dir Right (this Dir dir) {
            // Two clockwise steps, e.g. Up becomes Right.
            return dir.Clockwise(2);
        }
        public static Dir DiagonallyRight (this Dir dir) {
            return dir.Clockwise(1);
        }
        
        public static bool IsDiagonal (this Dir dir) {
            switch (dir) {
                case Dir.RightUp:
                case Dir.RightDown: 
                case Dir.LeftUp:
                case Dir.LeftDown: 
                    return true;
                default: return false;
            }
        }
              
        /// <summary>
        /// The first component is -1 when moving Up and +1 when moving Down. The second is +1
        /// toward Right and -1 toward Left, so RightDown gives (+1, +1).
        /// </summary>
        public static Loc Delta (this Dir dir) {
            var du = 0;
            var dv = 0;
            switch (dir) {
                case Dir.Up    : du = -1; dv = 0; break;
                        
                case Dir.RightUp  : du = -1; dv = +1; break;                
                case Dir.Right  : du = 0; dv = +1; break;
                case Dir.RightDown  : du = +1; dv = +1; break;
                case Dir.Down  : du = +1; dv = 0; break;
                case Dir.LeftDown  : du = +1; dv = -1; break;                            
                case Dir.Left  : du = 0; dv = -1; break;
                case Dir.LeftUp  : du = -1; dv = -1; break;                     
                default:
                    // For an unknown value the assert fires; if execution continues, the delta is
                    // (0, 0).
                    Assert.IsTrue(false);
                    break;
            }
            return new Loc(du, dv);
        }
    }
    public static class Dirs {
        public static Dir[] All
        {
            get
            {
            	// Builds a new array on every access, in clockwise order from Up, so callers can
            	// reorder it without affecting others.
            	return new Dir[] { Dir.Up, Dir.RightUp, Dir.Right, Dir.RightDown, Dir.Down, Dir.LeftDown, Dir.Left, Dir.LeftUp };
            }
        }

        public static Dir[] RandomDirs (RandomBase random) 
        {
            // Returns all eight directions in a random order drawn from the given generator.
            return All.InplaceShuffle(random);
        }
        
        public static Dir RandomDir (RandomBase random)
        {
        	// Picks one of the eight directions with the given generator.
        	return All.Choose(random);
        }
    }
}

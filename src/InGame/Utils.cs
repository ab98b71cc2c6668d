/*
 * Static helpers for the game. They cover grid-direction conversion, digit splitting, clamping,
 * sizes and scales derived from Config.ActualMapChipSize against a 40-dot chip, and weighted or
 * percent-based random choice through RandomBase. Further helpers trim and pad char maps, take set
 * differences, create SpriteStudio objects, and decide whether a character turns toward an actor.
 * Most methods are independent and share no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelneLio;
using WelneLio.Randoms;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    public static class Utils
    {
        /// <summary>
        /// Maps a sign pair to one of eight directions, with row -1 as Up and column -1 as Left.
        /// The pair (0,0) or any value outside -1..1 ends in an assert and returns Up.
        /// </summary>
        private static Dir ToDirInternal(int deltaRow, int deltaCol)
        {
            switch (deltaRow) {
            case -1:
                switch (deltaCol) {
                case -1: return Dir.UpLeft;
                case 0: return Dir.Up;
                case 1: return Dir.UpRight;
                }
                break;
            case 0:
                switch (deltaCol) {
                case -1: return Dir.Left;
                case 0:
                    // never
                    Assert.IsTrue(false);
                    break;
                case 1: return Dir.Right;
                }
                break;
            case 1:
                switch (deltaCol) {
                case -1: return Dir.DownLeft;
                case 0: return Dir.Down;
                case 1: return Dir.DownRight;
                }
                break;
            }

            Assert.Fail();
            return Dir.Up;
        }

        public static Dir ToDir(Loc delta)
        {
            // Math.Sign collapses any distance, so a delta of (-3, 2) becomes (-1, 1), which is
            // UpRight.
            return ToDirInternal(Math.Sign(delta.Row), Math.Sign(delta.Col));
        }

        /// <summary>
        /// Returns the decimal digits, most significant first. For 305 the loop collects 5, 0, 3,
        /// and reversing gives [3, 0, 5]. Zero is handled separately because the loop would not
        /// run.
        /// </summary>
        public static int[] Digits(int n)
        {
            Assert.IsTrue(n >= 0);

            if (n == 0)
                return new int[]{ 0 };

            List<int> result = new List<int>();
            for (int i = n; i > 0; i /= 10) {
                result.Add(i % 10);
            }
            result.Reverse();

            return result.ToArray();
        }

        /// <summary>
        /// The value is compared against low first, so it returns low whenever val is below low.
        /// </summary>
        public static T Clamp<T>(T val, T low, T high) where T : IComparable<T>
        {
            if (val.CompareTo(low) < 0)
                return low;

            if (val.CompareTo(high) > 0)
                return high;

            return val;
        }

        public static float GameScreenRadius()
        {
            const float screenX = 4.4f;
            // radius = chip size × 4.4 / cos(45°), which is about chip size × 6.22.
            float radius = Config.ActualMapChipSize * screenX / Mathf.Cos(Mathf.PI / 4f);
            return radius;
        }

        public static Vector3 ClampInScreen(this Vector3 src, Vector3 dst)
        {
            // True only when both x and y differ, that is, a diagonal move. The limit is then 4 ×
            // 1.5 = 6 chips; otherwise it is 4 × 1.1 = 4.4 chips.
            bool isRow2Row = !Mathf.Approximately(src.x, dst.x) && !Mathf.Approximately(src.y, dst.y);
            const float half = 4f;
            float mapchipSize = Config.ActualMapChipSize * (half * (isRow2Row ? 1.5f : 1.1f));
            return ClampIn(src, dst, mapchipSize);
        }

        /// <summary>
        /// Compares only x and y. Within the limit, dst is returned unchanged. Otherwise the result
        /// is the point at distance limit from src toward dst, keeping dst.z. For example, src
        /// (0,0), dst (10,0) and limit 4 give (4,0).
        /// </summary>
        public static Vector3 ClampIn(Vector3 src, Vector3 dst, float limit)
        {
            Vector2 src2 = new Vector2(src.x, src.y);
            Vector2 dst2 = new Vector2(dst.x, dst.y);

            if (Vector2.Distance(src2, dst2) <= limit)
                return dst;

            Vector2 dir = dst2 - src2;
            Vector2 nDir = dir.normalized * limit;
            Vector2 pos = src2 + nDir;
            return new Vector3(pos.x, pos.y, dst.z);
        }

        /// <summary>
        /// Every slot gets the same val, so for a reference type all slots share one instance.
        /// </summary>
        public static T[] CreateArray<T>(int n, T val = default(T))
        {
            T[] xs = new T[n];
            for (int i = 0; i < n; i++) {
                xs[i] = val;
            }
            return xs;
        }

        public static T[,] CreateArray2D<T>(int rows, int cols, T val = default(T))
        {
            T[,] xs = new T[rows, cols];
            for (int i = 0; i < rows; i++) {
                for (int j = 0; j < cols; j++) {
                    xs[i, j] = val;
                }
            }
            return xs;
        }

        public static float CalcMapChipScaleFactor()
        {
            // With a 40-dot chip as the base, a chip size of 0.4 gives a factor of 1.
            return 100f * Config.ActualMapChipSize / 40f;
        }

        public static float CalcActualSize(float pngSize)
        {
            return Config.ActualMapChipSize * pngSize / 40f;
        }

        public static Vector3 SubstituteZ(Vector3 position, float z)
        {
            Vector3 newPosition = position;
            newPosition.z = z;
            return newPosition;
        }

        public static Vector3 GetSpriteStudioScale()
        {
            float s = Config.SpriteStudioScale;
            return new Vector3(s, s, 1f);
        }

        public static Vector3 GetMapChipScale()
        {
            float s = CalcMapChipScaleFactor();
            return new Vector3(s, s, 1f);
        }

        /// <summary>
        /// A probability of 0 or below never fires and 100 or above always fires, without drawing.
        /// Otherwise a draw of 1 to 100 fires when it is at most the probability, so 30 fires on 30
        /// of 100 draws.
        /// </summary>
        public static bool IsFire(this int probability, RandomBase random)
        {
            if (probability <= 0)
                return false;

            if (probability >= 100)
                return true;

            return random.Next(1, 101) <= probability;
        }

        /// <summary>
        /// Same as IsFire, on a scale of 10000 with draws from 1 to 10000.
        /// </summary>
        public static bool IsFirePermyriad(int probability, RandomBase random)
        {
            if (probability <= 0)
                return false;

            if (probability >= 10000)
                return true;

            return random.Next(1, 10001) <= probability;
        }

        /// <summary>
        /// Picks index i with chance weights[i] / total. For [2,3,5] a draw of 1 to 10 maps 1–2 to
        /// index 0, 3–5 to index 1 and 6–10 to index 2.
        /// </summary>
        public static int ChooseWithProbability(int[] weights, RandomBase random)
        {
            int total = weights.Sum();
            int value = random.Next(1, total + 1);
            int accum = 0;
            for (int i = 0; i < weights.Length; i++) {
                accum += weights[i];
                if (accum >= value)
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// Each sample is an independent draw, so indices can repeat.
        /// </summary>
        public static int[] SampleWithProbability(int samples, int[] weights, RandomBase random)
        {
            return Extensions.RepeatFunc(samples, () => ChooseWithProbability(weights, random)).ToArray();
        }

        /// <summary>
        /// Pads the weights with a remainder slot meaning "none". For percent weights [20,30], 50
        /// is appended, and drawing that slot returns false. If the weights reach total, there is
        /// no padding and an index is always chosen.
        /// </summary>
        private static bool ChooseWithInternal(int[] weights, int total, RandomBase random, out int selectedIndex)
        {
            selectedIndex = 0;
            List<int> allWeights = new List<int>(weights);
            int sum = weights.Sum();
            if (sum < total) {
                allWeights.Add(total - sum);
            }

            int index = ChooseWithProbability(allWeights.ToArray(), random);
            if (index < weights.Length) {
                selectedIndex = index;
                return true;
            }
            return false;
        }

        public static bool ChooseWithPercent(int[] weights, RandomBase random, out int selectedIndex)
        {
            return ChooseWithInternal(weights, 100, random, out selectedIndex);
        }

        public static bool ChooseWithPermyriad(int[] weights, RandomBase random, out int selectedIndex)
        {
            return ChooseWithInternal(weights, 10000, random, out selectedIndex);
        }

        /// <summary>
        /// Partial Fisher-Yates on a copy, which picks n distinct positions without changing the
        /// input. Overwriting pool[j] with pool[i] keeps every unpicked element in the positions
        /// after i.
        /// </summary>
        public static T[] ChooseN<T>(T[] array, int n, RandomBase random)
        {
            Assert.IsTrue(n <= array.Length);

            T[] result = new T[n];
            T[] pool = array.ToArray();
            for (int i = 0; i < n; i++) {
                int j = random.Next(i, pool.Length);
                result[i] = pool[j];
                pool[j] = pool[i];
            }
            return result;
        }

        /// <summary>
        /// Reads flat (value, percent) pairs and ignores a trailing odd element. For [7,30,9,20], 7
        /// is returned 30% of the time, 9 20%, and null in the remaining 50%.
        /// </summary>
        public static int? ChooseWithCandidates(int[] candidates, RandomBase random)
        {
            if (candidates == null || candidates.Length == 0)
                return null;

            List<int> values = new List<int>();
            List<int> weights = new List<int>();
            for (int i = 0; i < candidates.Length; i += 2) {
                if (i + 1 >= candidates.Length)
                    break;
                values.Add(candidates[i]);
                weights.Add(candidates[i + 1]);
            }

            if (values.Count == 0)
                return null;

            int index;
            if (ChooseWithPercent(weights.ToArray(), random, out index) && 0 <= index && index < values.Count)
                return values[index];

            return null;
        }

        public static int RandomRange(int minInclusive, int maxInclusive, RandomBase random)
        {
            int min = minInclusive;
            // A reversed range collapses to min, so (5, 3) always returns 5.
            int max = Math.Max(min, maxInclusive);
            return random.Next(min, max + 1);
        }

        public static int RandomRange(int minInclusive, int maxInclusive, System.Random random)
        {
            int min = minInclusive;
            int max = Math.Max(min, maxInclusive);
            return random.Next(min, max + 1);
        }

        public static int TemporaryRandomRange(int minInclusive, int maxInclusive)
        {
            int min = minInclusive;
            int max = Math.Max(min, maxInclusive);
            // The integer overload of UnityEngine.Random.Range excludes its maximum, hence the +1.
            return UnityEngine.Random.Range(min, max + 1);
        }

        public static int TemporaryRandom(int maxExclusive)
        {
            // Returns 0 through maxExclusive - 1.
            return TemporaryRandomRange(0, maxExclusive - 1);
        }

        public static string FormatElapsedTime(TimeSpan timeSpan)
        {
            // Shows only the hours and minutes components, zero-padded. Days are dropped, so
            // 1:05:30 becomes "01:05".
            return string.Format("{0}:{1}", timeSpan.Hours.ToString("00"), timeSpan.Minutes.ToString("00"));
        }

        public static float Sq(float x)
        {
            return x * x;
        }

        public static float Dot2Size(int dots)
        {
            return Config.ActualMapChipSize * dots / 40f;
        }

        public static Size GetSpriteStudioScreenSize()
        {
            return new Size(Config.ViewWidth, Config.ViewHeight);
        }

        public static float GetCameraOffsetY()
        {
            // Converts the debug offset from 40-dot units to world units and negates it.
            return -DebugConfig.CameraOffsetY * (Config.ActualMapChipSize / 40f);
        }

        public static Vector3 GetCameraOffset()
        {
            return new Vector3(0f, GetCameraOffsetY());
        }

        /// <summary>
        /// Interpolates x and y only, and takes z from the argument.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t, float z)
        {
            return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), z);
        }

        public static float Distance2D(this Vector3 a, Vector3 b)
        {
            return Vector2.Distance(new Vector2(a.x, a.y), new Vector2(b.x, b.y));
        }

        /// <summary>
        /// Finds the quad cell nearest dstLoc and the direction from it toward dstLoc. A diagonal
        /// direction yields that single cell. Otherwise the neighbour to the right or left that is
        /// also in the quad is added. First throws if neither side is in the quad.
        /// </summary>
        public static Tuple<Loc[], Dir> CalcFrontQuad(Loc srcQuadLoc, Loc dstLoc)
        {
            Loc[] quad = srcQuadLoc.Quad();
            Loc nearest = dstLoc.NearestLoc(quad);
            Dir dir = nearest.Toward(dstLoc);
            if (DirExtensions.IsDiagonal(dir))
                return Tuple.Create(new Loc[]{ nearest }, dir);

            Loc[] sides = new Loc[]{ nearest.Forward(DirExtensions.Right(dir)), nearest.Forward(DirExtensions.Left(dir)) };
            Loc side = sides.First(e => Array.IndexOf(quad, e) != -1);
            return Tuple.Create(new Loc[]{ nearest, side }, dir);
        }

        public static GameObject CreateSpriteStudioGameObject(Transform parent, string path)
        {
            return CreateSpriteStudioGameObject(parent, path, Vector3.zero);
        }

        public static GameObject CreateSpriteStudioGameObject(Transform parent, string path, Vector3 position)
        {
            GameObject prefab = AssetBundleAssetLoader.Load<GameObject>(path);
            if (prefab == null) {
                // A missing prefab is asserted against.
                Assert.Fail("prefab not found: path:{0}", path);
            }

            GameObject gameObject = UnityEngine.Object.Instantiate(prefab);
            gameObject.transform.SetParent(parent);
            gameObject.transform.localScale = GetSpriteStudioScale();
            // Set after parenting, so this is a world position, while the scale is local.
            gameObject.transform.position = position;
            return gameObject;
        }

        // for deubgging
        public static void DisplayRandomState(RandomBase random, string caption = "")
        {
            byte[] state = new byte[random.StateLength];
            random.SaveState(state, 0);
        }

        /// <summary>
        /// mapから#を取り除いた範囲を矩形にして返す
        /// row, colが最小のLocも返す
        /// </summary>
        public static Tuple<char[, ], Loc> TrimMargin(char[, ] map)
        {
            int rows = map.GetLength(0);
            int cols = map.GetLength(1);
            // Starting the minimums at int.MaxValue and the maximums at 0 lets the first non-'#'
            // cell set all four bounds.
            int minRow = int.MaxValue;
            int maxRow = 0;
            int minCol = int.MaxValue;
            int maxCol = 0;
            for (int r = 0; r < rows; r++) {
                for (int c = 0; c < cols; c++) {
                    if (map[r, c] == '#')
                        continue;   // space not included
                    minRow = Math.Min(minRow, r);
                    maxRow = Math.Max(maxRow, r);
                    minCol = Math.Min(minCol, c);
                    maxCol = Math.Max(maxCol, c);
                }
            }

            // The bounds are inclusive. Non-'#' cells in rows 2–4 and columns 1–3 give a 3×3
            // result and Loc (2, 1).
            int rows2 = maxRow - minRow + 1;
            int cols2 = maxCol - minCol + 1;
            char[, ] map2 = new char[rows2, cols2];
            for (int r = 0; r < rows2; r++) {
                for (int c = 0; c < cols2; c++) {
                    map2[r, c] = map[r + minRow, c + minCol];
                }
            }

            return Tuple.Create(map2, new Loc(minRow, minCol));
        }

        /// <summary>
        /// mapを指定の分だけmarginを付けて返す
        /// marginはすべて#
        /// </summary>
        public static char[, ] WithMargin(char[, ] map, int marginRow, int marginCol)
        {
            // The margin is added on both sides, so a 3×5 map with margins 1 and 2 becomes 5×9,
            // with the original cells offset by (1, 2).
            int rows = map.GetLength(0) + marginRow * 2;
            int cols = map.GetLength(1) + marginCol * 2;
            char[, ] viewMap = CreateArray2D(rows, cols, '#');
            for (int r = 0; r < map.GetLength(0); r++) {
                for (int c = 0; c < map.GetLength(1); c++) {
                    viewMap[r + marginRow, c + marginCol] = map[r, c];
                }
            }
            return viewMap;
        }

        /// <summary>
        /// The result is built from a HashSet, so duplicates in xs are merged and the original
        /// order is not kept.
        /// </summary>
        public static T[] ExceptWith<T>(T[] xs, IEnumerable<T> other) where T : IEquatable<T>
        {
            var set = new HashSet<T>(xs);
            set.ExceptWith(other);
            return set.ToArray();
        }

        public static T[] ExceptWith<T>(this T[] xs, IEnumerable<T> other1, IEnumerable<T> other2) where T : IEquatable<T>
        {
            var set = new HashSet<T>(xs);
            set.ExceptWith(other1);
            set.ExceptWith(other2);
            return set.ToArray();
        }

        /// <summary>
        /// Unity runs the nested enumerator returned by cont as a coroutine once the delay has
        /// passed.
        /// </summary>
        public static IEnumerator DelayThen(float secondsDelay, Func<IEnumerator> cont)
        {
            yield return new WaitForSeconds(secondsDelay);
            yield return cont();
        }

        public static void TurnAroundTargetIfNeeded(CharacterBase target, CharacterBase actor, MainSystem sys)
        {
            Assert.IsNotNull(target);
            Assert.IsNotNull(actor);

            // Only Player targets turn. They do not turn toward themselves, while asleep, or when
            // an enemy stands on their front cell.
            if (ReferenceEquals(target, actor))
                return;

            if (target is Player) {
                if (target.IsStatus(StatusType.Sleep))
                    return;

                if (sys.ExistsEnemy(target.Front()))
                    return;

                target.TurnAround(actor);
            }
        }

        public static bool IsMetalBody(this CharacterBase character)
        {
            // Any character that is not an Enemy counts as not metal.
            Enemy enemy = character as Enemy;
            return enemy != null && (enemy.IsMetalKingSlime || enemy.IsMetalSlime);
        }
    }
}

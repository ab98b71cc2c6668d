/*
 * Randomly reorders an array in place, drawing each swap partner from the caller's random source.
 * InplaceShuffle runs the same shuffle and returns the same array instance, so the call can be
 * chained.
 */
using WelneLio.Randoms;

namespace BrateVo.DotRike
{
    public static class ArrayExtensions
    {
        public static void Shuffle<T>(this T[] ary, RandomBase random)
        {
            for(var i = 0; i < ary.Length; i++)
            {
                var changeIndex = random.Next(ary.Length);
                var workItem = ary[i];
                ary[i] = ary[changeIndex];
                ary[changeIndex] = workItem;
            }
        }

        public static T[] InplaceShuffle<T>(this T[] ary, RandomBase random)
        {
            ary.Shuffle(random);
            return ary;
        }
    }
}

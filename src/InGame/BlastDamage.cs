/*
 * Holds a blast damage type with a minimum and a maximum, and rolls a damage value from them with
 * the given random source.
 */
using WelneLio.Randoms;
using UnityEngine;

namespace InGame
{
    /// BlastDamage
    public struct BlastDamage
    {
        /// ダメージの種類を決める。
        /// このオブジェクトが生成された時点で確定する。
        public BlastDamageType Type;
        /// 値
        private int MinValue;
        /// 値
        private int MaxValue;

        /// コンストラクタ
        public BlastDamage(BlastDamageType type)
        {
            Type = type;
            MinValue = 0;
            MaxValue = 0;
        }

        /// コンストラクタ
        public BlastDamage(BlastDamageType type, int min, int max)
        {
            Type = type;
            MinValue = min;
            MaxValue = max;
        }

        /// ダメージ計算の実体
        public int GetDamege(RandomBase random)
        {
            // The minimum is raised to 1 first, so the type-only constructor passes 1 and 0 to
            // RandomRange.
            return Utils.RandomRange(Mathf.Max(1, MinValue), MaxValue, random);
        }
    }
}

using System;

namespace BrateVo.DotRike
{
    [Flags]
    public enum StatusType
    {
        None = 1 << 0,

        LightSleep = 1 << 1,
        DeepSleep = 1 << 2,
        Sleep = 1 << 3,
        Blindness = 1 << 4,
        Eyewash = 1 << 6,
        RevealEnemy = 1 << 7,
        Confusion = 1 << 8,
        OffenseUp = 1 << 9,
        DefenseUp = 1 << 10,
        DoubleSpeed = 1 << 11,
        HalfSpeed = 1 << 12,
        Seal = 1 << 13,
        Invincible = 1 << 14,
        PersistentPoison = 1 << 15,
        Stealth = 1 << 16,

        /// <summary>
        /// 交易の約束
        /// </summary>
        PromiseCrystalDrop = 1 << 17,

        /// <summary>
        /// アイテム落ちやすい
        /// </summary>
        ItemDropProbabilityBonus = 1 << 18,

        /// <summary>
        /// 次に敵を倒した経験値を２倍
        /// </summary>
        ExpBonus = 1 << 19,

        Poison = 1 << 20,
        Paralysis = 1 << 21,

        // 同じ状態の別名 (状態アイコンの名前から)
        Fast = DoubleSpeed,
        Slow = HalfSpeed,
        Sight = Eyewash,
        Pterrorism = PersistentPoison,
        Crystal = PromiseCrystalDrop,
    }
}

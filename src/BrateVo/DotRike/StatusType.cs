/*
 * Gives each character status its own bit, so a set of statuses is held in one int and combined or
 * tested with bitwise OR and AND. About half the members are aliases that share a bit with a
 * primary status, so they add names but no new states.
 */
using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Bits 0 through 31 are all taken, Swelling's 1 &lt;&lt; 31 being the sign bit (int.MinValue,
    /// -2147483648), so a new distinct status would need a wider underlying type.
    /// </summary>
    [Flags]
    public enum StatusType
    {
        /// <summary>
        /// None is bit 0 (value 1), not zero, so it is set and tested like any other status; Normal
        /// shares this bit.
        /// </summary>
        None = 1 << 0,

        LightSleep = 1 << 1,
        DeepSleep = 1 << 2,
        Sleep = 1 << 3,
        Blindness = 1 << 4,
        /// <summary>
        /// Bit 5 is skipped here and given to Decoy further down.
        /// </summary>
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

        /// <summary>
        /// Poison has its own bit, separate from PersistentPoison at bit 15.
        /// </summary>
        Poison = 1 << 20,
        Paralysis = 1 << 21,

        // 同じ状態の別名 (状態アイコンの名前から)
        Fast = DoubleSpeed,
        Slow = HalfSpeed,
        Sight = Eyewash,
        Pterrorism = PersistentPoison,
        Crystal = PromiseCrystalDrop,

        // キャラクター (InGame) の呼び名
        /// <summary>溜め (詠唱) 中: 行動できない</summary>
        Chant = 1 << 22,
        /// <summary>魅了: 受けるダメージが減る</summary>
        Charm = 1 << 23,
        /// <summary>液体金属の守り: 空腹以外のダメージを受けない</summary>
        LiquidCoinAtkBlock = 1 << 24,
        /// <summary>会話中</summary>
        Talk = 1 << 25,
        /// <summary>その場から動かず攻撃もしない (チュートリアルなどの固定フロアの敵)。ダメージを受けると解ける</summary>
        Passive = 1 << 26,
        /// <summary>整列: その場から動かず攻撃もしない (デバッグ用のフロア)</summary>
        Attention = 1 << 27,

        // スキルの状態 (空いているビット)
        /// <summary>オトリ: 敵の攻撃を引きつける</summary>
        Decoy = 1 << 5,
        /// <summary>気絶 (エリクサーで治る)</summary>
        Faint = 1 << 28,
        /// <summary>疲労 (エリクサーで治る)</summary>
        Exhausted = 1 << 29,
        /// <summary>幽霊化 (エリクサーで治る)</summary>
        Ghost = 1 << 30,
        /// <summary>膨張: 鈍足にならない</summary>
        Swelling = 1 << 31,
        /// <summary>
        /// Because aliases share values, ToString on such a value may return any one of its names.
        /// </summary>
        Sleeping = Sleep,
        DeepSleeping = DeepSleep,
        Yawning = LightSleep,
        /// <summary>CharacterBase: 歩く動きが速くなり 2 回行動する (倍速)</summary>
        SlowDown = DoubleSpeed,
        Speedy = DoubleSpeed,
        God = Invincible,
        GhostVision = Eyewash,
        Freeze = Paralysis,

        // ほかの呼び名 (Strategy の日本語名、デバッグメニュー、スキル)
        Normal = None,
        毒 = PersistentPoison,
        暗闇 = Blindness,
        混乱 = Confusion,
        隠密 = Stealth,
        SpeedUp = DoubleSpeed,
        SpeedDown = HalfSpeed,
        SkillSeal = Seal,
        Attack = OffenseUp,
        Defense = DefenseUp,
        ExpUpAct = ExpBonus,
        ItemDropUp = ItemDropProbabilityBonus,
        InBlind = Eyewash,
        /// <summary>
        /// Differs from DeepSleep only by letter case; both are bit 2, value 4.
        /// </summary>
        Deepsleep = DeepSleep,
    }
}

namespace BrateVo.DotRike
{
    public enum StrategyType
    {
        /// <summary>
        /// 通常行動
        /// </summary>
        Normal,

        /// <summary>
        /// 矢を撃つ
        /// </summary>
        ArrowAttack,

        /// <summary>
        /// プレイヤーから逃げる
        /// </summary>
        Runaway,

        /// <summary>
        /// 何も行動しない
        /// </summary>
        MoveRandom,

        /// <summary>
        /// 高速で逃げる
        /// </summary>
        RunawayDoubleSpeed,

        /// <summary>
        /// 眠っている
        /// </summary>
        Sleep,

        /// <summary>
        /// 向いている方向にビームを吐く
        /// </summary>
        Blast,

        /// <summary>
        /// HPが半分以下になるとスキル発動分裂
        /// </summary>
        Division,

        /// <summary>
        /// デビル、デビルドラゴン用ストラテジ
        /// </summary>
        DevilOrDevilDragon,

        /// <summary>
        /// srpg専用
        /// </summary>
        Npc,

        /// <summary>
        /// 物理ダメージを受けると分裂
        /// </summary>
        DivisionByPhysicalDamage,

        /// <summary>
        /// 追いかけてブロック行動をおこなう
        /// </summary>
        Blocker,

        /// <summary>
        /// ボスナイト専用
        /// </summary>
        BossKnight,

        /// <summary>
        /// ソードスライムオリジナル
        /// </summary>
        SwordSlimeOriginal,

        /// <summary>
        /// ソードスライムクローン
        /// </summary>
        SwordSlimeClone
    }
}

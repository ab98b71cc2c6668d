namespace BrateVo.DotRike
{
    /// <summary>
    /// Values are implicit and count from 0 in declaration order, from Normal at 0 to QueenSlime at
    /// 15. Inserting or moving a member renumbers every member after it, so a number kept outside
    /// the enum would then name a different strategy.
    /// </summary>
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
        SwordSlimeClone,

        /// <summary>
        /// 女王スライム専用
        /// </summary>
        QueenSlime,

        // Strategy.cs の名前 (同じ値の別名)。通常 は「隣に来たら待つだけで攻撃しない」行動なので NPC の Npc
        通常 = Npc, 尻尾 = ArrowAttack, 逃げない = Runaway, 死にかけたら逃げる = RunawayDoubleSpeed, ランダム移動 = MoveRandom,
        /// <summary>
        /// Each alias takes the value of the member it names, so aliases add no new values and
        /// follow any renumbering.
        /// </summary>
        部屋から出ない = DevilOrDevilDragon, 女王スライム = QueenSlime, 呪神騎士 = BossKnight, 壁 = Blocker,

        // スキルの名前 (同じ値の別名)。Base は SkillBlast で連鎖して爆発する爆弾の敵
        RunAway = Runaway, Base = Blast,
    }
}

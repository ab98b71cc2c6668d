namespace BrateVo.DotRike
{
    /// <summary>
    /// Every member has an explicit value, so moving a member or a region never changes a number.
    /// Values are grouped by range: 11xx recovery, 12xx attack, 13xx status, 14xx scroll moves,
    /// 22xx to 24xx special effects, 3xxx traps, 4xxx enemy skills and 5xxx crystal bonuses. The
    /// last region takes numbers from several of these ranges, so where a member sits does not tell
    /// its range.
    /// </summary>
    public enum SkillType
    {
        /// <summary>
        /// 0 is the default of any SkillType field, so a field that was never assigned reads as
        /// None.
        /// </summary>
        None = 0,

        #region 回復系スキル

        CureHp = 1100,

        /// <summary>
        /// パン
        /// </summary>
        Bread = 1101,

        /// <summary>
        /// カビたパン
        /// </summary>
        MoldyBread = 1102,

        /// <summary>
        /// パワー回復
        /// </summary>
        RecoverPower = 1103,

        /// <summary>
        /// 継続毒を解除する
        /// </summary>
        RecoverPersistentPoison = 1104,

        /// <summary>
        /// エリクサー
        /// </summary>
        Elixir = 1105,

        /// <summary>
        /// 体力・おなか回復
        /// </summary>
        CureHpAndHunger = 1106,

        #endregion

        #region 攻撃系スキル

        /// <summary>
        /// Some numbers in a sequence are not defined, such as 1202. A new member given a number
        /// that is already used becomes another name for that skill, as IdentifyDirectly is, and
        /// not a new skill.
        /// </summary>
        SimpleDamage = 1200,

        /// <summary>
        /// 対象を含めて最前列の敵全員にダメージを与え吹き飛ばす
        /// </summary>
        FrontLineDamage = 1201,

        /// <summary>
        /// １列に直線貫通攻撃
        /// </summary>
        Thrust = 1203,

        IceRod = 1204,

        #endregion

        #region 状態異常

        DeepSleep = 1300,

        /// <summary>
        /// 混乱
        /// </summary>
        Confusion = 1301,

        /// <summary>
        /// 薬草
        /// </summary>
        Eyewash = 1302,

        /// <summary>
        /// 攻撃力強化
        /// </summary>
        OffenseUp = 1303,

        /// <summary>
        /// 防御力強化
        /// </summary>
        DefenseUp = 1304,

        /// <summary>
        /// 早送り
        /// </summary>
        DoubleSpeed = 1305,

        /// <summary>
        /// 盲目
        /// </summary>
        Blind = 1306,

        /// <summary>
        /// 金縛り
        /// </summary>
        HalfSpeed = 1307,

        /// <summary>
        /// 無敵
        /// </summary>
        Invincible = 1308,

        /// <summary>
        /// 継続毒
        /// </summary>
        PersistentPoison = 1309,

        /// <summary>
        /// 霞(かすみ)
        /// </summary>
        Stealth = 1310,

        /// <summary>
        /// 交易の約束
        /// </summary>
        PromiseCrystalDrop = 1311,

        #endregion

        #region 移動系スキル

        /// <summary>
        /// 巻物　ワープの巻
        /// </summary>
        Warp = 1400,

        /// <summary>
        /// 巻物　位置替えの巻
        /// </summary>
        SwapLoc = 1401,

        /// <summary>
        /// 巻物　武器・弱体化の巻
        /// </summary>
        DowngradeEquippedWeapon = 1402,

        /// <summary>
        /// 巻物　盾・弱体化の巻
        /// </summary>
        DowngradeEquippedShield = 1403,

        /// <summary>
        /// 巻物　空腹の巻
        /// </summary>
        DecreaseSatiety = 1404,

        /// <summary>
        /// 巻物　床の間
        /// </summary>
        MoveNextFloor = 1405,

        /// <summary>
        /// 武器か盾どちらかを弱体化
        /// </summary>
        DowngradeEquippedWeaponOrShield = 1406,

        #endregion

        /// <summary>
        /// 巻物　封印の巻
        /// </summary>
        Seal = 1407,

        #region 特殊効果スキル

        /// <summary>
        /// 敵味方問わず部屋にいる全員に攻撃
        /// </summary>
        DamageInRoom = 2200,
        /// <summary>
        /// IdentifyItem and IdentifyDirectly have the same value. A switch cannot have a case for
        /// both, and turning the value into a name may give either one. Anything keyed on the value
        /// treats them as a single skill.
        /// </summary>
        IdentifyItem = 2400,

        /// <summary>
        /// 識別の巻物: この道具そのものは最初から識別されている (DungeonItemFactory)
        /// </summary>
        IdentifyDirectly = IdentifyItem,

        /// <summary>
        /// 巻物　もぐらの巻き
        /// </summary>
        EnemyTransformation = 2402,

        /// <summary>
        /// 巻物　ミニマップの巻き
        /// </summary>
        DisplayMinimap = 2403,

        UpgradeEquippedWeapon = 2404,
        UpgradeEquippedSheild = 2405,

        /// <summary>
        /// 巻物　千里眼の巻
        /// </summary>
        RevealFloorItemAll = 2406,

        /// <summary>
        /// 巻物　ネズミの巻
        /// </summary>
        RevealFloorEnemyAll = 2407,

        /// <summary>
        /// 巻物　分裂の巻
        /// </summary>
        EnemyDivision = 2408,

        /// <summary>
        /// 巻物　大天の巻
        /// </summary>
        MaxHpUp = 2409,

        /// <summary>
        /// 巻物　剣の巻
        /// </summary>
        MaxPowerUp = 2410,

        /// <summary>
        /// 巻物　器用の巻
        /// </summary>
        MaxSatietyUp = 2411,

        LevelUp = 2413,

        /// <summary>
        /// 脱出の魔石
        /// </summary>
        EscapeDungeon = 2414,

        /// <summary>
        /// 転送の魔石
        /// </summary>
        AutoEscapeDungeon = 2415,

        /// <summary>
        /// 解呪の魔石
        /// </summary>
        RemoveCurse = 2416,

        Revive = 2418,

        /// <summary>
        /// パンダの石
        /// </summary>
        SwapHp = 2419,
         
        HalveHp = 2420,
        DeepSleepInRoom = 2421,
        ForgetMinimapAndIncreaseSatiety = 2422,
        RouletteEnemyTransformation = 2423,
        RepairEquipment = 2424,
        BlindnessInRoom = 2425,

        #endregion

        #region 罠

        /// <summary>
        /// Trap values continue at 3400 after 3200, so nothing in this enum uses 33xx.
        /// </summary>
        TrapArrow = 3200,
        SummonEnemyAround = 3400,
        Blast = 3401,
        Alert = 3402,
        DecayBread = 3403,
        Trip = 3404,
        RemoveEquipment = 3405,
        TrapCurse = 3406,

        #endregion

        #region 敵スキル

        /// <summary>
        /// Enemy skills are split by hundreds: 41xx healing, 42xx breath and area attacks, 44xx
        /// stealing and on-hit effects.
        /// </summary>
        HealEnemy = 4100,
        FireBreath = 4200,

        /// <summary>
        /// ボスの通常攻撃
        /// </summary>
        BossSkillAttack = 4202,

        /// <summary>
        /// ボスドラゴンのビーム
        /// </summary>
        BossDragonBeam = 4203,

        /// <summary>
        /// baby_dragon範囲攻撃
        /// </summary>
        BabyDragonFireBreath = 4204,

        /// <summary>
        /// blocker範囲攻撃
        /// </summary>
        BlockerAttack = 4205,

        /// <summary>
        /// shaman範囲攻撃
        /// </summary>
        ShamanAttack = 4206,

        #endregion

        #region 盗み

        /// <summary>
        /// ScaleEnemy in the last region has this same value, so the one-value rule described for
        /// IdentifyItem applies here too.
        /// </summary>
        Mimic = 4400,
        StealGold = 4401,
        StealItem = 4402,
        SwordSlimeFusion = 4403,

        /// <summary>
        /// 通常攻撃時に盾を弱体化
        /// </summary>
        DowngradeShieldAttack = 4404,

        /// <summary>
        /// 通常攻撃時に盾を弱体化(盾が破損することがある)
        /// </summary>
        AdditionalDowngradeShieldAttack = 4406,

        /// <summary>
        /// 追加継続毒状態
        /// </summary>
        AdditionalPersistentPoison = 4407,

        /// <summary>
        /// 瞬間変化でとび、アライグマになる
        /// </summary>
        RaccoonTransformation = 4408,

        LevelDown = 4409,

        /// <summary>
        /// 追加呪い装着
        /// </summary>
        AdditionalCurseEquipment = 4410,

        AdditionalDowngradeEquippedWeaponOrShield = 4411,

        #endregion

        #region クリスタルボーナススキル

        /// <summary>
        /// Crystal bonus skills are split by hundreds: 51xx recovery, 52xx attacks, 53xx effects on
        /// the whole room, 54xx other effects.
        /// </summary>
        CrystalHeal = 5100,
        CrystalHealAndCurePoison = 5101,
        CrystalSatisfiedAndElixir = 5102,

        /// <summary>
        /// 体力とおなかを回復
        /// </summary>
        CrystalHealHpAndSatiety = 5103,

        /// <summary>
        /// 脱出、回復
        /// </summary>
        CrystalHealAndWarp = 5104,

        CrystalAttackFront1 = 5200,
        CrystalAttackFront3 = 5201,
        CrystalSuccessiveAttack = 5202,
        CrystalAttackAndWarp = 5203,
        CrystalDestruct = 5204,

        /// <summary>
        /// モンスター爆弾、金縛り
        /// </summary>
        CrystalDestructAndHalfSpeed = 5205,

        CrystalShoot3 = 5206,
        CrystalThroughShoot3 = 5207,
        CrystalAttackFrontForCriticalHit = 5208,
        CrystalAttackFront = 5209,
        CrystalFireballThrough = 5210,
        CrystalFireballFront3 = 5211,
        CrystalThrust = 5212,
        CrystalIceFront = 5213,

        /// <summary>
        /// HPの三割ダメージを与える奥義
        /// </summary>
        CrystalPercentageDamageInFloor = 5214,

        /// <summary>
        /// 前方3方向に攻撃、追加効果あり
        /// </summary>
        CrystalAttackFront3AndItemDropProbabilityBonus = 5215,

        CrystalAttackAndHalfSpeed = 5216,
        CrystalConfusionInRoom = 5300,
        CrystalHalfSpeedInRoom = 5301,
        CrystalPersistentPoisonInRoom = 5302,

        /// <summary>
        /// 部屋の敵を深い眠りにおとしいれる
        /// </summary>
        CrystalDeepSleepInRoom = 5303,

        CrystalStealItemAndWarp = 5400,
        CrystalWarpStairsRoom = 5401,

        /// <summary>
        /// 部屋にいる敵を変化させる
        /// </summary>
        CrystalEnemyTransformationInRoom = 5402,

        /// <summary>
        /// 部屋にいる敵を指定して変化させる
        /// </summary>
        CrystalEnemyTransformationToTargetInRoom = 5403,

        /// <summary>
        /// 状態異常耐性抽選を再度実施する
        /// </summary>
        CrystalRedrawBonusAbility = 5404,

        /// <summary>
        /// 効果を与えない。装備中の盾を弱体化
        /// </summary>
        CrystalNoEffectDowngradeEquippedShield = 5405,

        CrystalAttackAndStealItemAndWarp = 5406,

        /// <summary>
        /// 装備中のワンド使用回数を増加
        /// </summary>
        CrystalIncreaseUsageCountForWand = 5407,

        CrystalStealth = 5408,

        /// <summary>
        /// ライトスパーク
        /// </summary>
        CrystalSpark = 5409,

        CrystalBreakTrap = 5410,

        /// <summary>
        /// ２０％の確率で次の一回の倒した敵が２倍の経験値を得る
        /// </summary>
        CrystalExpBonus = 5411,

        #endregion

        #region アイテム・敵の種類を見分けるスキル (固有の効果は使う側の処理にある)

        /// <summary>
        /// 幸運の薬: 飲んでも装備の見た目を戻さない薬 (ActPlayerUseItemBase)
        /// </summary>
        LuckyPotion = 1107,

        /// <summary>
        /// 使うと先に正面を向いて投げる道具 (ActPlayerUseItem)
        /// </summary>
        ThrowToFront = 1205,

        /// <summary>
        /// 指輪: 識別済みの階には置かない (FloorBuilder)
        /// </summary>
        PassionShrink = 2500,

        /// <summary>
        /// 反射の指輪: 識別済みの階には置かない (FloorBuilder)
        /// </summary>
        RingOfReflection = 2501,

        /// <summary>
        /// 落とした敵の力を使う魔石
        /// </summary>
        UseEnemysCrystal = 5500,

        /// <summary>
        /// 落とした敵の力を一度だけ使う魔石
        /// </summary>
        UseEnemysCrystalOneTimeOnly = 5501,

        /// <summary>
        /// アイテムに化ける敵 (ミミック): 階にはアイテムとして置かれ、拾おうとすると現れる (FloorBuilder, ActPlayerEncounterMimic)
        /// </summary>
        ScaleEnemy = Mimic,

        #endregion
    }
}

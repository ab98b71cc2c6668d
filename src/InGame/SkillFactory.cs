/*
 * Turns a Skill definition into the SkillBase subclass that carries out its behaviour, picked by
 * skill.Id and bound to the given owner. Each call builds a new object, so per-use state such as
 * SkillEscapeDungeon's escape fields is never shared between uses. A null skill and any Id without
 * a case both fall back to SkillNone, so Create never returns null. The #region blocks only group
 * cases for reading and have no effect on which case is chosen.
 */
using BrateVo.DotRike;

namespace InGame
{
    public static class SkillFactory
    {
        /// <summary>
        /// skill may be null. skillOwner is passed unchanged to every constructor, and no case
        /// inspects it.
        /// </summary>
        public static SkillBase Create(Skill skill, SkillOwner skillOwner)
        {
            // 敵・パーティで同じスキルID使用するので、ここでAdditional生成などしない方針
            // ID：スキル用パラメータで処理を分ける

            if (skill == null)
            {
                // A null skill still gets a SkillNone, but that SkillNone receives the null skill
                // itself, unlike the default branch, which builds a new None Skill.
                return new SkillNone(skill, skillOwner);
            }

            // Dispatch uses only Id. The whole Skill, with its parameters, is handed to the
            // subclass, which reads its own values such as Value1 from it.
            switch (skill.Id)
            {
                case SkillType.None:
                    // An explicit None keeps the caller's Skill object, parameters included.
                    return new SkillNone(skill, skillOwner);

                #region ヒーリング

                // Healing skills. Each case only constructs; any check for whether there was an
                // effect happens inside the subclass.
                case SkillType.CureHp:
                    return new SkillCure(skill, skillOwner);

                case SkillType.Bread:
                    return new SkillBread(skill, skillOwner);

                case SkillType.MoldyBread:
                    return new SkillMoldyBread(skill, skillOwner);

                case SkillType.RecoverPower:
                    return new SkillRecoverPower(skill, skillOwner);

                case SkillType.RecoverPersistentPoison:
                    return new SkillRecoverPersistentPoison(skill, skillOwner);

                // SkillElixir clears its fixed status list and restores a Player's Power, working
                // on the user through Use and on a hit character through Hit.
                case SkillType.Elixir:
                    return new SkillElixir(skill, skillOwner);

                case SkillType.CureHpAndHunger:
                    return new SkillCureHpAndHunger(skill, skillOwner);

                #endregion

                #region ヒットスキル

                // Hit skills, which deal their effect to a character struck by the skill.
                case SkillType.SimpleDamage:
                    return new SkillSimpleDamage(skill, skillOwner);

                case SkillType.FrontLineDamage:
                    return new SkillFrontLineDamage(skill, skillOwner);

                case SkillType.Thrust:
                    return new SkillThrust(skill, skillOwner);

                case SkillType.IceRod:
                    return new SkillIceRod(skill, skillOwner);

                #endregion

                #region 戦闘スキル

                // Combat skills used by enemies.
                case SkillType.HealEnemy:
                    return new SkillHealEnemy(skill, skillOwner);

                // SkillFireBreath ignores the Apply target and strikes the first character in the
                // sender's facing direction, with damage drawn from its Value1 and Value2.
                case SkillType.FireBreath:
                    return new SkillFireBreath(skill, skillOwner);

                case SkillType.BossSkillAttack:
                    return new SkillBossSkillAttack(skill, skillOwner);

                case SkillType.BossDragonBeam:
                    return new SkillBossDragonBeam(skill, skillOwner);

                case SkillType.BabyDragonFireBreath:
                    return new SkillBabyDragonFireBreath(skill, skillOwner);

                case SkillType.BlockerAttack:
                    return new SkillBlockerAttack(skill, skillOwner);

                case SkillType.ShamanAttack:
                    return new SkillShamanAttack(skill, skillOwner);

                #endregion

                #region アビリティスキル

                // Ability skills, mostly status changes on a character.
                case SkillType.DeepSleep:
                    return new SkillDeepSleep(skill, skillOwner);

                // SkillEyewash supplies the InBlind status to SkillStatusBase and applies it to
                // the user.
                case SkillType.Eyewash:
                    return new SkillEyewash(skill, skillOwner);

                case SkillType.OffenseUp:
                    return new SkillOffenseUp(skill, skillOwner);

                case SkillType.DefenseUp:
                    return new SkillDefenseUp(skill, skillOwner);

                case SkillType.Confusion:
                    return new SkillConfusion(skill, skillOwner);

                case SkillType.DoubleSpeed:
                    return new SkillDoubleSpeed(skill, skillOwner);

                // The enum member Blind maps to the class SkillBlindness, so the two names differ
                // here when tracing a skill.
                case SkillType.Blind:
                    return new SkillBlindness(skill, skillOwner);

                case SkillType.HalfSpeed:
                    return new SkillHalfSpeed(skill, skillOwner);

                case SkillType.Invincible:
                    return new SkillInvincible(skill, skillOwner);

                case SkillType.PersistentPoison:
                    return new SkillPersistentPoison(skill, skillOwner);

                case SkillType.PromiseCrystalDrop:
                    return new SkillPromiseCrystalDrop(skill, skillOwner);

                case SkillType.Stealth:
                    return new SkillStealth(skill, skillOwner);

                #endregion

                #region 妨害スキル

                // Interference skills that act against a character.
                case SkillType.Warp:
                    return new SkillWarp(skill, skillOwner);

                case SkillType.SwapLoc:
                    return new SkillSwapLoc(skill, skillOwner);

                // The three Downgrade cases build sibling classes that change only a Player's
                // equipment and do nothing for other characters.
                case SkillType.DowngradeEquippedWeapon:
                    return new SkillDowngradeEquippedWeapon(skill, skillOwner);

                case SkillType.DowngradeEquippedShield:
                    return new SkillDowngradeEquippedShield(skill, skillOwner);

                case SkillType.DowngradeEquippedWeaponOrShield:
                    // SkillDowngradeEquippedWeaponOrShield adds a rust sound, skill animation and
                    // smoke to Apply before the downgrade, while its Use downgrades directly.
                    return new SkillDowngradeEquippedWeaponOrShield(skill, skillOwner);

                case SkillType.Seal:
                    return new SkillSeal(skill, skillOwner);

                case SkillType.DecreaseSatiety:
                    return new SkillDecreaseSatiety(skill, skillOwner);

                case SkillType.Trip:
                    return new SkillTrip(skill, skillOwner);

                case SkillType.RemoveEquipment:
                    return new SkillRemoveEquipment(skill, skillOwner);

                case SkillType.TrapCurse:
                    return new SkillTrapCurse(skill, skillOwner);

                #endregion

                #region ドット強化スキル

                // SkillEnemyTransformation picks Dungeon mode when Value1 is 0 and FloorPopupOnly
                // for any other value.
                case SkillType.EnemyTransformation:
                    return new SkillEnemyTransformation(skill, skillOwner);

                case SkillType.DisplayMinimap:
                    return new SkillDisplayMinimap(skill, skillOwner);

                case SkillType.UpgradeEquippedWeapon:
                    return new SkillUpgradeEquippedWeapon(skill, skillOwner);

                // The enum member is spelled UpgradeEquippedSheild while the class is
                // SkillUpgradeEquippedShield; matching has to use the enum's spelling.
                case SkillType.UpgradeEquippedSheild:
                    return new SkillUpgradeEquippedShield(skill, skillOwner);

                case SkillType.RevealFloorItemAll:
                    return new SkillRevealFloorItemAll(skill, skillOwner);

                case SkillType.RevealFloorEnemyAll:
                    return new SkillRevealFloorEnemyAll(skill, skillOwner);

                // SkillEnemyDivision places at most one copy of a non-boss, non-Quad enemy on a
                // random free neighbouring cell.
                case SkillType.EnemyDivision:
                    return new SkillEnemyDivision(skill, skillOwner);

                case SkillType.MaxHpUp:
                    return new SkillMaxHpUp(skill, skillOwner);

                case SkillType.MaxPowerUp:
                    return new SkillMaxPowerUp(skill, skillOwner);

                case SkillType.MaxSatietyUp:
                    return new SkillMaxSatietyUp(skill, skillOwner);

                #endregion

                #region 範囲スキル

                // Range skills that act on a whole room or on several targets.
                case SkillType.DamageInRoom:
                    return new SkillDamageInRoom(skill, skillOwner);

                case SkillType.IdentifyItem:
                    return new SkillIdentifyItem(skill, skillOwner);

                #endregion

                #region 投げる

                // Skills triggered by thrown items or traps.
                case SkillType.TrapArrow:
                    return new SkillTrapArrow(skill, skillOwner);

                case SkillType.Blast:
                    return new SkillBlast(skill, skillOwner);

                case SkillType.Alert:
                    return new SkillAlert(skill, skillOwner);

                case SkillType.DecayBread:
                    return new SkillDecayBread(skill, skillOwner);

                #endregion

                #region 特殊

                // Special skills that do not fit the groups above.
                case SkillType.MoveNextFloor:
                    return new SkillMoveNextFloor(skill, skillOwner);

                case SkillType.SummonEnemyAround:
                    return new SkillSummonEnemyAround(skill, skillOwner);

                case SkillType.StealGold:
                    return new SkillStealGold(skill, skillOwner);

                case SkillType.StealItem:
                    return new SkillStealItem(skill, skillOwner);

                case SkillType.SwordSlimeFusion:
                    return new SkillSwordSlimeFusion(skill, skillOwner);

                // SkillDowngradeShieldAttack reuses SkillDowngradeEquippedShield at run time by
                // building a new DowngradeEquippedShield Skill from its own Value1, so this case
                // needs no downgrade logic of its own.
                case SkillType.DowngradeShieldAttack:
                    return new SkillDowngradeShieldAttack(skill, skillOwner);

                // Each Additional variant has its own Id and class, in line with the rule above
                // against generating Additional behaviour in this factory.
                case SkillType.AdditionalDowngradeShieldAttack:
                    return new SkillAdditionalDowngradeShieldAttack(skill, skillOwner);

                case SkillType.AdditionalPersistentPoison:
                    return new SkillAdditionalPersistentPoison(skill, skillOwner);

                case SkillType.RaccoonTransformation:
                    return new SkillRaccoonTransformation(skill, skillOwner);

                case SkillType.LevelDown:
                    return new SkillLevelDown(skill, skillOwner);

                case SkillType.AdditionalCurseEquipment:
                    return new SkillAdditionalCurseEquipment(skill, skillOwner);

                case SkillType.AdditionalDowngradeEquippedWeaponOrShield:
                    return new SkillAdditionalDowngradeEquippedWeaponOrShield(skill, skillOwner);

                case SkillType.LevelUp:
                    return new SkillLevelUp(skill, skillOwner);

                // SkillEscapeDungeon sets IsEscape and EscapeType only when its Use runs, choosing
                // the exit kind from Value1 values 0, 1 or 2.
                case SkillType.EscapeDungeon:
                    return new SkillEscapeDungeon(skill, skillOwner);

                case SkillType.AutoEscapeDungeon:
                    return new SkillAutoEscapeDungeon(skill, skillOwner);

                case SkillType.RemoveCurse:
                    return new SkillRemoveCurse(skill, skillOwner);

                case SkillType.Revive:
                    return new SkillRevive(skill, skillOwner);

                case SkillType.SwapHp:
                    return new SkillSwapHp(skill, skillOwner);

                case SkillType.HalveHp:
                    return new SkillHalveHp(skill, skillOwner);

                case SkillType.DeepSleepInRoom:
                    return new SkillDeepSleepInRoom(skill, skillOwner);

                // SkillForgetMinimapAndIncreaseSatiety clears the minimap and then adds Value1
                // satiety to the user through SkillBread.RecoverySatiety.
                case SkillType.ForgetMinimapAndIncreaseSatiety:
                    return new SkillForgetMinimapAndIncreaseSatiety(skill, skillOwner);

                case SkillType.RouletteEnemyTransformation:
                    return new SkillRouletteEnemyTransformation(skill, skillOwner);

                case SkillType.RepairEquipment:
                    return new SkillRepairEquipment(skill, skillOwner);

                case SkillType.BlindnessInRoom:
                    return new SkillBlindnessInRoom(skill, skillOwner);

                case SkillType.Mimic:
                    return new SkillMimic(skill, skillOwner);

                #region クリスタルスキル

                // The crystal cases sit inside the special region; the nesting only groups them.
                case SkillType.CrystalHeal:
                    return new SkillCrystalHeal(skill, skillOwner);

                case SkillType.CrystalHealAndCurePoison:
                    return new SkillCrystalHealAndCurePoison(skill, skillOwner);

                case SkillType.CrystalSatisfiedAndElixir:
                    return new SkillCrystalSatisfiedAndElixir(skill, skillOwner);

                case SkillType.CrystalHealHpAndSatiety:
                    return new SkillCrystalHealHpAndSatiety(skill, skillOwner);

                case SkillType.CrystalHealAndWarp:
                    return new SkillCrystalHealAndWarp(skill, skillOwner);

                case SkillType.CrystalAttackFront1:
                    return new SkillCrystalAttackFront1(skill, skillOwner);

                case SkillType.CrystalAttackFront3:
                    return new SkillCrystalAttackFront3(skill, skillOwner);

                case SkillType.CrystalSuccessiveAttack:
                    return new SkillCrystalSuccessiveAttack(skill, skillOwner);

                case SkillType.CrystalAttackAndWarp:
                    return new SkillCrystalAttackAndWarp(skill, skillOwner);

                case SkillType.CrystalDestruct:
                    return new SkillCrystalDestruct(skill, skillOwner);

                case SkillType.CrystalDestructAndHalfSpeed:
                    return new SkillCrystalDestructAndHalfSpeed(skill, skillOwner);

                case SkillType.CrystalShoot3:
                    return new SkillCrystalShoot3(skill, skillOwner);

                case SkillType.CrystalThroughShoot3:
                    return new SkillCrystalThroughShoot3(skill, skillOwner);

                case SkillType.CrystalAttackFront:
                    return new SkillCrystalAttackFront(skill, skillOwner);

                case SkillType.CrystalAttackFrontForCriticalHit:
                    return new SkillCrystalAttackFrontForCriticalHit(skill, skillOwner);

                case SkillType.CrystalFireballThrough:
                    return new SkillCrystalFireballThrough(skill, skillOwner);

                case SkillType.CrystalFireballFront3:
                    return new SkillCrystalFireballFront3(skill, skillOwner);

                case SkillType.CrystalThrust:
                    return new SkillCrystalThrust(skill, skillOwner);

                case SkillType.CrystalIceFront:
                    return new SkillCrystalIceFront(skill, skillOwner);

                // CrystalPercentageDamageInFloor is the one crystal Id here whose class,
                // SkillPercentageDamageInFloor, lacks the Crystal prefix.
                case SkillType.CrystalPercentageDamageInFloor:
                    return new SkillPercentageDamageInFloor(skill, skillOwner);

                case SkillType.CrystalAttackFront3AndItemDropProbabilityBonus:
                    return new SkillCrystalAttackFront3AndItemDropProbabilityBonus(skill, skillOwner);

                case SkillType.CrystalAttackAndHalfSpeed:
                    return new SkillCrystalAttackAndHalfSpeed(skill, skillOwner);

                case SkillType.CrystalConfusionInRoom:
                    return new SkillCrystalConfusionInRoom(skill, skillOwner);

                case SkillType.CrystalHalfSpeedInRoom:
                    return new SkillCrystalHalfSpeedInRoom(skill, skillOwner);

                case SkillType.CrystalPersistentPoisonInRoom:
                    return new SkillCrystalPersistentPoisonInRoom(skill, skillOwner);

                case SkillType.CrystalDeepSleepInRoom:
                    return new SkillCrystalDeepSleepInRoom(skill, skillOwner);

                case SkillType.CrystalStealItemAndWarp:
                    return new SkillCrystalStealItemAndWarp(skill, skillOwner);

                case SkillType.CrystalWarpStairsRoom:
                    return new SkillCrystalWarpStairsRoom(skill, skillOwner);

                case SkillType.CrystalEnemyTransformationInRoom:
                    return new SkillCrystalEnemyTransformationInRoom(skill, skillOwner);

                case SkillType.CrystalEnemyTransformationToTargetInRoom:
                    return new SkillCrystalEnemyTransformationToTargetInRoom(skill, skillOwner);

                case SkillType.CrystalRedrawBonusAbility:
                    return new SkillCrystalRedrawBonusAbility(skill, skillOwner);

                // The Id and class names match here, so no mapping beyond the constructor call
                // applies.
                case SkillType.CrystalNoEffectDowngradeEquippedShield:
                    return new SkillCrystalNoEffectDowngradeEquippedShield(skill, skillOwner);

                case SkillType.CrystalAttackAndStealItemAndWarp:
                    return new SkillCrystalAttackAndStealItemAndWarp(skill, skillOwner);

                case SkillType.CrystalIncreaseUsageCountForWand:
                    return new SkillCrystalIncreaseUsageCountForWand(skill, skillOwner);

                case SkillType.CrystalStealth:
                    return new SkillCrystalStealth(skill, skillOwner);

                case SkillType.CrystalSpark:
                    return new SkillCrystalSpark(skill, skillOwner);

                case SkillType.CrystalBreakTrap:
                    return new SkillCrystalBreakTrap(skill, skillOwner);

                case SkillType.CrystalExpBonus:
                    return new SkillCrystalExpBonus(skill, skillOwner);

                #endregion

                #endregion

                // An Id with no case gets a SkillNone built on a new None Skill with null
                // parameters, so the caller's Skill and its values are dropped. An Id added to
                // SkillType without a case here silently becomes a skill that does nothing.
                default:
                    return new SkillNone(new Skill(SkillType.None, null), skillOwner);
            }
        }
    }
}

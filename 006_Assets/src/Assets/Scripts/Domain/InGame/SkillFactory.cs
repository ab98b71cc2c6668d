using BrateVo.DotRike;

namespace InGame
{
    public static class SkillFactory
    {
        public static SkillBase Create(Skill skill, SkillOwner skillOwner)
        {
            // 敵・パーティで同じスキルID使用するので、ここでAdditional生成などしない方針
            // ID：スキル用パラメータで処理を分ける

            if (skill == null)
            {
                return new SkillNone(skill, skillOwner);
            }

            switch (skill.Id)
            {
                case SkillType.Nothing:
                    return new SkillNone(skill, skillOwner);

                #region ヒーリング

                case SkillType.Heal:
                    return new SkillCure(skill, skillOwner);

                case SkillType.Food:
                    return new SkillBread(skill, skillOwner);

                case SkillType.MoldyBread:
                    return new SkillMoldyBread(skill, skillOwner);

                case SkillType.Power:
                    return new SkillRecoverPower(skill, skillOwner);

                case SkillType.PersistentPoisonHeal:
                    return new SkillRecoverPersistentPoison(skill, skillOwner);

                case SkillType.Elixir:
                    return new SkillElixir(skill, skillOwner);

                case SkillType.CureHpAndHunger:
                    return new SkillCureHpAndHunger(skill, skillOwner);

                #endregion

                #region ヒットスキル

                case SkillType.Normal:
                    return new SkillSimpleDamage(skill, skillOwner);

                case SkillType.FrontLineDamage:
                    return new SkillFrontLineDamage(skill, skillOwner);

                case SkillType.Thrust:
                    return new SkillThrust(skill, skillOwner);

                case SkillType.IceRod:
                    return new SkillIceRod(skill, skillOwner);

                #endregion

                #region 戦闘スキル

                case SkillType.EnemyHeal:
                    return new SkillHealEnemy(skill, skillOwner);

                case SkillType.EnemyFireBreath:
                    return new SkillFireBreath(skill, skillOwner);

                case SkillType.EnemyBossSkillAttack:
                    return new SkillBossSkillAttack(skill, skillOwner);

                case SkillType.EnemyBossDragonBeam:
                    return new SkillBossDragonBeam(skill, skillOwner);

                case SkillType.EnemyBabyDragonFireBreath:
                    return new SkillBabyDragonFireBreath(skill, skillOwner);

                case SkillType.EnemyPoisonWitchBlockerAttack:
                    return new SkillBlockerAttack(skill, skillOwner);

                case SkillType.EnemyShamanAttack:
                    return new SkillShamanAttack(skill, skillOwner);

                #endregion

                #region アビリティスキル

                case SkillType.DeepSleep:
                    return new SkillDeepSleep(skill, skillOwner);

                case SkillType.InBlindHeal:
                    return new SkillEyewash(skill, skillOwner);

                case SkillType.Strong:
                    return new SkillOffenseUp(skill, skillOwner);

                case SkillType.Tough:
                    return new SkillDefenseUp(skill, skillOwner);

                case SkillType.Confusion:
                    return new SkillConfusion(skill, skillOwner);

                case SkillType.Hyper:
                    return new SkillDoubleSpeed(skill, skillOwner);

                case SkillType.Blindness:
                    return new SkillBlindness(skill, skillOwner);

                case SkillType.Low:
                    return new SkillHalfSpeed(skill, skillOwner);

                case SkillType.Invincible:
                    return new SkillInvincible(skill, skillOwner);

                case SkillType.PersistentPoison:
                    return new SkillPersistentPoison(skill, skillOwner);

                case SkillType.PromiseCrystalDrop:
                    return new SkillPromiseCrystalDrop(skill, skillOwner);

                #endregion

                #region 妨害スキル

                case SkillType.Warp:
                    return new SkillWarp(skill, skillOwner);

                case SkillType.Teleport:
                    return new SkillSwapLoc(skill, skillOwner);

                case SkillType.Rust:
                    return new SkillDowngradeEquippedWeapon(skill, skillOwner);

                case SkillType.RustShield:
                    return new SkillDowngradeEquippedShield(skill, skillOwner);

                case SkillType.RustPlus:
                    return new SkillDowngradeEquippedWeaponOrShield(skill, skillOwner);

                case SkillType.Silence:
                    return new SkillSeal(skill, skillOwner);

                case SkillType.Hunger:
                    return new SkillDecreaseSatiety(skill, skillOwner);

                case SkillType.FallIntoTrap:
                    return new SkillTrip(skill, skillOwner);

                case SkillType.CursedCapsule:
                    return new SkillRemoveEquipment(skill, skillOwner);

                case SkillType.ChangeTrap:
                    return new SkillTrapCurse(skill, skillOwner);

                #endregion

                #region ドット強化スキル

                case SkillType.EnemyTransform:
                    return new SkillEnemyTransformation(skill, skillOwner);

                case SkillType.Map:
                    return new SkillDisplayMinimap(skill, skillOwner);

                case SkillType.PolishWeapon:
                    return new SkillUpgradeEquippedWeapon(skill, skillOwner);

                case SkillType.PolishShield:
                    return new SkillUpgradeEquippedShield(skill, skillOwner);

                case SkillType.Appraisal:
                    return new SkillRevealFloorItemAll(skill, skillOwner);

                case SkillType.Revealing:
                    return new SkillRevealFloorEnemyAll(skill, skillOwner);

                case SkillType.EnemyCloning:
                    return new SkillEnemyDivision(skill, skillOwner);

                case SkillType.IncreaseMaximumHp:
                    return new SkillMaxHpUp(skill, skillOwner);

                case SkillType.IncreasePower:
                    return new SkillMaxPowerUp(skill, skillOwner);

                case SkillType.IncreaseMaximumSatiety:
                    return new SkillMaxSatietyUp(skill, skillOwner);

                #endregion

                #region 範囲スキル

                case SkillType.AllRes:
                    return new SkillDamageInRoom(skill, skillOwner);

                case SkillType.AllIdentify:
                    return new SkillIdentifyItem(skill, skillOwner);

                #endregion

                #region 投げる

                case SkillType.InflameSoil:
                    return new SkillTrapArrow(skill, skillOwner);

                case SkillType.Spark:
                    return new SkillBlast(skill, skillOwner);

                case SkillType.ForceCall:
                    return new SkillAlert(skill, skillOwner);

                case SkillType.RottenMeat:
                    return new SkillDecayBread(skill, skillOwner);

                #endregion

                #region 特殊

                case SkillType.DownStair:
                    return new SkillMoveNextFloor(skill, skillOwner);

                case SkillType.EnemyCall:
                    return new SkillSummonEnemyAround(skill, skillOwner);

                case SkillType.Steal:
                    return new SkillStealGold(skill, skillOwner);

                case SkillType.StealItem:
                    return new SkillStealItem(skill, skillOwner);

                case SkillType.EnemySwordSlimeFusion:
                    return new SkillSwordSlimeFusion(skill, skillOwner);

                case SkillType.ValidateSkillDamageAgainstLv3Shield:
                    return new SkillDowngradeShieldAttack(skill, skillOwner);

                case SkillType.EnemyAdditionalDowngradeShieldAttack:
                    return new SkillAdditionalDowngradeShieldAttack(skill, skillOwner);

                case SkillType.EnemyAdditionalPersistentPoison:
                    return new SkillAdditionalPersistentPoison(skill, skillOwner);

                case SkillType.EnemyTransformToRaccoon:
                    return new SkillRaccoonTransformation(skill, skillOwner);

                case SkillType.EnemyLevelDown:
                    return new SkillLevelDown(skill, skillOwner);

                case SkillType.EnemyAdditionalCurseEquipment:
                    return new SkillAdditionalCurseEquipment(skill, skillOwner);

                case SkillType.EnemyAdditionalDowngradeEquippedWeaponOrShield:
                    return new SkillAdditionalDowngradeEquippedWeaponOrShield(skill, skillOwner);

                case SkillType.LevelUp:
                    return new SkillLevelUp(skill, skillOwner);

                case SkillType.BirdWing:
                    return new SkillEscapeDungeon(skill, skillOwner);

                case SkillType.BrokenCrystal:
                    return new SkillAutoEscapeDungeon(skill, skillOwner);

                case SkillType.RemoveCurse:
                    return new SkillRemoveCurse(skill, skillOwner);

                case SkillType.Yomigaeru:
                    return new SkillRevive(skill, skillOwner);

                case SkillType.SwapHp:
                    return new SkillSwapHp(skill, skillOwner);

                case SkillType.HalveHp:
                    return new SkillHalveHp(skill, skillOwner);

                case SkillType.DeepSleepInRoom:
                    return new SkillDeepSleepInRoom(skill, skillOwner);

                case SkillType.ForgetMap:
                    return new SkillForgetMinimapAndIncreaseSatiety(skill, skillOwner);

                case SkillType.RouletteEnemyTransformation:
                    return new SkillRouletteEnemyTransformation(skill, skillOwner);

                case SkillType.RepairEquipment:
                    return new SkillRepairEquipment(skill, skillOwner);

                case SkillType.BlindnessInRoom:
                    return new SkillBlindnessInRoom(skill, skillOwner);

                case SkillType.EnemySkillMimicCopyFromPlayer:
                    return new SkillMimic(skill, skillOwner);

                #region クリスタルスキル

                case SkillType.CrystalDungeonHeal:
                    return new SkillCrystalHeal(skill, skillOwner);

                case SkillType.CrystalDungeonHealAndPoisonRecovery:
                    return new SkillCrystalHealAndCurePoison(skill, skillOwner);

                case SkillType.CrystalDungeonStatues:
                    return new SkillCrystalSatisfiedAndElixir(skill, skillOwner);

                case SkillType.CrystalDungeonRestoresHpSatiety:
                    return new SkillCrystalHealHpAndSatiety(skill, skillOwner);

                case SkillType.CrystalDungeonHealAndWarp:
                    return new SkillCrystalHealAndWarp(skill, skillOwner);

                case SkillType.CrystalDungeonPierceFrontSlash:
                    return new SkillCrystalAttackFront1(skill, skillOwner);

                case SkillType.CrystalDungeonPierceFront3:
                    return new SkillCrystalAttackFront3(skill, skillOwner);

                case SkillType.CrystalDungeonSlashSuccession:
                    return new SkillCrystalSuccessiveAttack(skill, skillOwner);

                case SkillType.CrystalDungeonPierceFrontAndWarp:
                    return new SkillCrystalAttackAndWarp(skill, skillOwner);

                case SkillType.CrystalDungeonTrapClashToTarget:
                    return new SkillCrystalDestruct(skill, skillOwner);

                case SkillType.CrystalDungeonTrapClashToTargetAndSlow:
                    return new SkillCrystalDestructAndHalfSpeed(skill, skillOwner);

                case SkillType.CrystalDungeonFang:
                    return new SkillCrystalShoot3(skill, skillOwner);

                case SkillType.CrystalDungeonThroughOtherCharaFang:
                    return new SkillCrystalThroughShoot3(skill, skillOwner);

                case SkillType.CrystalDungeonSlash:
                    return new SkillCrystalAttackFront(skill, skillOwner);

                case SkillType.CrystalDungeonSlashCriticalTarget:
                    return new SkillCrystalAttackFrontForCriticalHit(skill, skillOwner);

                case SkillType.CrystalDungeonFireballThroughOtherChara:
                    return new SkillCrystalFireballThrough(skill, skillOwner);

                case SkillType.CrystalDungeonFireballFront3:
                    return new SkillCrystalFireballFront3(skill, skillOwner);

                case SkillType.CrystalDungeonThrust:
                    return new SkillCrystalThrust(skill, skillOwner);

                case SkillType.CrystalDungeonIceFront:
                    return new SkillCrystalIceFront(skill, skillOwner);

                case SkillType.CrystalDungeonFloorDamage:
                    return new SkillPercentageDamageInFloor(skill, skillOwner);

                case SkillType.CrystalDungeonBulkSlash:
                    return new SkillCrystalAttackFront3AndItemDropProbabilityBonus(skill, skillOwner);

                case SkillType.CrystalDungeonSlashAndSlow:
                    return new SkillCrystalAttackAndHalfSpeed(skill, skillOwner);

                case SkillType.CrystalDungeonConfusionInRoom:
                    return new SkillCrystalConfusionInRoom(skill, skillOwner);

                case SkillType.CrystalDungeonSlowInRoom:
                    return new SkillCrystalHalfSpeedInRoom(skill, skillOwner);

                case SkillType.CrystalDungeonPoisonInRoom:
                    return new SkillCrystalPersistentPoisonInRoom(skill, skillOwner);

                case SkillType.CrystalDungeonDeepSleepInRoom:
                    return new SkillCrystalDeepSleepInRoom(skill, skillOwner);

                case SkillType.CrystalDungeonStealAndWarp:
                    return new SkillCrystalStealItemAndWarp(skill, skillOwner);

                case SkillType.CrystalDungeonRaccoonInRoom:
                    return new SkillCrystalWarpStairsRoom(skill, skillOwner);

                case SkillType.CrystalDungeonTransformationInRoom:
                    return new SkillCrystalEnemyTransformationInRoom(skill, skillOwner);

                case SkillType.CrystalDungeonForcedTransformationToCrowdEnemyInRoom:
                    return new SkillCrystalEnemyTransformationToTargetInRoom(skill, skillOwner);

                case SkillType.CrystalDungeonRevolve:
                    return new SkillCrystalRedrawBonusAbility(skill, skillOwner);

                case SkillType.CrystalDungeonCrumbleShield:
                    return new SkillCrystalNoEffectDowngradeEquippedShield(skill, skillOwner);

                case SkillType.CrystalDungeonSlashStealAndWarp:
                    return new SkillCrystalAttackAndStealItemAndWarp(skill, skillOwner);

                case SkillType.CrystalDungeonMagicWandCount:
                    return new SkillCrystalIncreaseUsageCountForWand(skill, skillOwner);

                case SkillType.CrystalDungeonInvisibility:
                    return new SkillCrystalStealth(skill, skillOwner);

                case SkillType.CrystalDungeonThunder:
                    return new SkillCrystalSpark(skill, skillOwner);

                case SkillType.CrystalDungeonBreakTrap:
                    return new SkillCrystalBreakTrap(skill, skillOwner);

                case SkillType.CrystalDungeonExpBonus:
                    return new SkillCrystalExpBonus(skill, skillOwner);

                #endregion

                #endregion

                default:
                    return new SkillNone(new Skill(SkillType.Nothing, null), skillOwner);
            }
        }
    }
}

/*
 * Implements the crystal skills: each class overrides Use (or Apply, for the room-wide ones) with
 * a coroutine that the MainSystem drives. Tuning numbers come from Value1–Value3 of the skill's
 * data. Many skills wrap an existing skill: they build a new Skill of another SkillType, passing
 * on this skill's Values or a rebuilt array and the same Owner, and run its Use. The three-square
 * attacks look in the anticlockwise, forward and clockwise directions and blank out a target
 * repeated in the next slot. sys.Parallel runs arrays of coroutines together.
 */
using System;
using System.Collections;
using System.Linq;
using WelneLio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// 目の前の3マスに小ダメージ
    /// </summary>
    public class SkillCrystalAttackFront3 : SkillBase
    {
        public SkillCrystalAttackFront3(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// Value1 is read as a percentage, so Value1 = 80 gives a 0.8 factor for the direct attack.
        /// </summary>
        float DamageFactor => Value1 / 100f;

        /// <summary>
        /// Value2 is passed through unchanged as the effect type for CrystalAttackFront3.
        /// </summary>
        int EffectType => Value2;

        /// <summary>
        /// A null target yields nothing, so an empty square still gets a coroutine and the routine
        /// array keeps one entry per direction.
        /// </summary>
        static IEnumerator ProcDamage(Player player, Enemy target, float damageFactor,
            Action<Enemy> preActionOnHit, MainSystem sys)
        {
            if (target == null)
            {
                yield break;
            }

            yield return ProcPlayerDirectAttack.RunNoAttackAnimation(player, target, damageFactor, preActionOnHit, sys);
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // The plain variant has no extra action on hit, so it passes null.
            return Exec(sender, DamageFactor, EffectType, null, sys);
        }

        /// <summary>
        /// Shared by the item-drop variant, which supplies its own on-hit action; the sender must
        /// be a Player.
        /// </summary>
        public static IEnumerator Exec(CharacterBase sender, float damageFactor, int effectType,
            Action<Enemy> preActionOnHit, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);

            var player = (Player)sender;

            // The list always ends up with exactly three entries in direction order:
            // anticlockwise, forward, clockwise; squares with no enemy hold null.
            var targets = new System.Collections.Generic.List<Enemy>();
            foreach (var dir in new[]
                     {
                         player.Dir.Anticlockwise(1),
                         player.Dir,
                         player.Dir.Clockwise(1)
                     })
            {
                targets.Add(sys.FindEnemy(player.Loc.Forward(dir)));
            }

            // An enemy found in two adjacent slots is kept in the earlier slot only, so it is
            // damaged once; for example [A, A, B] becomes [A, null, B].
            if (targets[0] != null && targets[0] == targets[1])
            {
                targets[1] = null;
            }

            if (targets[1] != null && targets[1] == targets[2])
            {
                targets[2] = null;
            }

            // One routine per slot, null slots included, so each index still matches its direction
            // when passed on.
            var procs = targets.Select((e) =>
            {
                return ProcDamage(player, e, damageFactor, preActionOnHit, sys);
            }).ToArray();

            // The three damage routines and the effect type are handed over together; how and when
            // they run is up to CrystalAttackFront3.
            yield return CharacterUtils.CrystalAttackFront3(player, procs, effectType, sys);
        }
    }


    /// <summary>
    /// 目の前の3マスに小ダメージ・敵アイテムドロップ確率UP付与
    /// </summary>
    public class SkillCrystalAttackFront3AndItemDropProbabilityBonus : SkillBase
    {
        public SkillCrystalAttackFront3AndItemDropProbabilityBonus(Skill skill, SkillOwner skillOwner) : base(skill,
            skillOwner)
        {
        }

        float DamageFactor => Value1 / 100f;

        int EffectType => Value2;

        /// <summary>
        /// Value3 is the drop-rate bonus, placed as the second status parameter below.
        /// </summary>
        int ItemDropProbabilityBonus => Value3;

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // The action travels through Exec and ProcDamage to RunNoAttackAnimation, and receives
            // each enemy it is given.
            Action<Enemy> preActionOnHit = (Enemy enemy) =>
            {
                // The first parameter is the fixed 65535 as written, and the second is the bonus
                // taken from Value3.
                enemy.ApplyStatus(StatusType.ItemDropUp, new StatusParams(new[] { 65535, ItemDropProbabilityBonus }));
            };

            yield return SkillCrystalAttackFront3.Exec(sender, DamageFactor, EffectType, preActionOnHit, sys);
        }
    }


    /// <summary>
    /// 会心の一撃を確実に発動
    /// </summary>
    public class SkillCrystalAttackFrontForCriticalHit : SkillBase
    {
        public SkillCrystalAttackFrontForCriticalHit(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            // The cast relies on the assertion above; the true flag is passed to
            // PlayerAlwaysHitAttack, which does the rest.
            yield return SkillCrystalAttackFront.PlayerAlwaysHitAttack((Player)sender, true, sys);
        }
    }


    /// <summary>
    /// 罠破壊 - 罠をランダムに破壊する
    /// </summary>
    public class SkillCrystalBreakTrap : SkillBase
    {
        public SkillCrystalBreakTrap(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        IEnumerator BreakTrap(FieldTrap fieldTrap, MainSystem sys)
        {
            // The smoke effect at the trap's position and the delayed removal run together, so the
            // trap vanishes while the smoke is playing.
            yield return sys.Parallel(SSEffect.Smoke(fieldTrap.Loc.ToPosition()), BreakTrapSub(fieldTrap, sys));
        }

        IEnumerator BreakTrapSub(FieldTrap fieldTrap, MainSystem sys)
        {
            // The half-second delay puts the removal partway into the smoke.
            yield return new WaitForSeconds(0.5f);
            sys.RemoveFieldTrap(fieldTrap);
            // Visibility is refreshed after the removal, so the displayed traps match the
            // remaining set.
            sys.UpdateFieldTrapVisible();
        }

        /// <summary>
        /// Only builds the coroutines without starting them; Use runs them all through
        /// sys.Parallel.
        /// </summary>
        IEnumerator[] Run(FieldTrap[] fieldTraps, MainSystem sys)
        {
            var flow = new System.Collections.Generic.List<IEnumerator>();
            for (var i = 0; i < fieldTraps.Length; ++i)
            {
                flow.Add(BreakTrap(fieldTraps[i], sys));
            }

            return flow.ToArray();
        }

        FieldTrap[] Choose(FieldTrap[] fieldTraps, WelneLio.Randoms.RandomBase random)
        {
            var percentage = Value1;
            // The count is the truncated percentage of traps, at least 1 and at most all of them.
            // With 7 traps and Value1 = 30, 2.1 becomes 2. With 1 trap and 10, 0.1 becomes 0 and
            // is raised to 1. With 4 traps and 150, 6 is capped at 4.
            var breakCount = Math.Min(fieldTraps.Length, Math.Max(1, (int)(fieldTraps.Length * percentage / 100.0)));
            // Utils.ChooseN picks breakCount traps using the game's random source, so the result
            // follows sys.Random.
            return Utils.ChooseN(fieldTraps, breakCount, random);
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var fieldTraps = sys.FieldTraps;
            // With no traps the skill only shows a message and waits, so Choose never sees an
            // empty array.
            if (fieldTraps.Length == 0)
            {
                sys.Message(TermDefinition.SkillCrystal.BreakTrap_NoTrap);
                yield return new WaitForSeconds(1.3f);
                yield break;
            }

            var targetTraps = Choose(fieldTraps, sys.Random);
            var routines = Run(targetTraps, sys);
            // The sound starts before the parallel break routines, not after them.
            sys.Play(SoundEffects.EffectBadness);
            yield return sys.Parallel(routines);

            // fieldTraps is the array read before removal, and an array's length is fixed, so this
            // compares the original count with the number broken. They are equal when the
            // percentage or the minimum of one covers every trap.
            if (fieldTraps.Length == targetTraps.Length)
            {
                sys.Message(TermDefinition.SkillCrystal.BreakTrap_AllTrapsBroken);
            }
            else
            {
                sys.Message(TermDefinition.SkillCrystal.BreakTrap_SomeTrapsBroken);
            }

            // Both outcome messages get the same 1.3-second wait before the skill ends.
            yield return new WaitForSeconds(1.3f);
        }
    }


    /// <summary>
    /// 部屋の全員をこんらん状態にする
    /// </summary>
    public class SkillCrystalConfusionInRoom : SkillApplyInRoom
    {
        public SkillCrystalConfusionInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// Called with one target at a time; a fresh Confusion skill with this skill's Values and
        /// Owner is built for each target.
        /// </summary>
        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            var skillConfusion = new SkillConfusion(new Skill(SkillType.Confusion, Values), Owner);
            yield return skillConfusion.Use(target, sys);
        }
    }


    /// <summary>
    /// 部屋の全員を深いねむり状態にする
    /// </summary>
    public class SkillCrystalDeepSleepInRoom : SkillApplyInRoom
    {
        public SkillCrystalDeepSleepInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// Same pattern as the confusion variant, but with a DeepSleep skill built from this
        /// skill's Values for each target.
        /// </summary>
        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            var skillDeepSleep = new SkillDeepSleep(new Skill(SkillType.DeepSleep, Values), Owner);
            yield return skillDeepSleep.Use(target, sys);
        }
    }


    /// <summary>
    /// 破棄する
    /// </summary>
    public class SkillCrystalDestruct : SkillBase
    {
        public SkillCrystalDestruct(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // The cast has no assertion here, so a non-Player sender fails at this line.
            var player = (Player)sender;
            // The red fade finishes before the blast begins.
            yield return player.Fade(1.3f, Color.red, 0.4f, 0.6f);

            // Value1 and Value2 go straight into a range-type blast.
            var blastDamage = new BlastDamage(BlastDamageType.Range, Value1, Value2);
            // The colour blend is released 0.2 seconds into the blast rather than after it ends,
            // while the blast routine runs alongside.
            yield return sys.Parallel(
                SkillBlast.BlastExecute(sender, Owner, blastDamage, sys),
                CoroutineWrapper.DoCallWaitForSeconds(0.2f, () => { player.ReleaseColorBlendOverwrite(); }));
        }
    }


    /// <summary>
    /// 破棄＆鈍足 - 破棄した後、周囲の敵のスピードを半分にする
    /// </summary>
    public class SkillCrystalDestructAndHalfSpeed : SkillBase
    {
        public SkillCrystalDestructAndHalfSpeed(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // The whole Values array is passed on, so Value1 and Value2 drive the blast, while
            // Value3 is used later for the slowdown.
            var skillDestruct = new SkillCrystalDestruct(new Skill(SkillType.CrystalDestruct, Values), Owner);
            yield return skillDestruct.Use(sender, sys);

            // The slowdown starts only after the full destruct sequence has finished.
            yield return HalfSpeedToNeighborEnemies(sender, sys);
        }

        IEnumerator HalfSpeedToNeighborEnemies(CharacterBase sender, MainSystem sys)
        {
            var neighborEnemies = sys.CollectNeighborEnemies(sender.Loc);
            // Sorted by row ascending, then by column descending within a row. For example (1,2),
            // (1,5), (0,3) becomes (0,3), (1,5), (1,2).
            System.Array.Sort(neighborEnemies, (a, b) =>
            {
                if (a.Row == b.Row)
                {
                    return -a.Col.CompareTo(b.Col);
                }

                return a.Row.CompareTo(b.Row);
            });
            // Each neighbour gets its own HalfSpeed skill with values {Value3, 0, 0}; all of them
            // run in parallel, in the sorted order.
            yield return sys.Parallel(neighborEnemies.Select((x) =>
            {
                var skillHalfSpeed =
                    new SkillHalfSpeed(new Skill(SkillType.HalfSpeed, new[] { Value3, 0, 0 }), Owner);
                return skillHalfSpeed.Use(x, sys);
            }).ToArray());
        }
    }


    /// <summary>
    /// その部屋の全員をモンスターに変身させる
    /// </summary>
    public class SkillCrystalEnemyTransformationInRoom : SkillApplyInRoom
    {
        public SkillCrystalEnemyTransformationInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            // Value1 = 0 selects FloorPopupOnly; any other value selects Dungeon.
            var transformationType = (Value1 == 0 ? EnemyTransformationType.FloorPopupOnly : EnemyTransformationType.Dungeon);
            yield return Proc.TryTransformEnemy(target, transformationType, sys);
        }
    }


    /// <summary>
    /// その部屋の全員を、ねらった種類のモンスターに変身させる
    /// </summary>
    public class SkillCrystalEnemyTransformationToTargetInRoom : SkillApplyInRoom
    {
        public SkillCrystalEnemyTransformationToTargetInRoom(Skill skill, SkillOwner skillOwner) : base(skill,
            skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            // Value1 is used directly as the enemy master id to transform into.
            var targetEnemyMasterId = Value1;
            yield return Proc.TryTransformEnemySpecifically(target, targetEnemyMasterId, sys);
        }
    }


    /// <summary>
    /// 経験値獲得量を増加させる
    /// </summary>
    public class SkillCrystalExpBonus : SkillBase
    {
        public SkillCrystalExpBonus(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        int ExpBonus => Value1;

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // A sender that already has ExpUpAct gets only a message: the status is not reapplied
            // and the bonus is not stacked.
            if (sender.IsStatus(StatusType.ExpUpAct))
            {
                sys.Message(string.Format(TermDefinition.SkillCrystal.ExpBonus_AlreadyExpBonusStatusFormat, sender.Name));
            }
            else
            {
                sys.Play(SoundEffects.EffectStatusRise);
                // The rise effect completes before the status is applied and the message is shown.
                yield return SSEffect.Rise(sender);
                sys.Play(SoundEffects.EffectGoodness2);
                // The first parameter is the fixed 65535 as written; the second carries the bonus
                // from Value1.
                sender.ApplyStatus(StatusType.ExpUpAct, new StatusParams(new[] { 65535, ExpBonus }));
                sys.Message(string.Format(TermDefinition.SkillCrystal.ExpBonus_ApplyFormat, sender.Name, ExpBonus));
            }

            // Both branches end with the same 1.3-second wait.
            yield return new WaitForSeconds(1.3f);
        }
    }


    /// <summary>
    /// ファイアボール - 目の前の3マスの敵にそれぞれ小ダメージ
    /// </summary>
    public class SkillCrystalFireballFront3 : SkillBase
    {
        public SkillCrystalFireballFront3(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute SkillDamageAttribute => SkillDamageAttribute.Fire;

        /// <summary>
        /// The closure captures a damage value rolled in advance, so each fireball applies its own
        /// fixed amount when it hits.
        /// </summary>
        System.Func<CharacterBase, IEnumerator> MakeProcDamageFunc(CharacterBase sender, int damage, MainSystem sys)
        {
            System.Func<CharacterBase, IEnumerator> a = (aTarget) =>
            {
                return DamageFixed(aTarget, damage, sender, sys, true);
            };
            return a;
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            var player = (Player)sender;

            // The set filters out targets already hit. A null target is never skipped, so
            // directions with no enemy still fire a fireball.
            var targets = new System.Collections.Generic.HashSet<CharacterBase>();
            var fronts = new System.Collections.Generic.List<Dir>();
            foreach (var dir in new[]
                     {
                         player.Dir.Anticlockwise(1),
                         player.Dir,
                         player.Dir.Clockwise(1)
                     })
            {
                var result = sys.FindFrontEnemy(player.Loc, dir, int.MaxValue);
                // If the same enemy is the first one found in two directions, only the first such
                // direction is kept; for example, A found forward and clockwise leaves two
                // directions in fronts.
                if (result.Target != null && targets.Contains(result.Target))
                {
                    continue;
                }

                targets.Add(result.Target);
                fronts.Add(dir);
            }

            // Damage is rolled separately for each direction when ToArray runs the lambdas, so
            // every roll happens before any fireball flies.
            yield return sys.Parallel(fronts.Select((e) =>
            {
                var damage = RandomRangeDamage(Value1, Value2, sys.Random);
                return new ProcFireball().Shoot(player, e, MakeProcDamageFunc(player, damage, sys), sys);
            }).ToArray());

            // Once all the fireballs have finished, the player goes back to the walk animation.
            player.PlayWalk(); // attack後はwalk
        }
    }


    /// <summary>
    /// ファイアボール(貫通) - 目の前の敵を突き抜けて攻撃する
    /// </summary>
    public class SkillCrystalFireballThrough : SkillBase
    {
        public SkillCrystalFireballThrough(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute SkillDamageAttribute => SkillDamageAttribute.Fire;

        System.Func<CharacterBase, IEnumerator> MakeProcDamageFunc(CharacterBase sender, int damage, MainSystem sys)
        {
            System.Func<CharacterBase, IEnumerator> a = (aTarget) =>
            {
                return DamageFixed(aTarget, damage, sender, sys, true);
            };
            return a;
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            var player = (Player)sender;

            // The pass-through animation plays once and completes before any damage is applied.
            yield return new ProcFireball().ShootThroughAnimation(player, sys);

            // Every enemy along the facing line up to the wall is collected.
            var targets = sys.CollectFrontEnemyThroughToWall(player.Loc, player.Dir);
            // Targets are hit one after another, not in parallel, and each gets its own random
            // damage roll.
            foreach (var target in targets)
            {
                var damage = RandomRangeDamage(Value1, Value2, sys.Random);
                yield return new ProcFireball().Hit(player, target, MakeProcDamageFunc(sender, damage, sys), sys);
            }
        }
    }


    /// <summary>
    /// 部屋の全員のスピードを半分にする
    /// </summary>
    public class SkillCrystalHalfSpeedInRoom : SkillApplyInRoom
    {
        public SkillCrystalHalfSpeedInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            var skillHalfSpeed = new SkillHalfSpeed(new Skill(SkillType.HalfSpeed, Values), Owner);
            yield return skillHalfSpeed.Use(target, sys);
        }
    }


    /// <summary>
    /// いやし - HPを小回復する
    /// </summary>
    public class SkillCrystalHeal : SkillBase
    {
        public SkillCrystalHeal(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // All of this skill's Values are passed to CureHp, so the heal amount follows the
            // CureHp skill's own reading of them.
            var skillCure = new SkillCure(new Skill(SkillType.CureHp, Values), Owner);
            yield return skillCure.Use(sender, sys);
        }
    }


    /// <summary>
    /// いやし＆どく解除
    /// </summary>
    public class SkillCrystalHealAndCurePoison : SkillBase
    {
        public SkillCrystalHealAndCurePoison(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var skillCure = new SkillCure(new Skill(SkillType.CureHp, Values), Owner);
            yield return skillCure.Use(sender, sys);

            // RemoveStatus reports whether poison was present, so the recovery message appears
            // only when poison was actually cleared.
            var isRemoved = sender.RemoveStatus(StatusType.PersistentPoison);
            if (isRemoved)
            {
                sys.Msg.RecoverStatus(StatusType.PersistentPoison);
            }
        }
    }


    /// <summary>
    /// いやし＆ワープ
    /// </summary>
    public class SkillCrystalHealAndWarp : SkillBase
    {
        public SkillCrystalHealAndWarp(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var skillCure = new SkillCure(new Skill(SkillType.CureHp, Values), Owner);
            yield return skillCure.Use(sender, sys);

            // The warp starts only after the heal coroutine has finished.
            yield return sys.Warp(sender);
        }
    }


    /// <summary>
    /// いやし＆満腹回復
    /// </summary>
    public class SkillCrystalHealHpAndSatiety : SkillBase
    {
        public SkillCrystalHealHpAndSatiety(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var hpUpValue = Value1;
            // Only Value1 goes to CureHp, as a one-element array; Value2 is kept for satiety.
            var skillCure = new SkillCure(new Skill(SkillType.CureHp, new[] { hpUpValue }), Owner);
            yield return skillCure.Use(sender, sys);

            var satietyUpValue = Value2;
            // RecoverySatiety is called directly, not yielded, so it takes effect right after the
            // heal finishes.
            SkillBread.RecoverySatiety(sender, sys, satietyUpValue);
        }
    }


    /// <summary>
    /// アイスボール - 目の前のまっすぐ敵にダメージ
    /// </summary>
    public class SkillCrystalIceFront : SkillBase
    {
        public SkillCrystalIceFront(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute SkillDamageAttribute => SkillDamageAttribute.Ice;

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            var player = (Player)sender;

            // One damage value is rolled before the shot and captured by the hit callback.
            var damage = RandomRangeDamage(Value1, Value2, sys.Random);
            System.Func<CharacterBase, IEnumerator> proc = (aTarget) =>
            {
                return DamageFixed(aTarget, damage, sender, sys, true);
            };
            // The ice ball is fired only in the player's facing direction.
            yield return new ProcIceball().Shoot(player, (player.Dir), proc, sys);
        }
    }


    /// <summary>
    /// 杖の使用回数を増やす
    /// </summary>
    public class SkillCrystalIncreaseUsageCountForWand : SkillBase
    {
        public SkillCrystalIncreaseUsageCountForWand(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// TargetSelection means this skill runs through the overload that receives the chosen
        /// item.
        /// </summary>
        public override SkillExecuteType SkillExecuteType => SkillExecuteType.TargetSelection;

        public override IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys)
        {
            var m = sys.DungeonSettingMaster;
            var increaseUpperLimit = m.IncreaseUpperLimit;

            // 使用回数増加
            var name = targetItem.GetDungeonItemName();
            // The lower bound is raised to at least 1 before the random roll between it and
            // Value2.
            var addValue = Utils.RandomRange(Math.Max(1, Value1), Value2, sys.Random);
            // The addition is capped at the room left under the upper limit. With a limit of 8, an
            // item value of 6 and a roll of 3, only 2 is added; an item already at the limit gets
            // 0.
            var max = increaseUpperLimit - targetItem.Value;
            addValue = Math.Min(max, addValue);

            sys.Play(SoundEffects.EffectGoodness2);
            targetItem.IncreaseValue(addValue);
            sys.Message(string.Format(TermDefinition.SkillCrystal.IncreaseUsageCountForWandFormat, name,
                addValue.ToString().ToRichText(ColorConstants.PositiveColor)));
            yield return new WaitForSeconds(1.0f);
        }
    }


    /// <summary>
    /// 装備中の盾に一時的なアビリティを付与する
    /// </summary>
    public class SkillCrystalNoEffectDowngradeEquippedShield : SkillBase
    {
        public SkillCrystalNoEffectDowngradeEquippedShield(Skill skill, SkillOwner skillOwner) : base(skill,
            skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var player = (Player)sender;
            var equippedShield = player.EquippedShield;
            // Without an equipped shield the skill ends with no message or effect.
            if (equippedShield == null)
            {
                yield break;
            }

            // The temporary ability is created with value 100 and attached to the shield currently
            // equipped.
            var ability = new Ability(AbilityType.UnconverterForAttackAndDefense, 100);
            equippedShield.SetTemporaryAbility(ability);
            sys.Message(string.Format(TermDefinition.SkillCrystal.NoEffectDowngradeEquippedShieldFormat,
                equippedShield.GetDungeonItemName(),
                ability.GetAbilityText(true).ToRichText(ColorConstants.BonusAbilityColor)));

            sys.Play(SoundEffects.EffectStatusRise);
            yield return SSEffect.Rise(player);
        }
    }


    /// <summary>
    /// 部屋の全員を永続毒状態にする
    /// </summary>
    public class SkillCrystalPersistentPoisonInRoom : SkillApplyInRoom
    {
        public SkillCrystalPersistentPoisonInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            var s = new SkillPersistentPoison(new Skill(SkillType.PersistentPoison, Values), Owner);
            yield return s.Use(target, sys);
        }
    }


    /// <summary>
    /// 一新する - ボーナスアビリティを一新
    /// </summary>
    public class SkillCrystalRedrawBonusAbility : SkillBase
    {
        public SkillCrystalRedrawBonusAbility(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override SkillExecuteType SkillExecuteType => SkillExecuteType.TargetSelection;

        public override IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys)
        {
            var player = (Player)sender;

            // 一新
            var isGreatSuccess = targetItem.RedrawBonusAbility(sys.Masters, Value1, sys.Random);

            // On a normal result the prefix slot is filled with an empty string. The ability text
            // is read after the redraw, so it shows the new ability.
            sys.Message(string.Format(TermDefinition.SkillCrystal.RedrawBonusAbilityFormat,
                (isGreatSuccess
                    ? TermDefinition.SkillCrystal.RedrawBonusAbility_GreatSuccess
                    : string.Empty),
                targetItem.GetDungeonItemName(),
                targetItem.BonusAbility.Ability.GetAbilityText(true).ToRichText(ColorConstants.BonusAbilityColor)));
            // The joy animation plays and a one-second pause follows before the player returns to
            // walking.
            yield return player.PlayOneShotJoy0();
            yield return new WaitForSeconds(1.0f);
            player.PlayWalk();
        }
    }


    /// <summary>
    /// 満腹回復＆エリクサー
    /// </summary>
    public class SkillCrystalSatisfiedAndElixir : SkillBase
    {
        public SkillCrystalSatisfiedAndElixir(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);

            // The Elixir skill is built with null values, so none of this skill's Values reach it.
            var skillElixir = new SkillElixir(new Skill(SkillType.Elixir, null), Owner);
            yield return skillElixir.Use(sender, sys);

            // Passing MaxSatiety as the amount asks for a full satiety refill.
            SkillBread.RecoverySatiety(sender, sys, sender.MaxSatiety);
        }
    }


    /// <summary>
    /// クリスタルシュート(横3発)
    /// </summary>
    public class SkillCrystalShoot3 : SkillBase
    {
        /// <summary>
        /// Image id passed to every arrow animation this skill plays.
        /// </summary>
        public const int ArrowImageId = 4;

        public SkillCrystalShoot3(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        IEnumerator ShootSingle(Player player, FindFrontResult findFrontResult, MainSystem sys)
        {
            var arrowDir = findFrontResult.Dir;
            var target = findFrontResult.Target;
            // With no target the arrow still flies to the destination, with the hit flag false,
            // and nothing more happens.
            if (target == null)
            {
                yield return ProcPlayerShoot.ShootArrowAnimation(player, findFrontResult.DestinationLoc, false, arrowDir,
                    ArrowImageId);
                yield break;
            }

            var destLoc = findFrontResult.DestinationLoc;
            yield return ProcPlayerShoot.ShootArrowAnimation(player, destLoc, true, arrowDir, ArrowImageId);

            // Each arrow that reaches an enemy rolls separately against the dungeon's player arrow
            // hit probability.
            var fire = sys.IsFire(sys.DungeonSettingMaster.PlayerArrowHitProbability);
            if (fire)
            {
                var arrowStrength = Value1;
                // Value1 serves as the arrow strength in the damage calculation against this
                // target.
                var damage = DamageCalculator.CalcEnemyCrystalArrowDamage(player, arrowStrength, target, sys.Random);
                sys.PlaySeDamage(target, false);
                yield return DamageFixed(target, damage, player, sys, true);
            }
            else
            {
                sys.Play(SoundEffects.PlayerArrowMiss);
                // On a miss, the miss sound plays and a miss popup shows over the target.
                yield return EffectAnim.PopupMiss(target);
            }
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            var player = (Player)sender;

            sys.Play(SoundEffects.PlayerShotArrow);

            var findResults = new[]
            {
                sys.FindFrontEnemy(player.Loc, player.Dir.Anticlockwise(1), int.MaxValue),
                sys.FindFrontEnemy(player.Loc, player.Dir, int.MaxValue),
                sys.FindFrontEnemy(player.Loc, player.Dir.Clockwise(1), int.MaxValue),
            };
            // A result whose target repeats the previous slot's target loses that target; [A, A,
            // B] becomes [A, none, B]. The arrow still flies to the same destination, but only as
            // a non-hit.
            for (int i = 1; i < findResults.Length; ++i)
            {
                if (findResults[i - 1].Target != null && findResults[i - 1].Target == findResults[i].Target)
                {
                    var x = findResults[i];
                    // A new FindFrontResult is built that keeps the type and both locations and
                    // has a null target.
                    findResults[i] = new FindFrontResult(x.Type, x.DestinationLoc, x.PrevDestinationLoc, null);
                }
            }

            // All three arrows, including blanked ones, are shot in parallel.
            yield return sys.Parallel(findResults.Select((e) => ShootSingle(player, e, sys)).ToArray());

            player.PlayWalk(); // attack後はwalk
        }
    }


    /// <summary>
    /// 火花 - 同じ部屋の全員の体力を固定値で減らす
    /// </summary>
    public class SkillCrystalSpark : SkillBase
    {
        public SkillCrystalSpark(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var skillDamageInRoom =
                new SkillDamageInRoom(new Skill(SkillType.DamageInRoom, new[] { Value1, Value2, 1 }), Owner);
            yield return skillDamageInRoom.Use(sender, sys);
        }
    }


    /// <summary>
    /// スティールアイテム＆ワープ
    /// </summary>
    public class SkillCrystalStealItemAndWarp : SkillBase
    {
        public SkillCrystalStealItemAndWarp(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            // The false flag plays only the motion animation after the steal, with no real attack.
            yield return StealItemAndWarp((Player)sender, false, sys);
        }


        /// <summary>
        /// 対象のアイテムを盗む。
        /// </summary>
        static DungeonItem TakeAwayStealableItem(Enemy targetEnemy, MainSystem sys)
        {
            // An enemy already looted yields null, so the caller reports that it has nothing to
            // steal.
            if (targetEnemy.IsLooted)
            {
                return null;
            }

            return targetEnemy.TakeAwayStealableItem(sys);
        }


        /// <summary>
        /// スチールアイテム＆ワープ実行。
        /// </summary>
        /// <param name="isAttack">アイテムを盗んだ後、攻撃するか。falseだと動作アニメーションのみ再生</param>
        public static IEnumerator StealItemAndWarp(Player player, bool isAttack, MainSystem sys)
        {
            // With full baggage nothing is stolen or animated, but the warp at the end still
            // happens.
            if (player.BaggageIsFull)
            {
                // 持ち物がいっぱいなら盗めないようにする
                sys.Message(TermDefinition.SkillCrystal.StealItemAndWarp_ItemsFull);
            }
            else
            {
                var target = sys.FindEnemy(player.Front());
                // A steal needs an enemy on the front square and the player able to reach an
                // attack in the facing direction.
                if (target != null && player.IsReachAttack(player.Dir, sys.Floor))
                {
                    // The item is taken before any animation, so the result is known before the
                    // attack or motion plays.
                    var stolenItem = TakeAwayStealableItem(target, sys);
                    sys.Play(SoundEffects.EnemySteal);
                    if (isAttack)
                    {
                        yield return ProcPlayerDirectAttack.Run(player, target, sys);
                    }
                    else
                    {
                        yield return CharacterUtils.DirectAttackAnimation(player, sys);
                        // Enemies in the sleep family do not play the damage reaction.
                        if (!target.IsStatusSleepFamily())
                        {
                            yield return target.ActionDamage(target.Dir, false);
                        }

                        player.PlayWalk(player.Dir, false);
                    }

                    // アイテムを盗んでいればプレイヤーの持ち物に追加する
                    if (stolenItem == null)
                    {
                        // The sound and animation play even when nothing was stolen; only the
                        // message differs.
                        sys.Message(string.Format(TermDefinition.SkillCrystal.StealItemAndWarp_NotHaveAnythingFormat,
                            target.Name));
                    }
                    else
                    {
                        sys.Message(string.Format(TermDefinition.SkillCrystal.StealItemAndWarp_StoleFormat, target.Name,
                            stolenItem.GetDungeonItemName()));
                        // The stolen item goes into the player's items; the earlier baggage check
                        // is what leaves room for it.
                        sys.AddPlayerItem(stolenItem);
                    }
                }
                else
                {
                    // 正面に対象がいない
                    yield return ProcPlayerSwing.Run(player, sys);
                }
            }

            // The warp runs in every branch: full baggage, a steal attempt, or a swing.
            yield return sys.Warp(player);
        }
    }


    /// <summary>
    /// ステルス - 透明になる
    /// </summary>
    public class SkillCrystalStealth : SkillBase
    {
        public SkillCrystalStealth(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // The Stealth skill receives all of this skill's Values and is applied to the sender.
            var skillStealth = new SkillStealth(new Skill(SkillType.Stealth, Values), Owner);
            yield return skillStealth.Use(sender, sys);
        }
    }
}

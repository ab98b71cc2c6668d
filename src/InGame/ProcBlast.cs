/*
 * Runs one explosion as a coroutine, either centred on an exploding enemy or at a bare location.
 * The enemy, when given, plays its skill animation, is hidden and dies. Then field items on the
 * centre cell and its neighbours are removed. Finally the blast effect, a screen quake, the
 * preparation of secondary blasts and the damage to involved enemies and a nearby player all run
 * in parallel. Both public Execute overloads funnel into the private one; the blocking-release
 * callback given at construction is passed only to the blast effect.
 */
using System;
using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using WelneLio;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class ProcBlast
    {
        /// <summary>
        /// Stored once by the constructor and only forwarded to SSEffect.Blast, so when blocking is
        /// released is decided by that effect.
        /// </summary>
        Action _releaseBlocking;

        public ProcBlast(Action releaseBlocking)
        {
            _releaseBlocking = releaseBlocking;
        }

        IEnumerator InvolvePlayer(Player player, DamageCause cause, BlastDamageType damageType, MainSystem sys)
        {
            // Raw blast damage before ability reduction; God status makes it 0. Hp1 and any
            // unlisted type leave 1 HP (Hp 30 deals 29), but at Hp 1 the Math.Max still yields 1.
            // HpHalf halves (30 deals 15, 1 deals 1). Range uses a floor of 0 instead, so Hp 1
            // deals 0.
            Func<int> getDamage = () =>
            {
                if (player.IsStatus(StatusType.God))
                {
                    return 0;
                }

                switch (damageType)
                {
                    case BlastDamageType.Hp1:
                    default:
                        return Math.Max(1, player.Hp - 1);

                    case BlastDamageType.HpHalf:
                        return Math.Max(1, player.Hp / 2);

                    case BlastDamageType.Range:
                        return Math.Max(0, player.Hp - 1);
                }
            };

            // 特性を考慮したデストラクション被爆ダメージを計算
            var reductionFactor = player.CalcDamageReductionFactorByAbility(AbilityType.DestructionBlastReducsion);
            // The factor multiplies the raw value and the result is truncated, e.g. 29 * 0.5 =
            // 14.5 becomes 14; the outer Max keeps it from going negative.
            var damage = Math.Max(0, (int)(getDamage() * reductionFactor));

            yield return player.ActionDamageWithPopup(damage, false, false, sys);
            // HP is only reduced after the damage popup coroutine has finished.
            player.DamageHp(damage, cause, sys.Random);
        }

        IEnumerator InvolveEnemy(Enemy enemy, DamageCause cause, BlastDamage blastDamage, MainSystem sys)
        {
            // 周囲への巻き込み
            if (blastDamage.Type == BlastDamageType.Range)
            {
                // Range blasts deal a random amount, or a fixed 1 to a metal king slime. They go
                // through the skill damage path with the player as sender and isLostExp true, so a
                // kill is credited to the player but gives no experience.
                var damage = (enemy.IsMetalKingSlime) ? 1 : blastDamage.GetDamege(sys.Random);
                sys.Msg.Damage(enemy, damage);
                yield return Proc.DamageBySkill(sys.Player, enemy, damage, cause, true, sys);
            }
            else
            {
                // Non-range blasts deal damage equal to MaxHp, and the death sequence below runs
                // without checking HP.
                enemy.DamageHp(enemy.MaxHp, cause, sys.Random);
                yield return enemy.ActionDamage(enemy.Dir, enemy.Dir, true);

                // 消えるアニメーション
                if (!enemy.IsBoss)
                {
                    yield return CAction.DeadEnemy(enemy);
                }

                // Blasts caused by an enemy (the first public overload) report Others; any other
                // cause, such as the trap overload, reports System.
                var dieCauseType = (cause.Type == CauseType.Enemy) ? DieCauseType.Others : DieCauseType.System;
                enemy.OnDied(dieCauseType, sys);
            }
        }

        /// <summary>
        /// Polls once per frame until every wrapper reports finished; an empty array ends at once.
        /// </summary>
        IEnumerator Wait(CoroutineWrapper[] wrappers)
        {
            while (wrappers.Any(e => !e.IsFinished))
            {
                yield return null;
            }
        }

        /// <summary>
        /// Clears every status of each chained enemy and marks it ready to blast; it never yields,
        /// so it completes on its first step inside the parallel run.
        /// </summary>
        IEnumerator ReadyBlast(Enemy[] secondaryBlastEnemies)
        {
            foreach (var e in secondaryBlastEnemies)
            {
                e.RemoveStatusAll();
                e.ReadyBlast();
            }
            yield break;
        }

        IEnumerator Execute(Loc targetLoc, Enemy blastEnemy, Enemy[] involvedEnemies, Enemy[] secondaryBlastEnemies, DamageCause cause, BlastDamage damage, MainSystem sys)
        {
            // Null when called from the trap overload, which skips the enemy's own animation and
            // death.
            if (blastEnemy != null)
            {
                yield return blastEnemy.PlayOneShotSkill(blastEnemy.Dir);
                blastEnemy.Visible = false;
                blastEnemy.OnDied(DieCauseType.Destruct, sys);
            }

            // Adds the player only when standing on the centre cell or adjacent to it and still
            // alive; otherwise returns null.
            Func<CoroutineWrapper> procPlayer = () =>
            {
                var player = sys.Player;
                if (targetLoc.IsNeighbor(player.Loc) || targetLoc == player.Loc)
                {
                    if (player.Hp > 0)
                    {
                        return new CoroutineWrapper(InvolvePlayer(sys.Player, cause, damage.Type, sys), sys);
                    }
                }
                return null;
            };

            // 周囲の道具を破壊
            foreach (var loc in targetLoc.Neighbors())
            {
                var fieldItem = sys.FindFieldItem(loc);
                if (fieldItem != null)
                {
                    sys.RemoveFieldItem(fieldItem);
                }
            }

            var setItem = sys.FindFieldItem(targetLoc);
            if (setItem != null)
            {
                sys.RemoveFieldItem(setItem);
            }

            // メインアクション
            var wrappers = involvedEnemies
                .Select(e => new CoroutineWrapper(InvolveEnemy(e, cause, damage, sys), sys))
                .ConcatOrEmpty(procPlayer())
                .ToArray();
            sys.Play(SoundEffects.EffectBlast);
            yield return sys.Parallel(
                SSEffect.Blast(targetLoc, _releaseBlocking, sys),
                CAction.QuakeScreen(0.25f),
                ReadyBlast(secondaryBlastEnemies),
                Wait(wrappers)
            );
        }

        public IEnumerator Execute(Enemy blastEnemy, Enemy[] involvedEnemies, Enemy[] secondaryBlastEnemies, BlastDamage damage, MainSystem sys)
        {
            // The cause carries the exploding enemy's name, and the explosion is centred on that
            // enemy's location.
            var cause = new DamageCause(CauseType.Enemy, blastEnemy.Name);
            return Execute(blastEnemy.Loc, blastEnemy, involvedEnemies, secondaryBlastEnemies, cause, damage, sys);
        }

        // トラップ「デストラクション」用
        public IEnumerator Execute(Loc loc, Enemy[] involvedEnemies, Enemy[] secondaryBlastEnemies, DamageCause cause, BlastDamage damage, MainSystem sys)
        {
            return Execute(loc, null, involvedEnemies, secondaryBlastEnemies, cause, damage, sys);
        }
    }
}

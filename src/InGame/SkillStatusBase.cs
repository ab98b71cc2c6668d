/*
 * Base for skills that put a status on a character. The sealed Use, Hit and Apply each call an
 * overridable Status_ hook and then OnPostEvent. Subclasses route the hooks to Run, which checks
 * the data, an existing status and a guard roll, then plays effects, applies the status and logs
 * it. Run stores its success in _isStatusApplied, which OnPostEvent reads right after, so the
 * player post event depends on the last Run of this same instance.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// 状態スキル
    /// </summary>
    public abstract class SkillStatusBase : SkillBase
    {
        /// <summary>
        /// Reset at the start of every Run and set true only when ApplyStatus succeeds.
        /// </summary>
        private bool _isStatusApplied;

        protected SkillStatusBase(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected int Turns => Value1; // 効果ターン

        protected virtual IEnumerator ApplyingEffect(CharacterBase target)
        {
            yield break;
        }

        protected virtual IPlayList ApplyingEffectSe => null;

        protected abstract StatusType StatusType { get; }

        protected abstract IPlayList AppliedSe { get; }

        public sealed override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            yield return Status_Use(sender, sys);
            yield return OnPostEvent(sender, sys);
        }

        public sealed override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return Status_Hit(sender, target, sys);
            yield return OnPostEvent(target, sys);
        }

        public sealed override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            // Enemy-owned skills that are not additional effects play a magic hit sound and effect
            // first; all others go straight to the status.
            if (Owner.SkillOwnerType == SkillOwnerType.Enemy && !IsAdditional)
            {
                sys.Play(ResourceModel.SoundEffects.EnemyStatusSkillAttackHit);
                yield return SSEffect.HitMagic(target.ActualPosition);
            }

            yield return Status_Apply(sender, target, sys);
            yield return OnPostEvent(target, sys);
        }

        // ブレス攻撃からの状態異常付与に対応する(単独状態異常スキルは呼ばれない)
        protected virtual IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            yield return LogNotWorking(sys);
        }

        // ブレス攻撃からの状態異常付与に対応する(単独状態異常スキルは呼ばれない)
        protected virtual IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return LogNotWorking(sys);
        }

        protected virtual IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return LogNotWorking(sys);
        }

        /// <summary>
        /// Turns of zero or less, or the Normal status, mean there is nothing to apply, and Run
        /// exits silently.
        /// </summary>
        private bool IsInvalidStatusData()
        {
            if (Turns <= 0)
            {
                return true;
            }

            if (StatusType == StatusType.Normal)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Slow takes a single entry of Values, SafeGet(0, 0) for a Player and SafeGet(1, 0) for
        /// anyone else; every other status takes the whole Values array.
        /// </summary>
        private StatusParams CreateStatusParams(CharacterBase target)
        {
            if (StatusType == StatusType.Slow)
            {
                return target is Player
                    ? new StatusParams(Values.SafeGet(0, 0))
                    : new StatusParams(Values.SafeGet(1, 0));
            }

            return new StatusParams(Values);
        }

        // 効果を適用する
        protected IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            // Shorthand that keeps both the already-in-status log and the resist popup.
            return Run(target, false, false, sys);
        }

        // 効果を適用する
        protected IEnumerator Run(CharacterBase target, bool isSuppressLog, bool isSuppressPopupResist,
            MainSystem sys)
        {
            // Reset first, so every early exit below leaves OnPostEvent inactive.
            _isStatusApplied = false;
            if (IsInvalidStatusData())
            {
                yield break;
            }

            // A target already in this status is left as it is, with no refresh of its turns.
            if (target.IsStatus(StatusType))
            {
                if (!isSuppressLog)
                {
                    yield return LogAlreadyInStatus(StatusType, sys);
                }

                yield break;
            }

            // A true draw means the target resisted, and nothing is applied.
            if (target.DrawStatusAilmentGuardProbability(StatusType, sys.Random))
            {
                if (!isSuppressPopupResist)
                {
                    yield return EffectPopupResist(target, sys);
                }

                yield break;
            }

            // Trap-owned skills skip the applying sound and visual but still apply the status.
            if (Owner.SkillOwnerType != SkillOwnerType.Trap)
            {
                sys.Play(ApplyingEffectSe);
                yield return ApplyingEffect(target);
            }

            // ApplyStatus can still refuse, and then nothing more is played or logged.
            _isStatusApplied = target.ApplyStatus(StatusType, CreateStatusParams(target));
            if (!_isStatusApplied)
            {
                yield break;
            }

            sys.Play(AppliedSe);
            var statusDisplayName = StatusType.GetDisplayName();
            // Statuses with an empty display name get no log line.
            var isLogStatus = statusDisplayName.Length > 0;
            if (isLogStatus)
            {
                yield return LogApplyStatus(target, StatusType, sys);
            }

            // オトリ状態
            if (StatusType == StatusType.Decoy && target is Enemy)
            {
                // When the enemy becomes a decoy while the player is also a decoy, its act count
                // is set to 1; otherwise one act is granted on top of what it has.
                if (sys.Player.IsStatus(StatusType.Decoy))
                {
                    target.SetActCount(1);    
                }
                else
                {
                    target.GrantActCount(1);    
                }
            }
        }

        /// <summary>
        /// Fires the player-status-added event only for a Player target, and only if the preceding
        /// Run applied the status.
        /// </summary>
        private IEnumerator OnPostEvent(CharacterBase target, MainSystem sys)
        {
            if (_isStatusApplied && target is Player player)
            {
                yield return sys.PostPlayerStatusAdded(StatusType);
            }
        }
    }
}

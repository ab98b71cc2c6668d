/*
 * Base class for skills. It holds the Skill data and the SkillOwner, exposes effect values that
 * default to 0 when missing, and declares virtual Use, Hit and Apply entry points whose default
 * bodies do nothing, along with several flags. Subclasses deal damage through DamageFixed. That
 * path scales the damage by the target's reduction ability for the subclass's
 * SkillDamageAttribute, caps it at 1 against metal-body targets unless an exemption applies, turns
 * the target, logs the amount and hands it to Proc.DamageBySkill. The remaining helpers wrap
 * shared status and result messages.
 */
using System;
using System.Collections;
using WelneLio.Audio;
using WelneLio.Randoms;
using BrateVo.DotRike;

namespace InGame {

/// <summary>
/// スキルの基底。
/// </summary>
public abstract class SkillBase {

    private Skill _skill;

    public SkillBase(Skill skill, SkillOwner skillOwner) {
        _skill = skill;
        Owner = skillOwner;
    }

    /// <summary>
    /// Repairs a bad range before rolling: a negative minimum becomes 0 and the maximum is raised
    /// to at least the minimum, so (-5, -2) becomes (0, 0) and (10, 4) becomes (10, 10).
    /// </summary>
    protected static int RandomRangeDamage(int minDamage, int maxDamage, RandomBase random) {
        int lower = Math.Max(0, minDamage);
        int upper = Math.Max(lower, maxDamage);
        return Utils.RandomRange(lower, upper, random);
    }

    public SkillType SkillId {
        // Returns 0 when there is no Skill data.
        get { return _skill != null ? _skill.Id : 0; }
    }

    /// <summary>
    /// スキルの影響を受ける側を参照。
    /// </summary>
    public SkillOwner Owner { get; private set; }

    /// <summary>
    /// 効果値1を参照。
    /// </summary>
    public int Value1 { get { return GetValue(0); } }

    /// <summary>
    /// 効果値2を参照。
    /// </summary>
    public int Value2 { get { return GetValue(1); } }

    /// <summary>
    /// 効果値3を参照。
    /// </summary>
    public int Value3 { get { return GetValue(2); } }

    /// <summary>
    /// 効果値4を参照。
    /// </summary>
    public int Value4 { get { return GetValue(3); } }

    /// <summary>
    /// 効果値配列を参照。
    /// </summary>
    public int[] Values {
        // A null skill or a null value array yields an empty array, so GetValue falls back to its
        // default instead of failing.
        get { return (_skill != null && _skill.Values != null) ? _skill.Values : Stubs.Empty<int>(); }
    }

    /// <summary>
    /// ダメージ属性を参照。
    /// 該当しない場合はSkillDamageAttribute.None。
    /// </summary>
    protected virtual SkillDamageAttribute SkillDamageAttribute {
        get { return SkillDamageAttribute.None; }
    }

    /// <summary>
    /// 階移動を要求するか?
    /// </summary>
    public virtual bool IsMoveNextFloorRequested { get { return false; } }

    /// <summary>
    /// ダンジョン脱出効果か？
    /// </summary>
    public virtual bool IsEscape { get { return false; } }
    /// <summary>
    /// ダンジョン脱出の種類を参照。
    /// </summary>
    public virtual SkillEscapeDungeonType EscapeType { get { return SkillEscapeDungeonType.Warp; } }

    /// <summary>
    /// スキルの効果値を参照。
    /// index番目の値が存在しない場合は、defaultValueを返す。
    /// </summary>
    private int GetValue(int index, int defaultValue = 0) {
        // Reads Values once; any index at or past its length returns defaultValue, so a skill with
        // two values reports 0 for Value3 and Value4.
        int[] values = Values;
        return index < values.Length ? values[index] : defaultValue;
    }

    /// <summary>
    /// ユーザー画面に効果メッセージを表示するか
    /// </summary>
    /// <value>ユーザー画面に効果メッセージを表示する場合はtrue、それ以外はfalse</value>
    public virtual bool ShouldDisplayWandHitEffect { get { return true; } }

    /// <summary>
    /// スキルの種類を取得。
    /// </summary>
    public virtual SkillExecuteType SkillExecuteType { get { return SkillExecuteType.Normal; } }

    /// <summary>
    /// 追加のスキルか
    /// </summary>
    public virtual bool IsAdditional { get { return false; } }

    /// <summary>
    /// スキルを使用する。
    /// </summary>
    public virtual IEnumerator Use(CharacterBase sender, MainSystem sys) {
        yield break;
    }

    /// <summary>
    /// 魔法の杖の効果範囲にいるItemへのスキルを使用する。
    /// </summary>
    public virtual IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys) {
        yield break;
    }

    /// <summary>
    /// キャラクターにスキルを当てる。
    /// </summary>
    public virtual IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys) {
        yield break;
    }

    /// <summary>
    /// Location-targeted variant of Hit; by default it does nothing.
    /// </summary>
    public virtual IEnumerator Hit(CharacterBase sender, Loc target, MainSystem sys) {
        yield break;
    }

    /// <summary>
    /// 魔獣がスキルを使用する。
    /// </summary>
    public virtual IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys) {
        yield break;
    }

    /// <summary>
    /// 魔獣に当たり判定があるか?
    /// </summary>
    public virtual bool IsValidApply(Player player, Loc playerNextLoc) {
        // By default every application is allowed.
        return true;
    }

    /// <summary>
    /// Returns a damage multiplier. Fire, Thunder, Blast and Ice ask the target for its matching
    /// reduction ability, while None, PercentageDamage and any attribute without a case give 1.0.
    /// </summary>
    private static float CalcAbilityReductionFactor(CharacterBase target, SkillDamageAttribute damageAttribute) {
        switch (damageAttribute) {
        case SkillDamageAttribute.None: break;
        case SkillDamageAttribute.Fire: return target.CalcDamageReductionFactorByAbility(AbilityType.FireReduction);
        case SkillDamageAttribute.Thunder: return target.CalcDamageReductionFactorByAbility(AbilityType.ThunderReduction);
        case SkillDamageAttribute.Blast: return target.CalcDamageReductionFactorByAbility(AbilityType.BlastReduction);
        case SkillDamageAttribute.Ice: return target.CalcDamageReductionFactorByAbility(AbilityType.IceReduction);
        case SkillDamageAttribute.PercentageDamage: return 1.0f;
        }
        return 1.0f;
    }

    private IEnumerator DamageInternal(CharacterBase target, int damage, CharacterBase sender, MainSystem sys, bool isShowLogMessage = true) {
        float reductionFactor = CalcAbilityReductionFactor(target, SkillDamageAttribute);
        // When the factor is not exactly 1.0, the scaled value is truncated toward zero and
        // floored at 0: 25 × 0.5 = 12.5 gives 12.
        if (reductionFactor != 1.0f) {
            damage = Math.Max(0, (int)(damage * reductionFactor));
        }
        // Against a metal body, damage is capped at 1 (30 becomes 1, 0 stays 0). PercentageDamage
        // and Thunder are exempt, and so is an owner whose CauseType is ItemMagic.
        if (target.IsMetalBody()) {
            Func<bool> isSufficientRequirements = () => {
                switch (SkillDamageAttribute) {
                case SkillDamageAttribute.PercentageDamage:
                case SkillDamageAttribute.Thunder: return true;
                    default:
                    if (Owner.CauseType == CauseType.ItemMagic) {
                        return true;
                    }
                    break;
                }
                return false;
            };
            if (!isSufficientRequirements()) {
                damage = Math.Min(1, damage);
            }
        }
        // The turn and the log message come after the reduction and the cap, so the message shows
        // the final amount passed to Proc.DamageBySkill.
        Utils.TurnAroundTargetIfNeeded(target, sender, sys);
        if (isShowLogMessage) {
            sys.Msg.Damage(target, damage);
        }
        yield return Proc.DamageBySkill(sender, target, damage, Owner, sys);
    }

    /// <summary>
    /// スキルにより肩代わりされない固定ダメージを与える。
    /// </summary>
    protected IEnumerator DamageFixed(CharacterBase target, int damage, CharacterBase sender, MainSystem sys, bool isShowLogMessage = true) {
        // Only forwards to DamageInternal, so the attribute reduction and the metal-body cap still
        // apply.
        return DamageInternal(target, damage, sender, sys, isShowLogMessage);
    }

    /// <summary>
    /// 状態異常レジストの効果ポップアップ表示。
    /// </summary>
    protected IEnumerator EffectPopupResist(CharacterBase target, MainSystem sys, bool isShowLogMessage = true) {
        return Proc.EffectPopupResist(target, sys, isShowLogMessage);
    }

    /// <summary>
    /// 効きませんでしたのメッセージ。
    /// </summary>
    protected IEnumerator LogNotWorking(MainSystem sys) {
        // Returns the message coroutine for the caller to yield.
        return sys.MessageWithWait(TermDefinition.DungeonPage.Skill_NotWorking);
    }

    /// <summary>
    /// 何も起こらなかったのメッセージ。
    /// </summary>
    protected IEnumerator LogNothingHappened(MainSystem sys) {
        return sys.MessageWithWait(TermDefinition.DungeonPage.NothingHappened);
    }

    /// <summary>
    /// 既に◯◯状態です！
    /// </summary>
    protected IEnumerator LogAlreadyInStatus(StatusType statusType, MainSystem sys) {
        return sys.MessageFormatWithWait(TermDefinition.DungeonPage.Skill_AlreadyInStatus,
            MessageManager.MessageStatus(statusType));
    }

    /// <summary>
    /// 『ｔｅａｍ０１』は「暗闇状態」になった。
    /// </summary>
    protected IEnumerator LogApplyStatus(CharacterBase target, StatusType statusType, MainSystem sys) {
        return sys.MessageFormatWithWait(TermDefinition.DungeonPage.ApplyStatusFormat, target.Name,
            MessageManager.MessageStatus(statusType));
    }
}

} /* namespace InGame */

/*
 * An enemy's lightning attack, skipped when the target is farther than SkillConditionValue by
 * Chebyshev distance. It plays the attack animation, then the lightning effect alongside a walk
 * restore, and deals damage rolled between Value1 and Value2. Because the attribute is Thunder,
 * the metal-body cap in DamageInternal does not apply.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame {


/// <summary>
/// ブロッカー攻撃。
/// </summary>
public class SkillBlockerAttack : SkillBase {

    public SkillBlockerAttack(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner) { }

    protected override SkillDamageAttribute SkillDamageAttribute {
        get { return SkillDamageAttribute.Thunder; }
    }

    public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys) {
        // Chebyshev distance is the larger of the x and y gaps; a target 2 cells across and 1 down
        // is at distance 2, so with a condition value of 1 nothing happens.
        if (sender.Loc.ChebyshevDistance(target.Loc) > sender.SkillConditionValue) {
            yield break;
        }
        sender.PlayAttack();
        yield return sender.WaitAnimation(10);

        sys.Play(SoundEffects.EffectLightning);
        // Parallel lets the lightning effect and the return to walking play at the same time
        // before damage is dealt.
        yield return sys.Parallel(SSEffect.Lightning(target.ActualPosition), RestoreWalk(sender));

        int damage = RandomRangeDamage(Value1, Value2, sys.Random);
        yield return DamageFixed(target, damage, sender, sys);
    }

    /// <summary>
    /// Waits for the animation with no frame argument, then sets walking again.
    /// </summary>
    private IEnumerator RestoreWalk(CharacterBase target) {
        yield return target.WaitAnimation();
        target.PlayWalk();
    }

}

} /* namespace InGame */

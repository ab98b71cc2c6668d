/*
 * An enemy's fire-breath attack. Apply runs FireBreath, which plays a sound and waits for the
 * attack animation to reach its spit frame. It then starts a coroutine that restores walking once
 * that animation ends, and flies a rotated fireball sprite from an offset start point to the first
 * character found in front of the enemy (or to the end cell of the search). If a character was
 * found, Run plays the fire hit effect and deals Fire-attribute damage rolled between Value1 and
 * Value2. FireBreath then waits for the walk-restoring coroutine before it returns.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame {

/// <summary>
/// コドラファイア。
/// </summary>
public class SkillBabyDragonFireBreath : SkillBase {

    public SkillBabyDragonFireBreath(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner) { }

    protected override SkillDamageAttribute SkillDamageAttribute {
        get { return SkillDamageAttribute.Fire; }
    }

    /// <summary>
    /// 息を吐く。
    /// </summary>
    protected IEnumerator Spit(CharacterBase enemy) {
        enemy.PlayAttack();
        yield return enemy.WaitAnimation(6/*火を噴く瞬間*/);
    }

    /// <summary>
    /// Polls once per frame until the current animation has ended, then switches back to walking;
    /// FireBreath runs it beside the fireball flight, so the flight is not held up by the attack
    /// animation.
    /// </summary>
    protected IEnumerator RestoreWalk(CharacterBase enemy) {
        while (enemy.IsAnimationRunning()) {
            yield return null;
        }
        enemy.PlayWalk();
    }

    /// <summary>
    /// Maps the facing to the fireball's z rotation in 45-degree steps, e.g. Dir.F gives 270; any
    /// direction without its own case, Dir.LB included, falls through to 45.
    /// </summary>
    private float CalcFireballAngle(Dir dir) {
        switch (dir) {
        case Dir.B: return 90.0f;
        case Dir.BF: return 135.0f;
        case Dir.R: return 180.0f;
        case Dir.LBF: return 225.0f;
        case Dir.F: return 270.0f;
        case Dir.LF: return 315.0f;
        case Dir.L: return 0.0f;
        default:
            return 45.0f;
        }
    }

    private GameObject CreateFireball(Dir dir) {
        // The effect is created at the origin; its real position is set on each step of the Lerp
        // in FireBreath.
        var effect = SSEffect.GetFireGameObject(Vector3.zero);
        effect.transform.rotation = Quaternion.Euler(0, 0, CalcFireballAngle(dir));
        var ssRoot = Library_SpriteStudio.Utility.Parts.RootGetChild(effect);
        ssRoot.AnimationPlay(ssRoot.IndexGetAnimation("fireball"));
        return effect;
    }

    /// <summary>
    /// Item1 is the start and Item2 the end, each moved by a fraction of s =
    /// Config.ActualMapChipSize that depends on the direction. With s = 100 and Dir.B the start
    /// gets (70, 20) and the end (0, 20). Dir.R and Dir.L move only the start, and a direction with
    /// no case leaves both points unchanged.
    /// </summary>
    private Tuple<Vector3, Vector3> AdjustOrbital(Vector3 src, Vector3 dst, Dir dir) {
        Vector3 startOffset = Vector3.zero;
        Vector3 dstOffset = Vector3.zero;
        float s = Config.ActualMapChipSize;
        switch (dir) {
        case Dir.R:
            startOffset = new Vector3(0, s * 0.8f);
            break;
        case Dir.BF:
            startOffset = new Vector3(s * 0.3f, s * 0.3f);
            dstOffset = new Vector3(0, s * 0.3f);
            break;
        case Dir.B:
            startOffset = new Vector3(s * 0.7f, s * 0.2f);
            dstOffset = new Vector3(0, s * 0.2f);
            break;
        case Dir.LB:
            startOffset = new Vector3(s * 0.4f, -s * 0.1f);
            dstOffset = new Vector3(0, s * 0.1f);
            break;
        case Dir.L:
            startOffset = new Vector3(0, -s * 0.2f);
            break;
        case Dir.LF:
            startOffset = new Vector3(-s * 0.4f, -s * 0.1f);
            dstOffset = new Vector3(0, s * 0.1f);
            break;
        case Dir.F:
            startOffset = new Vector3(-s * 0.7f, s * 0.2f);
            dstOffset = new Vector3(0, s * 0.2f);
            break;
        case Dir.LBF:
            startOffset = new Vector3(-s * 0.3f, s * 0.3f);
            dstOffset = new Vector3(0, s * 0.3f);
            break;
        }
        return Tuple.Create(src + startOffset, dst + dstOffset);
    }

    private IEnumerator FireBreath(CharacterBase enemy, CharacterBase target, MainSystem sys) {
        sys.Play(SoundEffects.EnemyBabyDragonFireBreath);

        yield return Spit(enemy);

        // Started here so that walking is restored while the fireball flies; the loop at the end
        // waits on IsFinished, so the skill does not end before the enemy is back to walking.
        var restoreWalk = new CoroutineWrapper(RestoreWalk(enemy), sys);

        // With no character hit, or with one whose IsQuad is set, the fireball aims at the cell's
        // position; otherwise it aims at the character's own Position.
        Func<Loc, CharacterBase, Vector3> calcTargetPosition = (Loc targetLoc, CharacterBase hitTarget) => {
            if (hitTarget == null) {
                return targetLoc.ToPosition();
            }
            return hitTarget.IsQuad ? targetLoc.ToPosition() : hitTarget.Position;
        };

        // A range of int.MaxValue puts no distance limit on the search, so only
        // FindFrontCharacter's own stopping rules end it.
        var findResult = sys.FindFrontCharacter(enemy.Loc, enemy.Dir, int.MaxValue);
        var targetPosition = calcTargetPosition(findResult.DestinationLoc, findResult.Target);

        var fireball = CreateFireball(enemy.Dir);
        var orbital = AdjustOrbital(enemy.Position, targetPosition, enemy.Dir);
        Vector3 src = orbital.Item2.ClampInScreen(orbital.Item1);
        Vector3 dst = orbital.Item2;
        // Gives a constant speed of 650 units per duration unit; a 1300-unit flight gets a
        // duration of 2.0.
        float duration = src.Distance2D(dst) / 650.0f;
        yield return CAction.Lerp(duration, src, dst, pos => fireball.transform.position = pos);
        // The fireball is removed before any damage is dealt, so it is not on screen during the
        // hit effect.
        UnityEngine.Object.Destroy(fireball);

        if (findResult.Target != null) {
            yield return Run(enemy, findResult.Target, sys);
        }

        while (!restoreWalk.IsFinished) {
            yield return null;
        }
    }

    /// <summary>
    /// The effect is disposed by the using block only after the damage has been applied, so it
    /// stays alive through the whole hit sequence.
    /// </summary>
    private IEnumerator Run(CharacterBase sender, CharacterBase target, MainSystem sys) {
        using (var effect = SSEffect.GetFire(target)) {
            effect.Play(-1);
            sys.Play(SoundEffects.EnemyBabyDragonFireHit);
            // The damage roll happens only after the hit animation has been waited on.
            yield return effect.WaitAnimation(20);
            int damage = RandomRangeDamage(Value1, Value2, sys.Random);
            yield return DamageFixed(target, damage, sender, sys);
        }
    }

    public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys) {
        yield return FireBreath(sender, target, sys);
    }
}
} /* namespace InGame */

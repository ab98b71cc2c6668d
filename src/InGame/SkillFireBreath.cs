/*
 * Enemy fire-breath attack. Apply finds the first character in the sender's facing direction and
 * runs Anim_FireBreath against it. That coroutine plays the attack animation, then steps a point
 * from the enemy toward the target, growing both the flame sprites and the step length, until the
 * point passes the target. It then deals random damage from Value1 and Value2 while the flames are
 * removed one by one in parallel. The flame objects made by CreateFire are owned by the fires list
 * and destroyed only by Anim_GoOutFire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillFireBreath : SkillBase
    {
        public SkillFireBreath(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute SkillDamageAttribute
        {
            get { return SkillDamageAttribute.Fire; }
        }

        GameObject CreateFire(GameObject prefab, float scaleFactor)
        {
            // Each flame is parented to SpriteStudioView and scaled by Config.SpriteStudioScale
            // times the current factor; z scale stays 1.
            GameObject fire = UnityEngine.Object.Instantiate(prefab);
            fire.transform.SetParent(Global.SpriteStudioView);
            float scale = Config.SpriteStudioScale * scaleFactor;
            fire.transform.localScale = new Vector3(scale, scale, 1f);
            return fire;
        }

        IEnumerator Anim_GoOutFire(List<GameObject> fires)
        {
            // Flames stay for 0.3 seconds, then are destroyed in creation order 0.004 seconds
            // apart, so the fire fades from the enemy outward.
            yield return new WaitForSeconds(0.3f);
            for (int i = 0; i < fires.Count; i++)
            {
                UnityEngine.Object.Destroy(fires[i]);
                yield return new WaitForSeconds(0.004f);
            }
        }

        IEnumerator Anim_FireBreath(CharacterBase enemy, CharacterBase target, MainSystem sys)
        {
            enemy.PlayAttack();
            yield return enemy.WaitAnimation(6);
            var prefab = AssetBundleAssetLoader.Load<GameObject>("SpriteStudio/effect_specials/effect_firebreath_Control");

            Loc src = enemy.Loc;
            Loc dst = target.Loc;
            var srcPos = src.ToPosition();
            var dstPos = dst.ToPosition();
            // The step starts at a fifth of a map chip and is capped at a third.
            float d = Config.ActualMapChipSize / 5f;
            float maxD = Config.ActualMapChipSize / 3f;

            int sx = System.Math.Sign(target.Loc.Col - enemy.Loc.Col);
            // The row difference is negated, so a target with a larger Row moves the flame toward
            // lower y.
            int sy = -System.Math.Sign(target.Loc.Row - enemy.Loc.Row);
            float dx = sx * d;
            float dy = sy * d;
            // z changes by 0.001 per step in the vertical direction, so consecutive flames layer
            // in a fixed order.
            float dz = sy * 0.001f;

            // The scale starts at 0.5 and rises by 0.2 per step, capped at 1: 0.5, 0.7, 0.9, then
            // 1.
            float scaleFactor = 0.5f;
            float scaleStep = 0.2f;

            Vector3 pos = enemy.Position;
            // For a breath along one row, the starting z is set to 1 before the row-specific
            // offsets below.
            if (src.Row == dst.Row) pos.z = 1.0f;
            if (sx != 0)
            {
                // The start point moves half a chip horizontally and a third of a chip vertically
                // toward the target, so the breath starts at the enemy's edge, not its centre.
                pos.x += sx * Config.ActualMapChipSize / 2;
            }
            if (sy != 0)
            {
                pos.y += sy * Config.ActualMapChipSize / 3;
            }

            // isDiagonalSouth needs a larger target Row and a different column; isDiagonal needs
            // both row and column to differ.
            bool isDiagonalSouth = src.Row < dst.Row && !(src.Col == dst.Col);
            bool isDiagonal = src.Row != dst.Row && !(src.Col == dst.Col);

            // A same-row breath is pushed a further quarter chip forward and a fifth chip up. A
            // diagonal breath toward a larger Row is raised a fifth chip, and its step is cut to
            // 80 percent.
            if (src.Row == dst.Row)
            {
                pos.x += sx * Config.ActualMapChipSize / 4;
                pos.y += Config.ActualMapChipSize / 5;
            }
            else if (isDiagonalSouth)
            {
                pos.y += Config.ActualMapChipSize / 5;
                dx *= 0.8f; // 調整
                dy *= 0.8f; // 調整
            }

            if (target.Loc.Row < enemy.Loc.Row) pos.z += 0.001f; // 上にいるキャラクターに前後を取られないようにする

            sys.Play(SoundEffects.EnemyFireBreath);

            int step = 0;
            var fires = new List<GameObject>();
            bool stop = false;
            // Flames are only created while the point is within GameScreenRadius of the target.
            // Steps farther out still advance but draw nothing.
            float distanceThreshold = Utils.GameScreenRadius();
            while (true)
            {
                if (Vector2.Distance(pos, dstPos) <= distanceThreshold)
                {
                    GameObject o = CreateFire(prefab, scaleFactor);
                    fires.Add(o);
                    o.transform.position = pos;
                    yield return new WaitForSeconds(0.02f);
                }

                pos.x += dx;
                pos.y += dy;
                pos.z += dz;

                // On a same-row breath the point is pulled back down by a seventh chip whenever it
                // rises above the source's y. Toward a larger Row, the first three steps are each
                // pulled down the same amount.
                if (src.Row == dst.Row && pos.y > srcPos.y)
                {
                    pos.y -= Config.ActualMapChipSize / 7;
                }
                else if (src.Row < dst.Row && step < 3)
                {
                    pos.y -= Config.ActualMapChipSize / 7;
                }

                // The break is checked before the crossing tests, so after a crossing sets stop,
                // one more iteration runs and may place a flame past the target before the loop
                // ends.
                if (stop) break;
                // A negative product means the point has passed the target on that axis. Example:
                // src y 0, dst y -3, pos y -3.5 gives (-3) × 0.5 = -1.5, so stop is set.
                if (src.Row != dst.Row && (dstPos.y - srcPos.y) * (dstPos.y - pos.y) < 0f)
                {
                    // 下回った or 上回ったら終了する
                    stop = true;
                }
                if (src.Col != dst.Col && (dstPos.x - srcPos.x) * (dstPos.x - pos.x) < 0f)
                {
                    // 左右の射程距離ならば、左回った or 右回ったら終了する
                    stop = true;
                }
                scaleFactor = Math.Min(1f, scaleFactor + scaleStep);

                // The step grows by 0.7 per iteration on a diagonal and by 2 otherwise, always
                // capped at maxD.
                float interval = isDiagonal ? 0.7f : 2f;
                d = Math.Min(maxD, d + interval);
                dx = sx * d;
                dy = sy * d;

                step++;
            }

            // Damage is drawn from the range given by Value1 and Value2 using the game's Random,
            // only after the breath has finished travelling.
            var damage = RandomRangeDamage(Value1, Value2, sys.Random);
            // Damage and flame removal run in parallel, and the enemy returns to walking only
            // after both complete.
            yield return sys.Parallel(
                    DamageFixed(target, damage, enemy, sys, true),
                    Anim_GoOutFire(fires)
                );
            
            enemy.PlayWalk();
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            // int.MaxValue removes any range limit. The Apply target argument is not used; the
            // breath hits whatever this search reports, and the assert requires that something was
            // found.
            var m = sys.FindFrontCharacter(sender.Loc, sender.Dir, int.MaxValue);
            Assert.IsNotNull(m.Target);
            return Anim_FireBreath(sender, m.Target, sys);
        }
    }
}

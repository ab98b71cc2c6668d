/*
 * Shared throw sequence for player throw acts: a throw motion, then a temporary field item flies
 * from just in front of the player to the fall location while the walk pose returns in parallel,
 * and the item finally drops to the floor or hits the target. Subclasses pass in the item and the
 * front search result and call ThrowItemInternal from Run. The item type decides between fixed
 * damage, calculated damage and the item's own Hit.
 */
using System;
using System.Collections;
using UnityEngine;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public abstract class ActPlayerThrowItemBase : ActPlayerBase
    {
        public ActPlayerThrowItemBase(Player player, DungeonItem item, FindFrontResult findResult) : base(player)
        {
            // Arrows are not handled by this sequence; the constructor asserts against them.
            Assert.IsTrue(item.Type != ItemCategoryType.Arrow);
            Item = item;
            FindFrontResult = findResult;
        }

        protected DungeonItem Item { get; private set; }
        protected FindFrontResult FindFrontResult { get; private set; }

        protected IEnumerator Anim_Throw()
        {
            Player.PlayThrow(Player.Dir);
            yield return Player.WaitAnimation(7);
        }

        protected IEnumerator Anim_RestorWalk()
        {
            yield return Player.WaitAnimation(16);
            Player.PlayWalk();
        }

        private Vector3 CalcThrowItemInitialPosition(Vector3 origin, Dir dir)
        {
            // Starts the flying item a third of a map chip toward the facing direction; y takes
            // -Row, so a delta of Row 1, Col 0 lowers y by a third of a chip.
            var delta = dir.Delta();
            var initialDistance = Config.ActualMapChipSize / 3;
            return origin + new Vector3(delta.Col * initialDistance, -delta.Row * initialDistance, 0);
        }

        private IEnumerator Anim_ThrowItem(FieldItemContentModel fieldItem, Vector3 src, Vector3 dst, float duration)
        {
            var elapsed = 0f;
            var pos = src;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                var t = elapsed / duration;

                // Passing pos.z keeps the item's depth fixed while x and y move; the loop ends
                // once elapsed time reaches duration.
                pos = Utils.Lerp(src, dst, t, pos.z);
                fieldItem.Position = pos;
                yield return null;
            }
        }

        protected IEnumerator ThrowItemInternal(MainSystem sys)
        {
            var targetLoc = FindFrontResult.FallLoc;

            sys.Play(SoundEffects.PlayerThrow);
            Player.RemoveEquipmentIf(Item); // 投げる前に外す必要がある
            sys.Msg.ThrowItem(Item);

            // プレイヤーのモーション
            yield return Anim_Throw();

            // 座標は動的に変更されるので、保持している座標情報(Loc)は不正な値にしている
            var fitem = FieldItemFactory.CreateWithDiscovered(Item, Loc.Zero, Player.IsBlindness);
            fitem.BringToFront();
            sys.AddFieldItem(fitem);

            var src = CalcThrowItemInitialPosition(Player.ActualPosition, Player.Dir);
            var diff = Player.ActualPosition - Player.Loc.ToPosition(); // ズレ(小数点以下)の取得
            // Adding that fractional offset to the fall tile keeps the landing point offset from
            // its tile the way the player is offset from its own; the result then goes through
            // ClampInScreen with the start point.
            var dst = Utils.ClampInScreen(src, targetLoc.ToPosition() + diff);

            // Flight time is distance divided by throw speed, with the speed picked by whether the
            // direction is diagonal, so longer throws take longer.
            var duration = Vector3.Distance(src, dst) / Config.GetItemThrowSpeed(Player.Dir.IsDiagonal());

            yield return sys.Parallel(Anim_ThrowItem(fitem, src, dst, duration), Anim_RestorWalk());

            fitem.ResetZOrder();

            var target = FindFrontResult.Target;
            if (target == null)
            {
                sys.DropItemToFloor(targetLoc, fitem); // 投擲成功しているが、対象がいない
                yield break;
            }

            // A present target is hit only when IsFire succeeds for the player hit probability;
            // otherwise the item lands on the fall tile and a miss popup plays.
            if (!sys.IsFire(sys.DungeonSettingMaster.PlayerItemHitProbability))
            {
                sys.DropItemToFloor(targetLoc, fitem); // 投擲ミス
                sys.Play(SoundEffects.PlayerThrowItemMiss);
                yield return EffectAnim.PopupMiss(target);
                yield break;
            }

            // On a hit the flying field item is taken off the floor instead of being dropped.
            sys.RemoveFieldItem(fitem);

            switch (Item.Type)
            {
                case ItemCategoryType.Weapon:
                case ItemCategoryType.Shield:
                    {
                        if (Item.HasAnySkill)
                        {
                            yield return fitem.Item.Hit(Player, target, sys);
                        }
                        else
                        {
                            sys.PlaySeDamage(target, false);

                            var damage = DamageCalculator.CalcEnemyEquipItemHitDamage(Player, Item, target, sys.Random);
                            // Metal-bodied targets take at most 1 from a plain equipment throw,
                            // since Math.Min caps the calculated damage.
                            if (Utils.IsMetalBody(target))
                            {
                                damage = Math.Min(1, damage);
                            }

                            sys.Msg.Damage(target, damage);
                            yield return Proc.DamageByItemThrowing(Player, target, damage, Item.DisplayName, sys);
                        }
                    }
                    break;

                case ItemCategoryType.Food:
                case ItemCategoryType.Scroll:
                case ItemCategoryType.Seed:
                    {
                        // HACK: 武器やアローのように成約なしで通常の投げダメが入るように
                        sys.PlaySeDamage(target, false);
                        // These types always deal exactly 1 damage on a hit.
                        sys.Msg.Damage(target, 1);
                        yield return Proc.DamageByItemThrowing(Player, target, 1, Item.DisplayName, sys);
                    }
                    break;

                default:
                    {
                        // Potions and wands get a hit sound and effect first; other types go
                        // straight to identification and Hit.
                        switch (Item.Type)
                        {
                            case ItemCategoryType.Potion:
                                sys.Play(SoundEffects.EffectHitPotion);
                                yield return SSEffect.HitPotion(target.ActualPosition);
                                break;

                            case ItemCategoryType.Wand:
                                sys.Play(SoundEffects.EnemyStatusSkillAttackHit);
                                yield return SSEffect.HitMagic(target.ActualPosition);
                                break;
                        }

                        // Unidentified items are revealed as Identified when they hit, before
                        // their Hit effect runs.
                        if (fitem.Item.IsUnidentified)
                        {
                            RevealUnidentifiedItem(fitem.Item, ItemIdentificationState.Identified, null, sys);
                        }
                        yield return fitem.Item.Hit(Player, target, sys);
                    }
                    break;
            }
        }
    }
}

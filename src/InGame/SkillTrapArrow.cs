/*
 * Three trap effects, each a SkillBase whose Use coroutine runs on the character that set the trap
 * off. The arrow trap walks from that character to the wall on its right and shoots back the other
 * way at the first character found; the shot either damages that character or drops an item at its
 * cell. The curse trap acts only on a Player. The trip trap searches cells ahead, pairs items from
 * sender.Trip with them, registers them at once, and animates their flight on straight or curved
 * paths.
 */
using System.Linq;
using BrateVo.DotRike.ResourceModel;

namespace InGame {

/// <summary>
/// 矢の罠の効果
/// </summary>
public class SkillTrapArrow : SkillBase {

	public SkillTrapArrow(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
		: base(skill, skillOwner) {
	}

	/// <summary>
	/// A Value4 of 1 skips the hit roll; any other value leaves the hit to TrapArrowHitProbability.
	/// </summary>
	bool IsAlwaysHit {
		get {
			return Value4 == 1;
		}
	}

	/// <summary>
	/// Starts at src itself and steps in dir until IsWallCell is true. The walk has no step limit,
	/// so it relies on a wall lying along dir.
	/// </summary>
	Loc FindWallLoc(Loc src, BrateVo.DotRike.Dir dir, Floor floor) {
		Loc loc = src;
		while (!floor.IsWallCell(loc)) {
			loc = loc.Forward(dir);
		}
		return loc;
	}

	public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys) {
		// 壁に到達するまで罠から右方向に進む
		BrateVo.DotRike.Dir right = sender.Dir.Right();
		Loc wallLoc = FindWallLoc(sender.Loc, right, sys.Floor);
		// 壁から反対方向(左)に矢が発射される
		// たとえば右の壁に出現した罠は左方向に矢が発射される
		BrateVo.DotRike.Dir arrowDir = right.Opposite();
		// The search runs from the wall toward the trap with no step limit. findResult gives the
		// struck character and the cell where the arrow stops.
		var findResult = sys.FindFrontCharacter(wallLoc, arrowDir, /*maxStep*/int.MaxValue);
		Assert.IsNotNull(findResult.Target);
		UnityEngine.Vector3 positionOffset = Config.GetCharacterStandPositionOffset();
		// Both ends get the stand offset so the arrow lines up with where characters are drawn.
		UnityEngine.Vector3 src = wallLoc.ToPosition() + positionOffset;
		UnityEngine.Vector3 dst = (findResult.DestinationLoc.ToPosition() + positionOffset);
		// 矢の罠の効果音再生
		sys.Play(SoundEffects.EnemyShotArrow);
		// 矢が飛翔する演出
		src = Utils.ClampInScreen(dst, src);
		// The flight finishes before the hit roll, so damage or the miss effect only shows after
		// the arrow lands.
		yield return CAction.ShootArrow(src, dst, arrowDir, 1);
		// 命中判定
		if (IsAlwaysHit || sys.IsFire(sys.DungeonSettingMaster.TrapArrowHitProbability)) {
			sys.PlaySeDamage(findResult.Target);
			// Damage is drawn between Value1 and Value2 with sys.Random. On a miss, item id Value3
			// drops at DestinationLoc instead, followed by a miss popup.
			var damage = RandomRangeDamage(Value1 /*min*/, Value2 /*max*/, sys.Random);
			// ダメージを受けるキャラクタ演出
			yield return DamageFixed(findResult.Target, damage, sender, sys);
		} else {
			// ドロップ演出
			sys.DropItemToFloor(Value3 /*item id*/, 1 /*quantity*/, findResult.DestinationLoc);
			// ミス
			yield return EffectAnim.PopupMiss(findResult.Target);
		}
	}

}

/// <summary>
/// 呪いの罠の効果
/// </summary>
public class SkillTrapCurse : SkillBase {

	public SkillTrapCurse(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
		: base(skill, skillOwner) {
	}

	public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys) {
		// 敵の場合は何も起きない。
		var senderPlayer = sender as Player;
		// A sender that is not a Player skips the whole block, so the coroutine ends with no
		// effect.
		if (senderPlayer != null) {
			// The using block disposes the effect after the damage action and CurseEquipment have
			// completed.
			using (var effect = SSEffect.GetCurse(senderPlayer)) {
				effect.Play();
				sys.Play(SoundEffects.EffectBadness);
				yield return effect.WaitAnimation(/*frameCount*/60);
				yield return senderPlayer.ActionDamage(senderPlayer.Dir, false);
				yield return Proc.CurseEquipment(senderPlayer, sys);
			}
		}
	}

}

/// <summary>
/// つまずきの罠の効果
/// </summary>
public class SkillTrip : SkillBase {

	public SkillTrip(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
		: base(skill, skillOwner) {
	}

	Loc[] CollectScatterLocs(Loc baseLoc, BrateVo.DotRike.Dir front, int maxStep, MainSystem sys) {
		BrateVo.DotRike.Dir[] dirs = new BrateVo.DotRike.Dir[] { front, front.Anticlockwise(1), front.Clockwise(1) };
		var poped = new System.Collections.Generic.HashSet<Loc>();
		var queue = new System.Collections.Generic.Queue<System.Tuple<int, Loc>>();
		// The search starts one cell ahead at step 1, and entries above maxStep are dropped when
		// dequeued. Example: maxStep 1 keeps only the front cell, 2 adds up to three cells around
		// it, and 0 keeps nothing.
		queue.Enqueue(System.Tuple.Create(1, baseLoc.Forward(front)));
		while (queue.Count > 0) {
			var e = queue.Dequeue();
			if (e.Item1 > maxStep) {
				continue;
			}
			// A cell reached twice is expanded only on its first dequeue, which keeps the queue
			// finite.
			if (!poped.Add(e.Item2)) {
				continue;
			}
			foreach (BrateVo.DotRike.Dir dir in dirs) {
				queue.Enqueue(System.Tuple.Create(e.Item1 + 1, e.Item2.Forward(dir)));
			}
		}
		// Visited cells that fail CanPlaceItem still spread the search but are not returned.
		return poped.Where(e => sys.CanPlaceItem(e)).ToArray();
	}

	/// <summary>
	/// アイテム飛散演出
	/// </summary>
	System.Collections.IEnumerator Scatter(FieldItemContentModel fieldItem,
			UnityEngine.Vector3 fm, UnityEngine.Vector3 to, BrateVo.DotRike.Dir dir) {
		fieldItem.BringToFront();
		// An equal x means straight vertical travel, eased over 0.25 seconds; any horizontal
		// change takes the Bezier curve. BringToFront and ResetZOrder bracket the motion.
		if (fm.x == to.x) {
			// 上下なら直線
			yield return CAction.Ease(EaseType.InSine, /*duration*/0.25f, fm, to,
				p => {
					fieldItem.Position = p;
				});
		} else {
			// 左右なら曲線
			yield return Bezier(fieldItem, fm, to, dir);
		}
		fieldItem.ResetZOrder();
	}

	#region ScatterItems

	System.Collections.IEnumerator[] ScatterItemsInternal(
			CharacterBase target, System.Tuple<DungeonItem, Loc>[] items, MainSystem sys) {
		var enumerators = new System.Collections.Generic.List<System.Collections.IEnumerator>();
		for (var i = 0; i < items.Length; i++) {
			var index = i;
			var fieldItem = FieldItemFactory.CreateWithDiscovered(items[index].Item1, target.Loc, target.IsBlindness);
			// The item is created at the target's cell and then given the landing cell before
			// registration. Game state is therefore final while the sprite still starts from the
			// target.
			fieldItem.Loc = items[index].Item2;
			// フィールド上のデータの登録は即座に行う
			sys.AddFieldItem(fieldItem);
			UnityEngine.Vector3 fm = target.Loc.ToPosition();
			UnityEngine.Vector3 to = items[index].Item2.ToPosition();
			// The enumerators are only created here and do not run until ScatterItems passes them
			// on.
			enumerators.Add(Scatter(fieldItem, fm, to, target.Dir));
		}
		return enumerators.ToArray();
	}

	System.Collections.IEnumerator WaitTrip(CharacterBase target) {
		while (target.IsAnimationRunning()) {
			yield return null;
		}
		target.PlayWalk();
	}

	System.Collections.IEnumerator ScatterItems(CharacterBase target,
			System.Tuple<DungeonItem, Loc>[] items, MainSystem sys) {
		// 音
		sys.Play(SoundEffects.PlayerTrip);
		// With nothing to drop, ActionTrip plays on its own and no scatter runs.
		if (items.Length == 0) {
			yield return target.ActionTrip();
			yield break;
		}
		target.PlayTrip();
		yield return target.WaitAnimation(/*frameCount*/11);
		System.Collections.IEnumerator[] fns = ScatterItemsInternal(target, items, sys);
		// Passes every item flight plus WaitTrip to sys.Parallel as one batch.
		yield return sys.Parallel(fns.Concat(new[] { WaitTrip(target) }).ToArray());
	}

	#endregion

	public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys) {
		int maxStep = Value1;
		var locs = CollectScatterLocs(sender.Loc, sender.Dir, maxStep, sys);
		// Trip receives the free-cell count and sys.Random, and ZipEx pairs its result with the
		// cells as (item, cell) tuples.
		var front = sender.Trip(locs.Length, sys.Random);
		var q = front.ZipEx(locs, System.Tuple.Create);
		yield return ScatterItems(sender, q.ToArray(), sys);
	}

	#region Bezier

	public static System.Collections.IEnumerator Bezier(FieldItemContentModel fieldItem,
			UnityEngine.Vector3 src, UnityEngine.Vector3 dst, BrateVo.DotRike.Dir dir) {
		var src2 = new UnityEngine.Vector2(src.x, src.y);
		var dst2 = new UnityEngine.Vector2(dst.x, dst.y);
		var mid = CalcBezierMidPoint(src2, dst2, dir);
		var elapsed = 0f;
		while (elapsed <= /*duration*/0.25f) {
			// t moves from 0 toward 1 over 0.25 seconds, and the nested Lerp gives a quadratic
			// Bezier. At t = 0.5 the point is 0.25·src + 0.5·mid + 0.25·dst. z stays at src.z.
			float t = elapsed / 0.25f;
			var p = UnityEngine.Vector2.Lerp(
				UnityEngine.Vector2.Lerp(src2, mid, t),
				UnityEngine.Vector2.Lerp(mid, dst2, t), t);
			fieldItem.Position = new UnityEngine.Vector3(p.x, p.y, src.z);
			elapsed += UnityEngine.Time.deltaTime;
			yield return null;
		}
		// The last frame may stop short of t = 1, so the item is snapped to dst.
		fieldItem.Position = dst;
	}

	public static UnityEngine.Vector2 CalcBezierMidPoint(UnityEngine.Vector2 src,
			UnityEngine.Vector2 dst, BrateVo.DotRike.Dir dir) {
		var dirvec = dst - src;
		var third = dirvec / 3.0f;
		float deg;
		// The normal turns +90 degrees when moving right and -90 when moving left, and facing Left
		// flips it. Example: src (0,0), dst (3,0), not Left gives normal (0,1) and mid (1,
		// 0.7·ActualMapChipSize).
		if (src.x < dst.x) {
			deg = 90;
		} else {
			deg = -90;
		}
		if (dir == BrateVo.DotRike.Dir.Left) {
			deg *= -1;
		}
		var normal = Rotate(dirvec, deg).normalized;
		float mapchipsize = Config.ActualMapChipSize;
		// The control point sits a third of the way from src, pushed 0.7 map chips along the
		// normal.
		var mid = (new UnityEngine.Vector2(src.x, src.y) + third + (mapchipsize * 0.7f) * normal);
		return mid;
	}

	public static UnityEngine.Vector2 Rotate(UnityEngine.Vector2 v, float degree) {
		var radian = degree * UnityEngine.Mathf.Deg2Rad;
		var sin = UnityEngine.Mathf.Sin(radian);
		var cos = UnityEngine.Mathf.Cos(radian);
		// Positive degrees turn counterclockwise in a y-up frame; for example, (1,0) by 90 becomes
		// (0,1).
		var x = v.x * cos - v.y * sin;
		var y = v.x * sin + v.y * cos;
		return new UnityEngine.Vector2(x, y);
	}

	#endregion
}

} // namespace InGame

/*
 * Implements skill behaviours as coroutines that MainSystem steps through frame by frame. Each
 * class reads its tuning numbers from Value1 to Value3, then yields animation, sound, damage and
 * message steps. Effects that hit several targets build an IEnumerator array and hand it to
 * sys.Parallel. Single-target effects yield nested coroutines in sequence, so state changes such
 * as UpdateLoc or HealHp happen only after the matching animation. Equipment downgrades come back
 * as a DowngradingEquipmentResult value, and its LogResult coroutine prints the matching message.
 */
namespace InGame
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using WelneLio;
	using WelneLio.Audio;
	using WelneLio.Randoms;
	using BrateVo.DotRike;
	using BrateVo.DotRike.ResourceModel;
	using DungeonPage = BrateVo.DotRike.TermDefinition.DungeonPage;
	using UnityEngine;

	/// <summary>
	/// Attacks the enemy in front a random number of times drawn from the Value1..Value2 range, or
	/// swings at empty air that many times when no enemy can be reached.
	/// </summary>
	public class SkillCrystalSuccessiveAttack : SkillBase
	{
		public SkillCrystalSuccessiveAttack(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner) { }

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			var player = sender as Player;
			Assert.IsNotNull(player);

			// Math.Max guarantees at least one attempt, so Value1 = 0 and Value2 = 0 still give
			// one attack or swing.
			var trialCount = Math.Max(1, Utils.RandomRange(Value1, Value2, sys.Random));

			var enemy = sys.FindEnemy(sender.Loc.Forward(sender.Dir));
			// Both the enemy lookup and the reach check use the player's current facing; if either
			// fails, the else branch runs the same number of empty swings.
			if (enemy != null && player.IsReachAttack(player.Dir, sys.Floor))
			{
				for (var i = 0; i < trialCount; i++)
				{
					// The enemy reference is fixed before the loop, so once its HP reaches zero
					// the remaining attempts are dropped instead of moving on to another enemy.
					if (enemy.Hp <= 0)
						break;

					yield return ProcPlayerDirectAttack.Run(player, enemy, sys);
				}
			}
			else
			{
				for (var i = 0; i < trialCount; i++)
				{
					yield return ProcPlayerSwing.Run(player, sys);
				}
			}
		}
	}

	/// <summary>
	/// Fires three arrows, one straight ahead and one at each neighbouring direction a single step
	/// clockwise and anticlockwise.
	/// </summary>
	public class SkillCrystalThroughShoot3 : SkillBase
	{
		public SkillCrystalThroughShoot3(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner) { }

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			Assert.IsTrue(sender is Player);
			var player = (Player)sender;

			AudioConsumerExtensions.Play(sys, SoundEffects.PlayerShotArrow);

			var dirs = new[] { player.Dir, player.Dir.Clockwise(1), player.Dir.Anticlockwise(1) };

			// The three arrow animations play together, each flying toward a point 100 steps along
			// its direction, and walking resumes only after all of them finish.
			yield return sys.Parallel(dirs.Select(e =>
				ProcPlayerShoot.ShootArrowAnimation(player, player.Loc.Forward(e, 100), false, e, 4)).ToArray()
				);
			player.PlayWalk();

			// Enemies on all three lines are merged, and Distinct drops any enemy reached by more
			// than one line so it is hit once. The rest are ordered nearest first by squared
			// distance, which keeps the same order as true distance.
			var targets = dirs.SelectMany(e => sys.CollectFrontEnemyThroughToEdge(player.Loc, e)).Distinct().
				OrderBy(e => e.Loc.SquareDistance(player.Loc)).ToArray();

			foreach (var target in targets)
			{
				// Each target rolls its own hit chance, so one arrow volley can hit some enemies
				// and miss others; Value1 is passed as the arrow strength into the damage formula.
				if (sys.IsFire(sys.DungeonSettingMaster.PlayerArrowHitProbability))
				{
					var arrowStrength = Value1;
					var damage = DamageCalculator.CalcEnemyCrystalArrowDamage(player, arrowStrength, target, sys.Random);

					sys.PlaySeDamage(target, isCritical: false);

					yield return DamageFixed(target, damage, sender, sys);
				}
				else
				{
					AudioConsumerExtensions.Play(sys, SoundEffects.PlayerArrowMiss);
					yield return EffectAnim.PopupMiss(target);
				}
			}
		}
	}

	/// <summary>
	/// Strikes the enemy in front and knocks it forward up to ThrustRange cells. Any enemy that
	/// stops the slide takes a fixed involved damage, and a pushed enemy that lands on water is
	/// warped.
	/// </summary>
	public class SkillCrystalThrust : SkillBase
	{
		public SkillCrystalThrust(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner) { }

		int ThrustRange { get { return this.Value1; } }
		int InvolvedDamageDefault { get { return this.Value2; } }
		/// <summary>
		/// Value3 is a percentage, so 150 gives a 1.5 multiplier on the direct attack applied to
		/// the thrust target.
		/// </summary>
		float DamageFactor { get { return this.Value3 / 100.0f; } }

		/// <summary>
		/// Metal-bodied enemies always take exactly 1 involved damage, whatever Value2 is.
		/// </summary>
		int CalcInvolvedDamage(CharacterBase target) { return Utils.IsMetalBody(target) ? 1 : InvolvedDamageDefault; }

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			Assert.IsTrue(sender is Player);
			var player = (Player)sender;

			var target = sys.FindEnemy(player.Front());
			if (target != null && player.IsReachAttack(player.Dir, sys.Floor))
			{
				// Puzzle dungeons skip the hit roll and always hit; elsewhere a miss plays the
				// miss animation and nothing is pushed.
				var isHit = sys.IsPuzzleDungeon ? true : ProcPlayerDirectAttack.DrawAttackHitProbability(player, sys.DungeonSettingMaster.PlayerAttackHitProbability, sys.Random);
				if (isHit)
				{
					AudioConsumerExtensions.Play(sys, SoundEffects.PlayerWeaponSwing);
					yield return CharacterUtils.DirectAttackAnimation(player, sys);
					// The thrust and the player's return to the walking pose run in parallel, so
					// the player recovers while the target is still sliding.
					yield return sys.Parallel(this.StartThrust(player, target, sys),
						CharacterUtils.RestoreWalk(player));
				}
				else
				{
					yield return CharacterUtils.Miss(player, target, sys);
				}
			}
			else
			{
				yield return ProcPlayerSwing.Run(player, sys);
			}
		}

		IEnumerator DamageSingleSub(Player player, Enemy target, int damage, MainSystem sys)
		{
			sys.Msg.Damage(target, damage);
			yield return Proc.DirectDamage(player, target, damage, false, CauseType.PlayerDirectAttack, sys);
		}

		/// <summary>
		/// The first entry is the target's direct attack, scaled by DamageFactor and without an
		/// attack animation because Use already played it. Each involved enemy adds one more entry,
		/// and a null array gives a one-entry result.
		/// </summary>
		IEnumerator[] DamageRange(Player player, Enemy target, Enemy[] involvedEnemies, MainSystem sys)
		{
			var items = new List<IEnumerator>();

			items.Add(ProcPlayerDirectAttack.RunNoAttackAnimation(player, target, true, false, this.DamageFactor, null, sys));
			if (involvedEnemies != null)
			{
				foreach (var e in involvedEnemies)
				{
					items.Add(this.DamageSingleSub(player, e, this.CalcInvolvedDamage(e), sys));
				}
			}

			return items.ToArray();
		}

		/// <summary>
		/// Duration grows with the 2D screen distance at 1200 units per second, so a 600-unit slide
		/// lasts 0.5 s. A zero distance gives a zero duration, the loop never runs, and the
		/// position is left untouched.
		/// </summary>
		IEnumerator MoveAnimation(Enemy enemy, Vector3 src, Vector3 dst)
		{
			var distance = Vector2.Distance(new Vector2(src.x, src.y), new Vector2(dst.x, dst.y));
			const float MovingSpeedFactor = 1200;
			var duration = distance / MovingSpeedFactor;
			var elapsed = 0f;

			// In this case, position.z must be considered, so maintain it
			var targetPositionZ = enemy.PositionZ;
			while (elapsed < duration)
			{
				elapsed += Time.deltaTime;
				var t = elapsed / duration;
				var pos = Utils.Lerp(src, dst, t, targetPositionZ);
				enemy.Position = pos;
				yield return null;
			}
		}

		IEnumerator StartThrust(Player player, Enemy target, MainSystem sys)
		{
			// Quad enemies have their own path, because the whole footprint must be checked for
			// walls and blockers at every step.
			if (target.IsQuad)
			{
				yield return this.StartThrustQuad(player, target, sys);
				yield break;
			}

			// FindFrontEnemy scans up to ThrustRange cells ahead of the target. A Destination
			// result means the path was clear, so the enemy lands on DestinationLoc; any other
			// result stops it on PrevDestinationLoc, the last free cell before the obstruction.
			var findResult = sys.FindFrontEnemy(target.Loc, player.Dir, this.ThrustRange);
			var srcLoc = target.Loc;
			var dstLoc = findResult.Type == PosInFrontType.Destination ? findResult.DestinationLoc : findResult.PrevDestinationLoc;
			var srcPos = srcLoc.ToPosition();
			var dstPos = dstLoc.ToPosition();
			if (findResult.Type != PosInFrontType.Destination)
			{
				// if forwarding is cancelled, add ahead distance
				var toward = player.Toward(target).Delta();
				// The visual end point is pushed 0.55 of a map chip toward the blocker so the
				// slide visibly bumps into it. Row is negated to turn grid rows into screen y.
				// Only the drawn position moves; the logical cell stays dstLoc.
				dstPos += new Vector3(toward.Col * Config.ActualMapChipSize * 0.55f, -toward.Row * Config.ActualMapChipSize * 0.55f);
			}

			target.PlayDamage(target.Dir);
			yield return MoveAnimation(target, srcPos, dstPos);
			yield return new WaitForSeconds(0.1f);	// wait for the target object to fall slightly off the screen
			// The logical location changes only after the slide and the short pause, so the map
			// state never runs ahead of what is on screen.
			target.UpdateLoc(dstLoc);
			if (target.IsStatus(StatusType.Sleep))
				target.PlaySleep();
			else
				target.PlayWalk();

			// The blocker may be null or not an Enemy, and in both cases 'as Enemy' gives null.
			// CollectNotNull then leaves zero or one involved enemy.
			yield return sys.Parallel(this.DamageRange(player, target, Extensions.CollectNotNull(new[] { findResult.Target as Enemy }), sys));

			// Warped if on top of the water
			if (target.Hp > 0 && sys.Floor.IsWaterCell(target.Loc))
			{
				yield return sys.Warp(target);
			}

			// Runs only after the push, damage and any warp have fully resolved.
			sys.PassiveEnemyActionIf();
		}

		/// <summary>
		/// Steps the 2x2 footprint forward one cell at a time. It stops at the first step where any
		/// footprint cell is a wall or holds another enemy, and loc is rolled back to the previous
		/// step. For example, with ThrustRange 3 and a wall met on the second step, the enemy moves
		/// one cell.
		/// </summary>
		IEnumerator StartThrustQuad(Player player, Enemy targetQuad, MainSystem sys)
		{
			Assert.IsTrue(targetQuad.IsQuad);
			var thrustingRange = 0;
			// Loc of the upper left of the quad target
			var loc = targetQuad.Loc;
			var hasObstacle = false;
			var involvedEnemies = new List<Enemy>();

			// If ThrustRange is zero or negative the loop never runs, loc stays on the start cell
			// and the enemy is not moved.
			while (thrustingRange < ThrustRange)
			{
				var prevEnemyLoc = loc;

				loc = loc.Forward(player.Dir);
				var quad = loc.Quad();
				if (quad.Any(e => sys.Floor.IsWallCell(e)))
					hasObstacle = true;

				foreach (var l in quad)
				{
					var e = sys.FindEnemy(l);
					// The moved footprint still overlaps the enemy's own cells, so the target
					// itself must be excluded or it would count as its own blocker.
					if (e != null && e != targetQuad)
						involvedEnemies.Add(e);
				}

				if (hasObstacle || involvedEnemies.Count > 0)
				{
					loc = prevEnemyLoc;
					break;
				}

				thrustingRange += 1;
			}

			var srcLoc = targetQuad.Loc;
			var dstLoc = loc;
			var srcPos = srcLoc.ToPosition();
			var dstPos = dstLoc.ToPosition();
			if (hasObstacle || involvedEnemies.Count > 0)
			{
				// if forwarding is cancelled, add ahead distance
				var toward = player.Toward(targetQuad).Delta();
				dstPos += new Vector3(toward.Col * Config.ActualMapChipSize * 0.55f, -toward.Row * Config.ActualMapChipSize * 0.55f);
			}

			targetQuad.PlayDamage(targetQuad.Dir);
			yield return MoveAnimation(targetQuad, srcPos, dstPos);
			yield return new WaitForSeconds(0.1f);	// wait for the target object to fall slightly off the screen
			// loc is the same cell as dstLoc here: the last clear step, or ThrustRange cells ahead
			// when nothing blocked the path.
			targetQuad.UpdateLoc(loc);
			if (targetQuad.IsStatus(StatusType.Sleep))
				targetQuad.PlaySleep();
			else
				targetQuad.PlayWalk();

			// Every enemy found in the blocked step's footprint takes involved damage in parallel
			// with the target's own hit.
			yield return sys.Parallel(this.DamageRange(player, targetQuad, involvedEnemies.ToArray(), sys));

			// Warped if on top of the water
			if (targetQuad.Hp > 0 && loc.Quad().Any(e => sys.Floor.IsWaterCell(e)))
			{
				yield return sys.Warp(targetQuad);
			}

			sys.PassiveEnemyActionIf();
		}
	}

	/// <summary>
	/// Delegates entirely to sys.WarpStairsRoom for the player who used it.
	/// </summary>
	public class SkillCrystalWarpStairsRoom : SkillBase
	{
		public SkillCrystalWarpStairsRoom(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner) { }

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			Assert.IsTrue(sender is Player);
			yield return sys.WarpStairsRoom((Player)sender);
		}
	}

	/// <summary>
	/// Heals Value1 HP behind a heal effect. Use heals the sender and Hit heals the struck target.
	/// </summary>
	public class SkillCure : SkillBase
	{
		public SkillCure(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner) { }

		#region SkillBase

		public override IEnumerator Use(CharacterBase sender, MainSystem sys) { return this.Run(sender, sys); }
		public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys) { return this.Run(target, sys); }

		#endregion

		#region Recovery up

		/// <summary>
		/// The percent table is 90, 9 and 1, where Ceiling((36 - 1) / 4.0) = Ceiling(8.75) = 9, and
		/// it sums to 100. The chosen index plus one gives increments of 1, 2 or 3, and a failed
		/// draw falls back to 1.
		/// </summary>
		int DrawMaxHpIncrement(RandomBase random)
		{
			const int MaxInputNum = 36;
			int chosenNumber;
			return Utils.ChooseWithPercent(new[] {
				90,
				(int)Math.Ceiling((MaxInputNum - 1) / 4.0f),
				1
			}, random, out chosenNumber)
				? chosenNumber + 1
				: 1;
		}

		bool CanIncreaseMaxHp(CharacterBase target) { return target.MaxHp < target.MaxHpUpperLimit; }
		bool ShouldIncreaseMaxHp(CharacterBase target)
		{
			// Max HP grows instead of healing only when all of these hold: a player at full HP,
			// still below the cap, healed by an item potion.
			return target.IsFullHp && target is Player && CanIncreaseMaxHp(target) && Owner.CauseType == CauseType.ItemPotion;
		}

		void IncreaseMaxHp(CharacterBase target, MainSystem sys)
		{
			Assert.IsTrue(CanIncreaseMaxHp(target));
			// The draw is clamped to the remaining headroom. With MaxHp 98, limit 100 and a draw
			// of 3, the increment is 2. Healing the same amount keeps the player at full HP.
			var increment = Math.Max(0, Math.Min(DrawMaxHpIncrement(sys.Random), target.MaxHpUpperLimit - target.MaxHp));
			target.IncreaseMaxHp(increment);
			target.HealHp(increment);
			sys.Message(string.Format(DungeonPage.SkillMaxHpUpFormat, target.Name, MessageManager.MessageHeal(increment)));
		}

		#endregion

		protected IEnumerator CureHpInternal(CharacterBase target, int hpAmount, MainSystem sys)
		{
			if (ShouldIncreaseMaxHp(target))
			{
				this.IncreaseMaxHp(target, sys);
			}
			else
			{
				sys.Msg.Cure(target, hpAmount);
				// The popup plays before HealHp, so the HP value changes only after the number has
				// been shown.
				yield return EffectAnim.PopupCureValue(target, hpAmount);
				target.HealHp(hpAmount);
			}
		}

		IEnumerator Run(CharacterBase target, MainSystem sys)
		{
			// The using block disposes the heal effect once the coroutine leaves it.
			using (var effect = SSEffect.GetHeal(target))
			{
				effect.Play();
				AudioConsumerExtensions.Play(sys, SoundEffects.EffectCure);

				// A partial wait with argument 52 comes before the heal, and the full wait
				// afterwards lets the effect finish.
				yield return effect.WaitAnimation(52);
				yield return this.CureHpInternal(target, this.Value1, sys);
				yield return effect.WaitAnimation();
			}
		}
	}

	/// <summary>
	/// Shares the base heal but, only for a player target, also lowers satiety by Value2. It has
	/// its own Run and overrides, because the base Run is private.
	/// </summary>
	public class SkillCureHpAndHunger : SkillCure
	{
		public SkillCureHpAndHunger(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner) { }

		#region SkillBase

		public override IEnumerator Use(CharacterBase sender, MainSystem sys) { return this.Run(sender, sys); }
		public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys) { return this.Run(target, sys); }

		#endregion

		IEnumerator Run(CharacterBase target, MainSystem sys)
		{
			using (var effect = SSEffect.GetHeal(target))
			{
				effect.Play();
				AudioConsumerExtensions.Play(sys, SoundEffects.EffectCure);

				yield return effect.WaitAnimation(52);
				yield return CureHpInternal(target, this.Value1, sys);

				// Decrease satiety only if character was player
				if (target is Player)
				{
					yield return new WaitForSeconds(0.5f);
					target.DecreaseSatiety(this.Value2);
					sys.Message(DungeonPage.SkillDecreaseSatiety);
				}

				yield return effect.WaitAnimation();
			}
		}
	}

	/// <summary>
	/// Deals thunder damage to every enemy in the sender's room, including those at its outer
	/// entrances, or to neighbouring enemies when the sender is outside any room.
	/// </summary>
	public class SkillDamageInRoom : SkillBase
	{
		public SkillDamageInRoom(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner) { }

		protected override SkillDamageAttribute SkillDamageAttribute { get { return SkillDamageAttribute.Thunder; } }

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			var items = this.Run(sender, sys);
			// With no targets the skill ends immediately, with no sound and no waiting.
			if (items.Length == 0)
				yield break;

			AudioConsumerExtensions.Play(sys, SoundEffects.EffectLightning);
			yield return sys.Parallel(items);
			// Keeps the skill running until queued damage messages have drained, so the next
			// action does not start while they still show.
			while (sys.Msg.HasNextMessage)
			{
				yield return null;
			}
		}

		IEnumerator[] Run(CharacterBase sender, MainSystem sys)
		{
			var floor = sys.Floor;

			// Area to damage enemies
			var room = floor.FindRoom(sender.Loc);
			var targetEnemies = room == null ? sys.CollectNeighborEnemies(sender.Loc) : sys.CollectEnemyInRoomIncludingOuterEntrance(room);

			// Sort to damage from top left
			// Enemies are sorted by "screen display order", but they are sorted here from the beginning because the value(display order) changes when the enemy is damaged
			Array.Sort(targetEnemies, (a, b) =>
			{
				// Rows are sorted ascending, and within a row columns are sorted descending
				// because the column comparison is negated. (1,2) comes before (1,1), and both
				// come before (2,0).
				return a.Row == b.Row ? -a.Col.CompareTo(b.Col) : a.Row.CompareTo(b.Row);
			});

			// Determine if enemy is displayed on the screen
			var judged = targetEnemies.Select(e => Tuple.Create(sys.InScreen(e), e)).ToArray();

			// Create damage process
			var items = new List<IEnumerator>();
			for (var i = 0; i < judged.Length; i++)
			{
				var j = i;
				// Each enemy gets its own damage draw from Value1..Value2, taken in sorted order,
				// so the sort also fixes how the random sequence is consumed.
				var damage = RandomRangeDamage(this.Value1, this.Value2, sys.Random);

				items.Add(DamageLightning(judged[j].Item1, sender, judged[j].Item2, damage, sys));
			}
			return items.ToArray();
		}

		IEnumerator DamageLightning(bool isDisplayEffect, CharacterBase sender, Enemy enemy, int damage, MainSystem sys)
		{
			// A Value3 of 0 selects the first lightning effect, and any other value selects the
			// second.
			using (var effect = Value3 == 0 ? SSEffect.GetLightning(enemy.ActualPosition) : SSEffect.GetLightning2(enemy.ActualPosition))
			{
				// This does not affect the physical obstruction behavior, just visible display
				if (!isDisplayEffect)
					effect.SetAlpha(0);

				// Damage effect
				effect.Play();
				yield return effect.WaitAnimation();
			}

			// Damage
			yield return DamageFixed(enemy, damage, sender, sys);
		}
	}

	/// <summary>
	/// Only a non-enemy sender triggers it. The message appears only when DecayBread reports that a
	/// bread was actually turned rotten.
	/// </summary>
	public class SkillDecayBread : SkillBase
	{
		public SkillDecayBread(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner) { }

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			// Executed only if the sender was Player
			if (sender is Enemy) yield break;

			// Turn 1 bread into rotten food.
			if (sys.Player.DecayBread(sys.Masters.DungeonSettingMaster.RottenFoodItemMaster, sys.DungeonItemIdentificationFlags))
			{
				yield return sys.EffectMessage(DungeonPage.SkillDecayBread);
			}
		}
	}

	/// <summary>
	/// Lowers the sender's satiety by Value1 and reports it, without waiting for any animation.
	/// </summary>
	public class SkillDecreaseSatiety : SkillBase
	{
		public SkillDecreaseSatiety(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner) { }

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			Assert.IsTrue(sender is Player);
			AudioConsumerExtensions.Play(sys, SoundEffects.PlayerHungry);
			sender.DecreaseSatiety(this.Value1);
			sys.Message(DungeonPage.SkillDecreaseSatiety);
			yield break;
		}
	}

	/// <summary>
	/// Applies Sleep through SkillStatusBase.Run: Use targets the sender, while Hit and Apply
	/// target the struck character.
	/// </summary>
	public class SkillDeepSleep : SkillStatusBase
	{
		public SkillDeepSleep(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{ }

		#region SkillStatusBase

		protected override StatusType StatusType { get { return StatusType.Sleep; } }
		protected override IPlayList AppliedSe { get { return SoundEffects.EffectSleep; } }
		protected override System.Collections.IEnumerator ApplyingEffect(CharacterBase target) { return SSEffect.DeepSleep(target); }
		protected override IPlayList ApplyingEffectSe { get { return SoundEffects.EffectStatusDeepSleep; } }

		protected override System.Collections.IEnumerator Status_Use(CharacterBase sender, MainSystem sys) { return Run(sender, sys); }
		protected override System.Collections.IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys) { return Run(target, sys); }
		protected override System.Collections.IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys) { return Run(target, sys); }

		#endregion
	}

	public class SkillDeepSleepInRoom : SkillApplyInRoom
	{
		public SkillDeepSleepInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner) { }

		protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
		{
			// A fresh SkillDeepSleep with the same values and owner is built for each target, and
			// Use makes that target both sender and recipient.
			var s = new SkillDeepSleep(new Skill(SkillType.DeepSleep, this.Values), this.Owner);
			yield return s.Use(target, sys);
		}
	}

	/// <summary>
	/// Applies DefenseUp. Use adds a 0.5 s pause after the status is run, and the other entry
	/// points keep the base behaviour.
	/// </summary>
	public class SkillDefenseUp : SkillStatusBase
	{
		public SkillDefenseUp(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{ }

		#region SkillStatusBase

		protected override StatusType StatusType { get { return StatusType.DefenseUp; } }
		protected override IPlayList AppliedSe { get { return SoundEffects.EffectGoodness2; } }
		protected override System.Collections.IEnumerator ApplyingEffect(CharacterBase target) { return SSEffect.Rise(target); }
		protected override IPlayList ApplyingEffectSe { get { return SoundEffects.EffectStatusRise; } }
		protected override System.Collections.IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
		{
			yield return Run(sender, sys);
			yield return new WaitForSeconds(0.5f);
		}

		#endregion
	}

	public class SkillDisplayMinimap : SkillBase
	{
		public SkillDisplayMinimap(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{ }

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			AudioConsumerExtensions.Play(sys, SoundEffects.EffectGoodness);
			// Reveals the minimap, reports it, then pauses 0.5 s so the message can be read.
			sys.RevealMinimap();
			sys.Message(DungeonPage.SkillDisplayMinimap);
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Applies DoubleSpeed. All three entry points forward to Run, with Use on the sender and Hit
	/// and Apply on the target.
	/// </summary>
	public class SkillDoubleSpeed : SkillStatusBase
	{
		public SkillDoubleSpeed(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{ }

		#region SkillStatusBase

		protected override StatusType StatusType { get { return StatusType.DoubleSpeed; } }
		protected override IPlayList AppliedSe { get { return SoundEffects.EffectGoodness2; } }
		protected override System.Collections.IEnumerator ApplyingEffect(CharacterBase target) { return SSEffect.Rise(target); }
		protected override IPlayList ApplyingEffectSe { get { return SoundEffects.EffectStatusRise; } }

		protected override System.Collections.IEnumerator Status_Use(CharacterBase sender, MainSystem sys) { yield return Run(sender, sys); }
		protected override System.Collections.IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys) { yield return Run(target, sys); }
		protected override System.Collections.IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys) { yield return Run(target, sys); }

		#endregion
	}

	/// <summary>
	/// Carries the downgrade outcome together with the equipment name captured before the
	/// downgrade, so messages show the old name. A default instance has a null name.
	/// </summary>
	public struct DowngradingEquipmentResult
	{
		DowngradingEquipmentResultType type;
		public DowngradingEquipmentResultType Type { get { return this.type; } private set { this.type = value; } }
		string _equipmentNamePre;

		public DowngradingEquipmentResult(DowngradingEquipmentResultType type, string equipmentNamePre)
			: this()
		{
			this.Type = type;
			this._equipmentNamePre = equipmentNamePre;
		}

		/// <summary>
		/// LowerLimit, Guarded and Downgraded each print a message formatted with the earlier name.
		/// Any other type prints nothing but still waits 0.4 s.
		/// </summary>
		public IEnumerator LogResult(MainSystem sys)
		{
			// Log a message according to the result enum
			switch (this.Type)
			{
				case DowngradingEquipmentResultType.LowerLimit:
					sys.Message(string.Format(DungeonPage.SkillDowngradingEquipment_LowerLimitFormat, _equipmentNamePre));
					break;
				case DowngradingEquipmentResultType.Guarded:
					sys.Message(string.Format(DungeonPage.SkillDowngradingEquipment_GuardedFormat, _equipmentNamePre));
					break;
				case DowngradingEquipmentResultType.Downgraded:
					sys.Message(string.Format(DungeonPage.SkillDowngradingEquipment_DowngradedFormat, _equipmentNamePre));
					break;
				default:
					// Log nothing otherwise
					break;
			}

			// Wait regardless of whether the message is displayed
			yield return new WaitForSeconds(0.4f);
		}
	}

	/// <summary>
	/// Shared helpers for skills that lower the player's equipped weapon or shield; every path
	/// returns a None result when nothing can be downgraded.
	/// </summary>
	public abstract class SkillDowngradeEquippedItemBase : SkillBase
	{
		protected SkillDowngradeEquippedItemBase(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{ }

		DowngradingEquipmentResult CreateNoneResult() { return new DowngradingEquipmentResult(DowngradingEquipmentResultType.None, null); }

		/// <summary>
		/// The item name is read before the delegate runs, because the delegate changes the item.
		/// The delegate receives Value1, the dungeon's correction lower limit and the random
		/// source, and returns the outcome type.
		/// </summary>
		DowngradingEquipmentResult DowngradeInternal(DungeonItem targetItem, Func<int, int, WelneLio.Randoms.RandomBase, DowngradingEquipmentResultType> downgradeTargetItem, MainSystem sys)
		{
			// Return No effect result immediately if targetItem is null
			if (targetItem == null) return this.CreateNoneResult();
			Assert.IsTrue(targetItem.IsWeapon || targetItem.IsShield);

			// Equipment name before downgrading
			var equipmentNamePre = MessageManager.MessageItemName(targetItem);

			// Downgrade equipped item
			var evc = sys.DungeonSettingMaster.EquipmentCorrectionValueLowerLimit;
			var result = downgradeTargetItem(this.Value1, evc, sys.Random);

			// Return a result
			return new DowngradingEquipmentResult(result, equipmentNamePre);
		}

		/// <summary>Downgrade one equipped weapon if there's an equipped weapon.</summary>
		protected DowngradingEquipmentResult DowngradeEquippedWeapon(Player player, MainSystem sys)
		{
			if (player == null) return this.CreateNoneResult();
			return this.DowngradeInternal(player.EquippedWeapon, player.DowngradeEquippedWeapon, sys);
		}

		/// <summary>Downgrade one equipped shield if there's an equipped shield.</summary>
		protected DowngradingEquipmentResult DowngradeEquippedShield(Player player, MainSystem sys)
		{
			if (player == null) return this.CreateNoneResult();
			return this.DowngradeInternal(player.EquippedShield, player.DowngradeEquippedShield, sys);
		}

		/// <summary>Downgrade one equipped weapon or shield if there's an equipped weapon or shield.</summary>
		protected DowngradingEquipmentResult DowngradeEquippedWeaponOrShield(Player player, MainSystem sys)
		{
			if (player == null) return this.CreateNoneResult();

			// Only occupied slots are candidates. With one item equipped it is always the one
			// downgraded, and with both, Choose picks one of them with sys.Random.
			var list = new List<Func<Player, MainSystem, DowngradingEquipmentResult>>();
			if (player.EquippedWeapon != null) list.Add(this.DowngradeEquippedWeapon);
			if (player.EquippedShield != null) list.Add(this.DowngradeEquippedShield);

			// Return no effect result if there's no equipped weapon or shield
			if (list.Count == 0) return this.CreateNoneResult();

			// Randomly downgrade equipped weapon or shield
			var f = list.Choose(sys.Random);
			return f(player, sys);
		}
	}
}

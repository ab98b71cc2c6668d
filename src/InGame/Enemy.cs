/*
 * Represents one enemy on the floor on top of CharacterBase. Its stats are read from EnemyMaster,
 * with per-instance exp and attack bonuses. It works out how many times it acts each turn, checks
 * what it can see, creates attack and skill acts, reacts to damage and drops items when it dies.
 * Damage first goes through base.DamageHp; this class then wakes a waiting enemy and may set
 * PassiveAct to Blast or Division, which stays set until ClearPassiveAct or OnDied resets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;

namespace InGame
{
	/// <summary>
	/// 敵。能力はマスター (<see cref="EnemyMaster"/>) から取り、行動の決め方は <see cref="StrategyType"/>、
	/// スキルは <see cref="Skill"/> です。倒れると持ち物・アイテム・ゴールド・クリスタルを落とします。
	/// </summary>
	public class Enemy : CharacterBase
	{
		/// <summary>敵の直接攻撃 (斬りつけ・矢) の命中率 (%)。</summary>
		public const int AttackHitProbability = 90;

		/// <summary>爆弾系の敵が爆発の準備に入る HP の割合 (%) の既定値 (StrategyValue1 が 0 のとき)。</summary>
		const int DefaultBlastHpPercent = 25;

		readonly EnemyMaster _master;
		readonly GameSettingMasterDungeon _settingMaster;
		/// <summary>
		/// Stored as a difference from the master's Exp; the Exp setter converts back into this
		/// form.
		/// </summary>
		int _expBonus;
		int _offenseCorrection;
		/// <summary>
		/// Null means the enemy is not following, and FollowLoc then falls back to the current
		/// location.
		/// </summary>
		Loc? _followLoc;
		/// <summary>
		/// Cleared at turn start and by UpdateLoc, so NextLoc gives the current location until a
		/// move target is set.
		/// </summary>
		Loc? _nextLoc;
		/// <summary>
		/// Guards DropOnDied so that drops happen only once, even if OnDied runs again.
		/// </summary>
		bool _isDied;

		public Enemy(
			HpData hp,
			StrategyType strategyType,
			Loc loc,
			Dir dir,
			int[] statusData,
			bool isLooted,
			int expBonus,
			int offenseCorrection,
			Loc? followLoc,
			SSCharacter ssCharacter,
			EnemyAnimationParams animParams,
			EnemyMaster enemyMaster,
			GameSettingMasterDungeon settingMaster)
			: base(loc, dir, ssCharacter)
		{
			Assert.IsNotNull(enemyMaster);
			_master = enemyMaster;
			_settingMaster = settingMaster;
			HpData.Value = hp;
			StrategyType = strategyType;
			IsLooted = isLooted;
			_expBonus = expBonus;
			_offenseCorrection = offenseCorrection;
			_followLoc = followLoc;
			// A null parameter set is replaced by zeros.
			AnimParams = animParams ?? new EnemyAnimationParams(0, 0, 0);
			Skill = SkillFactory.Create(enemyMaster.Skill, new SkillOwner(SkillOwnerType.Enemy, enemyMaster.SkillId, enemyMaster));
			PassiveAct = EnemyPassiveAct.None;

			PlayWalk(Dir, false);

			// 眠りなどの状態はアニメーションも変えるので、歩きのあとに戻す
			if (statusData != null)
			{
				RestoreStatus(statusData, null);
			}
		}

		//----------
		// マスター

		public EnemyMaster Master { get { return _master; } }

		/// <summary>敵のマスター ID。</summary>
		public int Id { get { return _master.Id; } }

		public override string Name { get { return _master.Name; } }

		/// <summary>倒したときの経験値 (吸い取った経験値などのボーナスを含む)。</summary>
		public override int Exp
		{
			// Clamped at 0. The setter stores the difference: with a master Exp of 10, setting 25
			// stores a bonus of 15.
			get { return Math.Max(0, _master.Exp + _expBonus); }
			protected set { _expBonus = value - _master.Exp; }
		}

		/// <summary>種族。</summary>
		public EnemyType Type { get { return _master.Type; } }

		public int ImageId { get { return _master.ImageId; } }

		public bool IsBoss { get { return _master.IsBoss; } }

		public override bool IsQuad { get { return _master.IsQuad; } }

		public override bool CanMoveWater { get { return _master.CanMoveWater; } }

		/// <summary>悪魔 (デビル、デビルドラゴン)。</summary>
		public bool IsDevil { get { return ImageId == EnemyImageId.Devil || ImageId == EnemyImageId.DevilDragon; } }

		public bool IsMetalSlime { get { return ImageId == EnemyImageId.MetalSlime; } }

		public bool IsMetalKingSlime { get { return ImageId == EnemyImageId.MetalKingSlime; } }

		public bool IsGeneralKnight { get { return ImageId == EnemyImageId.GeneralKnight; } }

		/// <summary>倒されたときに変わる第二形態の敵のマスター ID (なければ null)。</summary>
		public int? SecondFormEnemyMasterId { get { return _master.SecondFormEnemyMasterId; } }

		/// <summary>持ち物を盗まれたあとか (もう何も落とさない)。</summary>
		public bool IsLooted { get; private set; }

		//----------
		// 行動

		public StrategyType StrategyType { get; private set; }

		public int StrategyValue1 { get { return _master.StrategyValue1; } }

		public int StrategyValue2 { get { return _master.StrategyValue2; } }

		public int[] StrategyRestValues { get { return _master.StrategyRestValues ?? new int[0]; } }

		/// <summary>隣のキャラクターを直接攻撃するか (攻撃力のない敵と NPC は攻撃しない)。</summary>
		public bool DirectAttackEnabled
		{
			get { return _master.Atk > 0 && StrategyType != StrategyType.Npc; }
		}

		public EnemyAnimationParams AnimParams { get; private set; }

		public EnemyAttackMotionType AttackMotionType { get { return _master.AttackMotionId; } }

		/// <summary>攻撃力 (強化された分を含む)。</summary>
		public int Atk { get { return Math.Max(0, _master.Atk + _offenseCorrection); } }

		public override int Offense { get { return Atk; } }

		public override int Defense { get { return _master.Def; } }

		/// <summary>このターンの移動先 (移動しなければ今の場所)。</summary>
		public Loc NextLoc
		{
			get { return _nextLoc ?? Loc; }
			set { _nextLoc = value; }
		}

		/// <summary>見失ったプレイヤーを追いかけているか。</summary>
		public bool IsFollow { get { return _followLoc.HasValue; } }

		/// <summary>追いかけている場所 (最後にプレイヤーを見た場所)。</summary>
		public Loc FollowLoc { get { return _followLoc ?? Loc; } }

		public void Follow(Loc loc)
		{
			_followLoc = loc;
		}

		public void CancelFollow()
		{
			_followLoc = null;
		}

		/// <summary>まだ実行していない受け身の行動 (爆発、分裂)。</summary>
		public EnemyPassiveAct PassiveAct { get; private set; }

		/// <summary>受け身の行動を行ったので消します。</summary>
		public void ClearPassiveAct()
		{
			PassiveAct = EnemyPassiveAct.None;
		}

		//----------
		// スキル

		public SkillBase Skill { get; private set; }

		public SkillType SkillId { get { return _master.SkillId; } }

		public SkillConditionType SkillConditionType { get { return _master.SkillConditionType; } }

		public int SkillConditionValue { get { return _master.SkillConditionValue; } }

		/// <summary>スキルを使う確率 (%)。</summary>
		public int SkillInvokeProbability { get { return _master.SkillInvokeProbability; } }

		public string SkillInvokeMessage { get { return _master.SkillInvokeMessage; } }

		public SkillMotionType SkillMotionType { get { return _master.SkillMotionId; } }

		/// <summary>スキルを持っていて、封印されていないか。</summary>
		public bool CanInvokeSkill()
		{
			// All three must hold: a master skill, a skill object other than SkillNone, and no
			// Seal status.
			return _master.Skill != null && !(Skill is SkillNone) && !IsStatus(StatusType.Seal);
		}

		/// <summary>眠っている、溜め中、凍りついている、その場で待つ (Passive / Attention) などで行動できないか。</summary>
		public bool CannotAct()
		{
			return IsStatusSleepFamily() || IsStatusAny(StatusType.Chant, StatusType.Freeze, StatusType.Passive, StatusType.Attention);
		}

		/// <summary>loc (プレイヤーなど) が見えるか (隣、または同じ部屋)。暗闇では見えません。</summary>
		public bool InSight(Loc loc, Floor floor)
		{
			if (IsBlindness)
			{
				return false;
			}
			// Every occupied cell in Locs is tested, so one cell that is adjacent to loc or in the
			// same room is enough.
			foreach (var l in Locs)
			{
				if (l == loc || l.IsNeighbor(loc))
				{
					return true;
				}
				if (floor.IsSameRoomIncludeingOuterEntrance(l, loc))
				{
					return true;
				}
			}
			return false;
		}

		//----------
		// 行動の生成

		/// <summary>
		/// target (targetLoc にいる) への直接攻撃。命中とダメージはここで乱数で決めます。矢を撃つ敵は矢の攻撃です。
		/// </summary>
		public Act CreateActAttack(CharacterBase target, Loc targetLoc, RandomBase random)
		{
			// Hit is rolled first and damage only on a hit, so a miss draws fewer random numbers;
			// the outcome is fixed in the act for replay.
			var isHit = Utils.IsFire(AttackHitProbability, random);
			var damage = 0;
			if (isHit)
			{
				damage = target is Player
					? DamageCalculator.CalcPlayerDamage(this, target, random)
					: DamageCalculator.CalcEnemyDamageFromEnemy(this, target, random);
			}
			var result = new DirectDamageResult(isHit, damage);
			// Only the ArrowAttack strategy shoots; both act types carry the same precomputed
			// result.
			if (StrategyType == StrategyType.ArrowAttack)
			{
				return new ActEnemyShootArrowAttack(this, target, targetLoc, result);
			}
			return new ActEnemySlashAttack(this, target, targetLoc, result);
		}

		/// <summary>target へのスキル攻撃。targetLoc を指定すると、対象がそこにいなければ行いません。</summary>
		public Act CreateActSkillAttack(CharacterBase target, Loc? targetLoc = null)
		{
			return new ActEnemySkillAttack(this, target, targetLoc);
		}

		//----------
		// CharacterBase

		public override void ChangeStrategy(StrategyType strategyType)
		{
			StrategyType = strategyType;
		}

		public override void OnTurnStart()
		{
			_nextLoc = null;

			// An enemy that cannot act gets zero actions this turn.
			if (IsStatusSleepFamily() || CannotAct())
			{
				ActCount = 0;
				return;
			}

			ActCount = 1;
			// Double speed, from status or strategy, takes priority over half speed. Under half
			// speed the enemy skips turns where the elapsed count is even (0, 2, 4) and acts once
			// on odd ones.
			if (IsStatus(StatusType.DoubleSpeed) || StrategyType == StrategyType.RunawayDoubleSpeed)
			{
				ActCount = 2;
			}
			else
			{
				int elapsed;
				if (TryGetStatusElapsedTurns(StatusType.HalfSpeed, out elapsed) && elapsed % 2 == 0)
				{
					ActCount = 0;
				}
			}
		}

		public override void UpdateLoc(Loc loc)
		{
			base.UpdateLoc(loc);
			_nextLoc = null;
		}

		public override void IncreaseMaxHp(int value)
		{
			// A negative value counts as 0; current and max HP rise by the same amount.
			var delta = Math.Max(0, value);
			HpData.Value = new HpData(Hp + delta, MaxHp + delta);
		}

		public override void SwapHp(int toHp)
		{
			// HP is at least 1, and max HP rises if needed: with max 30, toHp 50 gives 50/50 and
			// toHp 0 gives 1/30.
			var newHp = Math.Max(1, toHp);
			HpData.Value = new HpData(newHp, Math.Max(MaxHp, newHp));
		}

		IEnumerable<int> FilterAbilityValues(AbilityType abilityType)
		{
			// A null ability list yields nothing, and null entries are skipped.
			var abilities = _master.Abilities;
			if (abilities == null)
			{
				yield break;
			}
			for (int i = 0; i < abilities.Length; i++)
			{
				if (abilities[i] != null && abilities[i].Id == abilityType)
				{
					yield return abilities[i].Value;
				}
			}
		}

		public override int? GetAbilitySumValue(AbilityType abilityType)
		{
			var values = FilterAbilityValues(abilityType).ToArray();
			// Returns null rather than 0 when there is no matching ability, so callers can tell
			// the two apart.
			return values.Length == 0 ? null : values.Sum();
		}

		public override float? GetAbilityProductValue(AbilityType abilityType, Func<int, float> selector)
		{
			var values = FilterAbilityValues(abilityType).ToArray();
			if (values.Length == 0)
			{
				return null;
			}
			var product = 1.0f;
			foreach (var value in values)
			{
				product *= selector(value);
			}
			return product;
		}

		public override int[] GetAbilityValues(AbilityType abilityType)
		{
			return FilterAbilityValues(abilityType).ToArray();
		}

		public override bool HasAbility(AbilityType abilityType)
		{
			return FilterAbilityValues(abilityType).Any();
		}

		public override float CalcDamageReductionFactorByAbility(AbilityType abilityType)
		{
			// Each value is a percentage: values 50 and 80 give 0.5 × 0.8 = 0.4; with no such
			// ability the factor is 1.0.
			var value = GetAbilityProductValue(abilityType, v => v / 100.0f);
			return value.HasValue ? value.Value : 1.0f;
		}

		public override void DamageHp(int damage, DamageCause cause, RandomBase random)
		{
			base.DamageHp(damage, cause, random);
			// A defeated enemy skips the wake-up and passive reactions.
			if (Hp <= 0)
			{
				return;
			}

			// その場で待っていた敵はダメージで動き出す
			if (damage > 0)
			{
				RemoveStatus(StatusType.Passive);
			}

			// 受け身の行動
			switch (StrategyType)
			{
				case StrategyType.Blast:
					// With MaxHp 40 and percent 25, the blast becomes ready when Hp × 100 ≤ 1000,
					// that is Hp ≤ 10. A cause marked DisallowEnemyBlast never starts it, and a
					// null cause does not block it.
					var percent = StrategyValue1 > 0 ? StrategyValue1 : DefaultBlastHpPercent;
					if (damage > 0 && Hp * 100 <= MaxHp * percent && (cause == null || cause.Attribute != CauseAttribute.DisallowEnemyBlast))
					{
						ReadyBlast();
					}
					break;
				case StrategyType.DivisionByPhysicalDamage:
					// Only a player's direct attack triggers division, and only when no other
					// passive act is pending.
					if (damage > 0 && cause != null && cause.Type == CauseType.PlayerDirectAttack && PassiveAct == EnemyPassiveAct.None)
					{
						PassiveAct = EnemyPassiveAct.Division;
					}
					break;
			}
		}

		public override bool ExistsStealableItem()
		{
			// The only item that can be stolen is StolenItem.
			return StolenItem != null;
		}

		public override DungeonItem TakeAwayRandomStealableItem(RandomBase random)
		{
			// Unlike TakeAwayStealableItem, this neither sets IsLooted nor falls back to the drop
			// table.
			var item = StolenItem;
			StolenItem = null;
			return item;
		}

		//----------
		// 爆弾

		/// <summary>爆発の準備 (導火線に火がつく)。次の受け身の行動で爆発します。</summary>
		public void ReadyBlast()
		{
			PassiveAct = EnemyPassiveAct.Blast;
			View.ChangeBlastMode(BlastMode.Alert);
		}

		//----------
		// 補正

		/// <summary>倒したときの経験値を増やします。</summary>
		public void IncreaseExpBonus(int exp)
		{
			_expBonus += exp;
		}

		/// <summary>攻撃力を上げます。</summary>
		public void IncreaseOffenseCorrection(int value)
		{
			_offenseCorrection += value;
		}

		//----------
		// 持ち物

		/// <summary>
		/// 敵の持ち物を奪います (一度だけ)。盗んだアイテムを持っていればそれを、なければ落とすはずのアイテムを返します。
		/// 何も持っていなければ null。
		/// </summary>
		public DungeonItem TakeAwayStealableItem(MainSystem sys)
		{
			if (IsLooted)
			{
				return null;
			}
			// IsLooted is set before anything else, so even a null result blocks later steals and
			// item and gold drops.
			IsLooted = true;

			if (StolenItem != null)
			{
				var item = StolenItem;
				StolenItem = null;
				return item;
			}
			return CreateDropItem(sys);
		}

		/// <summary>ドロップ表からアイテムを 1 つ作ります。表がなければ null。</summary>
		DungeonItem CreateDropItem(MainSystem sys)
		{
			// Zero-probability entries are removed and the rest are sorted by Id, so the same
			// random sequence picks the same entry.
			var drops = sys.MasterGetter.CollectEnemyDropItemMasters(Id)
				.Where(e => e.Probability > 0)
				.OrderBy(e => e.Id)
				.ToArray();
			if (drops.Length == 0)
			{
				return null;
			}
			// Picks an index weighted by each entry's Probability.
			var index = Utils.ChooseWithProbability(drops.Select(e => e.Probability).ToArray(), sys.Random);
			var itemMaster = sys.MasterGetter.FindItemMaster(drops[index].ItemId);
			if (itemMaster == null)
			{
				return null;
			}
			return DungeonItemFactory.Create(itemMaster, null, sys.Random, sys.DungeonItemIdentificationFlags);
		}

		/// <summary>倒れたときに落とすもの: 盗んだアイテム、ドロップ表のアイテムかゴールド、クリスタル。</summary>
		void DropOnDied(DieCauseType dieCauseType, MainSystem sys)
		{
			// A stolen item drops whatever the death cause, including System and Destruct.
			if (StolenItem != null)
			{
				var stolen = StolenItem;
				StolenItem = null;
				sys.DropItemToFloor(Loc, FieldItemFactory.Create(stolen, Loc));
			}

			if (dieCauseType != DieCauseType.Player && dieCauseType != DieCauseType.Others)
			{
				return;
			}

			var dropped = false;
			// An item roll comes first; gold is rolled only if no item dropped, and a looted enemy
			// drops neither.
			if (!IsLooted && Utils.IsFire(_master.ItemDropProbability + ItemDropProbabilityBonus, sys.Random))
			{
				var item = CreateDropItem(sys);
				if (item != null)
				{
					sys.DropItemToFloor(Loc, FieldItemFactory.Create(item, Loc));
					dropped = true;
				}
			}

			if (!dropped && !IsLooted && Utils.IsFire(_master.GoldDropProbability, sys.Random))
			{
				var goldMaster = sys.MasterGetter.FindGoldItemMaster();
				if (goldMaster != null)
				{
					var rate = Math.Max(0, _master.GoldCorrectionRate);
					var correction = Utils.RandomRange(-rate, rate, sys.Random);
					// With base 100 and a correction of -20, the gold is 100 × 80 / 100 = 80; it
					// is never less than 1.
					var gold = Math.Max(1, _master.GoldBaseValue * (100 + correction) / 100);
					sys.DropItemToFloor(goldMaster.Id, gold, Loc);
				}
			}

			// A crystal can drop only when the player made the kill; sys makes the final decision
			// from the probability and the enemy id.
			if (dieCauseType == DieCauseType.Player && _master.IsDropCrystal && sys.DecideEnemyCrystalDrop(_master.DropCrystal.Probability, Id))
			{
				var crystalMaster = sys.MasterGetter.FindItemMaster(_master.DropCrystal.ItemMasterId);
				if (crystalMaster != null)
				{
					sys.DropItemToFloor(crystalMaster.Id, 1, Loc);
				}
			}
		}

		public override void OnDied(DieCauseType dieCauseType, MainSystem sys)
		{
			base.OnDied(dieCauseType, sys);
			// The passive act and the follow state are cleared on every call, while drops are
			// guarded by _isDied.
			PassiveAct = EnemyPassiveAct.None;
			CancelFollow();
			if (_isDied)
			{
				return;
			}
			_isDied = true;
			DropOnDied(dieCauseType, sys);
		}

		//----------
		// 眠り

		/// <summary>
		/// フロアに置いたときの居眠り。マスターの確率 (はじめから置く敵と湧き出た敵で別) で、起こされるまで眠ります。
		/// </summary>
		public void ApplyInitialSleep(bool isPopup, RandomBase random)
		{
			var probability = isPopup ? _master.PopupLightSleepProbability : _master.InitialLightSleepProbability;
			// A boss never starts asleep.
			if (!IsBoss && Utils.IsFire(probability, random))
			{
				ApplyStatus(StatusType.LightSleep);
			}
		}

		//----------
		// ボスの HP

		/// <summary>ボスの HP ゲージを出します (この敵の頭上について、HP の変化を表示します)。</summary>
		public System.Threading.Tasks.Task<BossHpProgressViewModel> CreateBossHpProgressAsync()
		{
			return BossHpProgressView.CreateAsync(View, HpData);
		}

		//----------
		// 中断データ

		public EnemyInterruptionData ToInterruptionData()
		{
			// Saves location, direction, HP, max HP, status and master id.
			return new EnemyInterruptionData(Loc.ToInterruptionData(), Dir, Hp, MaxHp, ToStatusInterruptionData(), Id);
		}

		public override string ToString()
		{
			return string.Format("E: {0}({1}) Loc:{2} HP:{3}/{4}", Name, Id, Loc, Hp, MaxHp);
		}
	}
}

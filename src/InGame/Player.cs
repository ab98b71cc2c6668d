/*
 * Models the player character in the dungeon. It holds HP, satiety, power, experience, level and
 * gold, a backpack split into a general item list and a separate crystal list, and four equipment
 * slots that point at items still held in the backpack. Equipped items and talent abilities feed
 * one ability filter, which offense, defense, damage reduction, resistances and satiety
 * consumption all draw on. Turn hooks set how many actions the player gets, apply natural healing,
 * satiety consumption and hunger damage. ToInterruptionData saves the state, and random choices
 * over items sort by id first so replays repeat exactly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UniRx;
using UnityEngine;
using WelneLio;
using WelneLio.Randoms;
using BrateVo.DotRike;

namespace InGame
{
	public class Player : CharacterBase
	{
		/// <summary>
		/// ゲーム上で表示されるプレイヤーの名前を取得します。
		/// </summary>
		private string _name;

		/// <summary>
		/// Fires with the newly equipped item from each Equip method after a successful equip;
		/// removals and unequip toggles do not fire it.
		/// </summary>
		private System.Reactive.Subjects.Subject<DungeonItem> _equipmentChanged =   new System.Reactive.Subjects.Subject<DungeonItem>();

		/// <summary>
		/// Set from the exp table's gauge value in the constructor and ForceLevelDown, from the
		/// caller's value in ObtainExp, and back to 0 by Reset.
		/// </summary>
		private ReactiveProperty<float> _expGauge = new ReactiveProperty<float>(0.0f);

		/// <summary>
		/// General backpack capped by ItemMaxCount; equipped items stay in this list and the
		/// equipment slots only reference them.
		/// </summary>
		private ReactiveCollection<DungeonItem> _items = new ReactiveCollection<DungeonItem>();
		public IEnumerable<DungeonItem> Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Items of the Gem category kept apart from the backpack and capped by CrystalMaxCount;
		/// they do not count toward BaggageIsFull.
		/// </summary>
		private ReactiveCollection<DungeonItem> _crystals =  new ReactiveCollection<DungeonItem>();
		public IEnumerable<DungeonItem> Crystals
		{
			get { return _crystals; }
		}

		public override string Name { get { return _name; } }
		public IObservable<float> ObserveExpGaugeChanged { get { return _expGauge.AsObservable(); } }
		/// <summary>
		/// The true argument makes the stream emit the current count as soon as it is subscribed,
		/// not only on later changes.
		/// </summary>
		public IObservable<int> ObserveItemCountChanged { get { return _items.ObserveCountChanged(true); } }
		public IObservable<CollectionAddEvent<DungeonItem>> ObserveItemAdd { get { return _items.ObserveAdd(); } }
		public IObservable<int> ObserveCrystalsCountChanged { get { return _crystals.ObserveCountChanged(true); } }
		public IObservable<CollectionAddEvent<DungeonItem>> ObserveCrystalsAdd { get { return _crystals.ObserveAdd(); } }

		/// <summary>
		/// Driven only by the EquippedArrow setter: the equipped stack's count on equip, each later
		/// change to that count, and 0 on unequip.
		/// </summary>
		private System.Reactive.Subjects.Subject<int> _arrowCountChanged = new System.Reactive.Subjects.Subject<int>();
		public IObservable<int> ObserveArrowCountChanged { get { return _arrowCountChanged; } }

		public IObservable<DungeonItem> ObserveEquipmentChanged { get { return _equipmentChanged; } }

		private System.Reactive.Subjects.Subject<System.Reactive.Unit> _itemSorted = new System.Reactive.Subjects.Subject<System.Reactive.Unit>();
		/// <summary>
		/// アイテムがソートされたときに発火する Observable を取得する。
		/// </summary>
		public IObservable<System.Reactive.Unit> ObserveItemSorted { get { return _itemSorted; } }

		public DungeonItem EquippedWeapon { get; private set; }
		public DungeonItem EquippedShield { get; private set; }
		public DungeonItem EquippedAccessory { get; private set; }
		/// <summary>
		/// 装備中の矢アイテムを取得または設定します。
		/// </summary>
		private DungeonItem _equippedArrow;
		/// <summary>
		/// Assigning to the SerialDisposable disposes the previous stack's subscription, so only
		/// the currently equipped stack's ValueChanged is forwarded.
		/// </summary>
		public DungeonItem EquippedArrow
		{
			get { return _equippedArrow; }
			private set
			{
				_equippedArrow = value;
				if (value != null)
				{
					_arrowCountChanged.OnNext(value.Value);
					_equippedDisposable.Disposable = value.ValueChanged.Subscribe((count) =>
					{
						_arrowCountChanged.OnNext(count);
					});
				}
				else
				{
					_arrowCountChanged.OnNext(0);
					_equippedDisposable.Disposable = null;
				}
			}
		}

		/// <summary>
		/// Registered with AddDisposable in the constructor, so the arrow-count subscription is
		/// released together with the character.
		/// </summary>
		private System.Reactive.Disposables.SerialDisposable _equippedDisposable = new System.Reactive.Disposables.SerialDisposable();


		public DamageCause DeathReason { get; private set; }

		private int _exp;
		public override int Exp
		{
			get { return _exp; }
			protected set { _exp = value; }
		}


		/// <summary>
		/// <c>AbilityType.Atk</c>を効果値を取得します。
		/// </summary>
		public override int Offense
		{
			get
			{
				// Weapon Strength plus Value is floored at 0, then the PlusAttack ability sum (0
				// when there is none) is also floored at 0 and added; e.g. Strength 5, Value -8
				// and an ability sum of -3 give 0 + 0 = 0. AttackBaseValue is not part of this
				// sum.
				var offenseFromEquipmentItems = this.EquippedWeapon == null ? 0 : System.Math.Max(0, this.EquippedWeapon.Strength + this.EquippedWeapon.Value);
				int result = offenseFromEquipmentItems;

				int a = 0;
				var offenseFromAbilities = GetAbilitySumValue(AbilityType.PlusAttack);
				var b = offenseFromAbilities.HasValue ? offenseFromAbilities.Value : 0;
				int result2 = System.Math.Max(a, b);

				return result + result2;
			}
		}

		/// <summary>
		/// <c>AbilityType.Def</c>を効果値を取得します。
		/// </summary>
		public override int Defense
		{
			get
			{
				// Same rule as Offense with the shield and PlusDefence: e.g. Strength 3, Value 2
				// and abilities summing to 4 give 5 + 4 = 9.
				var defenseFromEquipmentItems = this.EquippedShield == null ? 0 : System.Math.Max(0, this.EquippedShield.Strength + this.EquippedShield.Value);
				int result = defenseFromEquipmentItems;

				int a = 0;
				var defenseFromAbilities = GetAbilitySumValue(AbilityType.PlusDefence);
				var b = defenseFromAbilities.HasValue ? defenseFromAbilities.Value : 0;
				int result2 = System.Math.Max(a, b);

				return result + result2;
			}
		}

		public ItemIdentificationManager ItemIdentificationManager { get; private set; }

		public int ItemMaxCount { get; private set; }

		public int CrystalMaxCount { get; private set; }

		public bool BaggageIsFull
		{
			// Counts only the general list; even when this is true, CanAddItem still accepts gold,
			// crystals under their own cap, and arrows that merge into an existing stack.
			get { return Items.Count() >= ItemMaxCount; }
		}

		public override int MaxHpUpperLimit
		{
			get { return _maxHpUpperLimit; }
		}

		/// <summary>
		/// Nothing is added to the backpack here; InitItems fills it, and it asserts that the
		/// general list is still empty.
		/// </summary>
		public Player(
			string name,
			HpData hp,
			SatietyData satiety,
			SatietyUpdater satietyUpdater,
			int power,
			int maxPower,
			int itemMaxCount,
			int crystalMaxCount,
			Ability[] talentAbilities,
			int exp,
			int gold,
			Loc loc,
			Dir dir,
			bool isSkinDiving,
			IEnumerable<int> identifiedItemMasterIds,
			int initialHpNaturalHealingFraction,
			SSCharacter ssCharacter,
			GameSettingMasterDungeon settingMaster,
			PlayerExpTable expTable
			)
			: base(loc, dir, ssCharacter)
		{
			_name = name;
			this.HpData.Value = hp;
			this.SatietyData.Value = satiety;
			_satietyUpdater = satietyUpdater;
			this.Power = power;
			this.MaxPower = maxPower;
			this.ItemMaxCount = itemMaxCount;
			this.CrystalMaxCount = crystalMaxCount;
			_talentAbilities = talentAbilities;
			this.Exp = exp;
			this.Gold.Value = gold;
			this.IsSkinDiving = isSkinDiving;
			// Taking the larger of the starting max HP and the setting means a saved max HP above
			// the setting is kept rather than clamped down.
			_maxHpUpperLimit = System.Math.Max(hp.MaxHp, settingMaster.PlayerMaxHp);
			_maxPowerUpperLimit = System.Math.Max(power, settingMaster.PlayerMaxPower);
			_hpNaturalHealingUpdater = new HpNaturalHealingUpdater(hp.MaxHp, settingMaster.PlayerHpNaturalHealing, initialHpNaturalHealingFraction);

			this.ItemIdentificationManager = new ItemIdentificationManager(identifiedItemMasterIds);

			_directionGuideView = new DirectionGuideView();

			// With no experience the level keeps its base value and only the level-1 attack base
			// is set; otherwise the table tuple supplies the level, the gauge and the attack base,
			// in that order.
			if (Exp == 0)
			{
				AttackBaseValue = expTable.GetAttackBaseValue(1);
			}
			else
			{
				var expInfo = expTable.CalcExpInfo(Exp);
				this.Level.Value = expInfo.Item1;
				_expGauge.Value = expInfo.Item2;
				AttackBaseValue = expInfo.Item3;
			}

			_isAlertHp = new ThresholdChecker(settingMaster.PlayerHpAlertThreshold);
			_isAlertSatiety = new ThresholdChecker(settingMaster.PlayerSatietyAlertThreshold);

			this.AddDisposable(_equippedDisposable);

			// Starts the walk animation facing the restored direction.
			this.PlayWalk(this.Dir, false);
		}

		private ThresholdChecker _isAlertHp;
		private ThresholdChecker _isAlertSatiety;
		private SatietyUpdater _satietyUpdater;

		/// <summary>
		/// 攻撃力 = 武器効果値 + レベルの基礎値 + 特別能力値
		/// </summary>
		public int AttackBaseValue { get; private set; }

		/// <summary>
		/// ワープで何ステップ歩数経過としてカウントされるか
		/// </summary>
		public int? DoubleSpeedStep { get; set; }

		public bool IsAlertHp
		{
			// Decided by ThresholdChecker from the current Hp against MaxHp, using the HP alert
			// threshold from the settings.
			get { return _isAlertHp.EqualOrLessThan(Hp, MaxHp); }
		}

		public bool IsAlertSatiety
		{
			get { return _isAlertSatiety.EqualOrLessThan(Satiety, MaxSatiety); }
		}

		public bool IsSkinDiving { get; private set; }

		public bool IsVisibleGhost
		{
			get { return IsStatus(StatusType.GhostVision); }
		}

		private DirectionGuideView _directionGuideView;

		private int _maxHpUpperLimit;
		private int _maxPowerUpperLimit;
		private HpNaturalHealingUpdater _hpNaturalHealingUpdater;
		private Ability[] _talentAbilities;
		private Action<StatusType> _onStatusAdded;
		private Action<StatusType> _onStatusRemoved;

		/// <summary>
		/// Both callbacks may be null; they run after the base handling in OnStatusAdded and
		/// OnStatusRemoved.
		/// </summary>
		public void SetCallback(Action<StatusType> onStatusAdded, Action<StatusType> onStatusRemoved)
		{
			_onStatusAdded = onStatusAdded;
			_onStatusRemoved = onStatusRemoved;
		}

		public PlayerInterruptionData ToInterruptionData(ReplayManager replayManager)
		{
			// The values passed here are overwritten by the field assignments below, so the saved
			// data comes from those assignments.
			var result = new PlayerInterruptionData(
				0,
				default(Dir),
				0,
				0,
				null,
				0,
				0,
				0,
				0,
				0,
				0,
				0,
				false,
				null,
				null,
				null,
				0,
				null,
				false
			);
			result.Loc = this.Loc.ToInterruptionData();
			result.Dir = Dir;
			result.Hp = Hp;
			result.MaxHp = MaxHp;
			result.StatusData = ToStatusInterruptionData();
			result.Satiety = Satiety;
			result.MaxSatiety = MaxSatiety;
			result.SatietyInternal = _satietyUpdater.ToInterruptionData();
			result.Power = Power;
			result.MaxPower = MaxPower;
			result.Exp = Exp;
			result.Gold = Gold.Value;
			// General items come first, then crystals, with equipped items included; which of them
			// are equipped is saved separately as ids in EquipmentItemIds.
			result.Items = GetAllItemInterruptionData().ToArray();
			result.IsSkinDiving = IsSkinDiving;
			result.EquipmentItemIds = GetEquipmentItemIds();
			result.IdentifiedItemMasterIds = this.ItemIdentificationManager.GetIdentifiedMasterIds();
			result.HpNaturalHealingFraction = _hpNaturalHealingUpdater.HpFraction;
			result.DoubleSpeedStep = DoubleSpeedStep;
			result.ItemSortedOnTurn = replayManager.ItemSorted;
			return result;
		}

		public void InitItems(DungeonItem[] dungeonItems)
		{
			// Gems are routed to the crystal list and everything else to the general list; only
			// the general list is checked for emptiness.
			Assert.IsTrue(_items.Count == 0);
			var dungeonItemsArray = dungeonItems.Partition(e => e.Type == ItemCategoryType.Gem);
			_crystals.AddRange(dungeonItemsArray.Item1);
			_items.AddRange(dungeonItemsArray.Item2);
		}

		public override void RestoreStatus(int[] interruptionData, int? doubleSpeedStep)
		{
			// The base restore gets null, and the player keeps the double speed step in its own
			// property.
			base.RestoreStatus(interruptionData, null);

			this.DoubleSpeedStep = doubleSpeedStep;
		}

		private IEnumerable<ItemInterruptionData> GetAllItemInterruptionData()
		{
			foreach (var item in _items)
			{
				yield return item.ToInterruptionData(0, 0, false);
			}
			foreach (var item in _crystals)
			{
				yield return item.ToInterruptionData(0, 0, false);
			}
		}

		public override void IncreaseMaxHp(int value)
		{
			// The increase is clamped to the room left below MaxHpUpperLimit, and Hp rises by the
			// same amount: MaxHp 95, limit 100 and value 8 give +5 to both. A zero or negative
			// value changes nothing.
			int absIncreaseValue = System.Math.Max(0, System.Math.Min(value, this.MaxHpUpperLimit - this.MaxHp));
			if (absIncreaseValue > 0)
			{
				HpData.Value = new HpData(HpData.Value.Hp + absIncreaseValue, HpData.Value.MaxHp + absIncreaseValue);
				// The natural healing updater keeps its own max HP, so it is told about every
				// change.
				_hpNaturalHealingUpdater.UpdateMaxHp(MaxHp);
			}
		}

		public void DecreaseMaxHp(int value)
		{
			// Max HP never drops below 1, and Hp is clipped to it: MaxHp 10 with value 15 gives
			// MaxHp 1, and Hp 7 becomes 1.
			int newMaxHp = System.Math.Max(1, MaxHp - value);
			HpData.Value = new HpData(System.Math.Min(Hp, newMaxHp), newMaxHp);
			_hpNaturalHealingUpdater.UpdateMaxHp(newMaxHp);
		}

		public override void IncreaseMaxPower(int delta)
		{
			int absIncreaseValue = System.Math.Max(0, delta);
			// A negative delta counts as 0, and the result is capped at _maxPowerUpperLimit; Power
			// itself is left unchanged.
			MaxPower = System.Math.Min(MaxPower + absIncreaseValue, _maxPowerUpperLimit);
		}

		private int[] GetEquipmentItemIds()
		{
			// Ids come in EquippedItems order: weapon, shield, arrow, accessory.
			return EquippedItems().Select(e => e.Id).ToArray();
		}

		/// <summary>
		/// フロアに降りる前にプレイヤーが装備していたアイテムの装備を外す。
		/// アイテムの情報が謎の巻物によってフロア内にセーブされた時に
		/// 呪われてる状態とそうでない状態が同時に存在すると、ややこしく成るので。
		/// </summary>
		public void ResetEquipment()
		{
			// Each Remove call is safe on an empty slot; the weapon and shield views are told to
			// remove in any case.
			RemoveEquipWeapon();
			RemoveEquipShield();
			RemoveEquipAccessory();
			RemoveEquipArrow();
		}

		public void Debug_Init()
		{
			HpData.Value = new HpData(500, 500);
			this.Power = this.MaxPower = 10;
			_hpNaturalHealingUpdater = new HpNaturalHealingUpdater(MaxHp, 150, 0);
		}

		public void Revive()
		{
			// Restores current HP, satiety and power to their maxima without changing the maxima
			// themselves.
			this.HpData.Value = new HpData(MaxHp, MaxHp);
			this.SatietyData.Value = new SatietyData(MaxSatiety, MaxSatiety);
			this.Power = this.MaxPower;
		}

		public void Reset(CharacterMaster characterMaster, MasterGetter masterGetter)
		{
			var dungeonSettingMaster = masterGetter.DungeonSettingMaster;
			var expTable = masterGetter.PlayerExpTable;
			int hp = characterMaster.InitialHp;
			this.HpData.Value = new HpData(hp, hp);
			// Satiety is refilled to the current MaxSatiety, which this reset does not change.
			this.SatietyData.Value = new SatietyData(MaxSatiety, MaxSatiety);
			Power = MaxPower = characterMaster.Power;
			_hpNaturalHealingUpdater = new HpNaturalHealingUpdater(hp, dungeonSettingMaster.PlayerHpNaturalHealing, 0);
			Level.Value = 1;
			Exp = 0;
			_expGauge.Value = 0.0f;
			Gold.Value = 0;
			AttackBaseValue = expTable.GetAttackBaseValue(Level.Value);

			// Equipment is cleared before the lists so no slot is left pointing at an item that is
			// no longer held.
			ResetEquipment();
			_items.Clear();
			_crystals.Clear();
		}

		/// <summary>
		/// Searches the general list first, then the crystals.
		/// </summary>
		public bool IsOwnItem(DungeonItem item)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				if (item == _items[i])
				{
					return true;
				}
			}
			for (int i = 0; i < _crystals.Count; i++)
			{
				if (item == _crystals[i])
				{
					return true;
				}
			}
			return false;
		}

		public override void SwapHp(int toHp)
		{
			// Clamped to 1..MaxHp so a swap can never kill: a toHp of 0 gives 1, and 500 with
			// MaxHp 80 gives 80.
			int newHp = System.Math.Max(1, System.Math.Min(toHp, MaxHp));
			HpData.Value = new HpData(newHp, MaxHp);
		}

		public override void DamageHp(int damage, DamageCause cause, RandomBase random)
		{
			// While LiquidCoinAtkBlock is active, every damage except hunger becomes 0 before it
			// reaches the base handling.
			if (IsStatus(StatusType.LiquidCoinAtkBlock)
				&& cause.Type != CauseType.Hunger)
			{
				damage = 0;
			}
			base.DamageHp(damage, cause, random);
			// The cause is recorded only when this hit leaves Hp at or below 0.
			if (Hp <= 0)
			{
				this.DeathReason = cause;
			}
		}

		public override void UpdateLoc(Loc loc)
		{
			base.UpdateLoc(loc);
			// The camera follows the player on every location update.
			SyncCameraPosition();
		}

		public void SyncCameraPosition()
		{
			float x = Position.x;
			float y = Position.y;
			var offsetY = Utils.GetCameraOffsetY();
			// The camera sits at the player's x, y shifted by the shared vertical offset, at z 0.
			Camera.main.transform.position = new Vector3(x, y + offsetY, 0);
		}

		public void HideDirection()
		{
			_directionGuideView.Hide();
		}

		public void ShowArrow()
		{
			_directionGuideView.ShowArrow(View.Position, View.GetGameObject().transform);
		}

		public void ShowDirection(Dir dir, Floor floor)
		{
			_directionGuideView.Show(View.Position, dir, this.Loc, floor);
		}

		public void UpdateHp(int hp)
		{
			// Clamped to 0..MaxHp; unlike SwapHp this can set HP to 0.
			this.HpData.Value = new HpData(Utils.Clamp(hp, 0, MaxHp), MaxHp);
		}

		public override string ToString()
		{
			return string.Format("P: Loc:{0}", this.Loc);
		}

		public override float CalcDamageReductionFactorByAbility(AbilityType abilityType)
		{
			// Ability values are percentages multiplied together: 50 and 80 give 0.5 × 0.8 = 0.4.
			// With no such ability the factor is 1.0, meaning no reduction.
			var value = GetAbilityProductValue(abilityType, (v) => v / 100.0f);
			return value.HasValue ? value.Value : 1.0f;
		}

		/// <summary>
		/// Lazy, so each enumeration reflects the slots as they are at that moment.
		/// </summary>
		public IEnumerable<DungeonItem> EquippedItems()
		{
			if (EquippedWeapon != null)
			{
				yield return EquippedWeapon;
			}
			if (EquippedShield != null)
			{
				yield return EquippedShield;
			}
			if (EquippedArrow != null)
			{
				yield return EquippedArrow;
			}
			if (EquippedAccessory != null)
			{
				yield return EquippedAccessory;
			}
		}

		/// <summary>
		/// Yields matching values from every equipped item, then from the talent abilities with
		/// that id. It is lazy, so each enumeration recomputes it from the current equipment.
		/// </summary>
		private IEnumerable<int> FilterAbilityValues(AbilityType abilityType)
		{
			foreach (var equippedItem in EquippedItems())
			{
				foreach (var value in equippedItem.GetAbilityValues(abilityType))
				{
					yield return value;
				}
			}
			for (int i = 0; i < _talentAbilities.Length; i++)
			{
				if (_talentAbilities[i].Id == abilityType)
				{
					yield return _talentAbilities[i].Value;
				}
			}
		}

		/// <summary>
		/// 指定されたアビリティ値の和を取得する。該当するアビリティ値が存在しない場合は<c>null</c>を返す。
		/// </summary>
		/// <param name="abilityType">アビリティ種別。</param>
		/// <returns>値の和。</returns>
		public override int? GetAbilitySumValue(AbilityType abilityType)
		{
			var values = FilterAbilityValues(abilityType);
			// Any is checked before Sum so that no source gives null while sources cancelling each
			// other (+3 and -3) give 0.
			if (values.Any())
			{
				return values.Sum();
			}
			return null;
		}

		/// <summary>
		/// 指定されたアビリティ値の積を取得する。該当するアビリティ値が存在しない場合は<c>null</c>を返す。
		/// </summary>
		/// <param name="abilityType">アビリティ種別。</param>
		/// <param name="selector">値の加工関数。</param>
		/// <returns>値の積。</returns>
		public override float? GetAbilityProductValue(AbilityType abilityType, Func<int, float> selector)
		{
			// hasValue tells no source apart from a real product, so callers can fall back to 1.0.
			bool hasValue = false;
			float product = 1.0f;
			foreach (int value in FilterAbilityValues(abilityType))
			{
				product *= selector(value);
				hasValue = true;
			}
			return hasValue ? product : null;
		}

		public override int[] GetAbilityValues(AbilityType abilityType)
		{
			return FilterAbilityValues(abilityType).ToArray();
		}

		public int[] GetAbilityValues(params AbilityType[] abilityTypes)
		{
			// Concatenates the values of each type in the given order, keeping duplicates.
			return abilityTypes.SelectMany(e => FilterAbilityValues(e)).ToArray();
		}

		public override bool HasAbility(AbilityType abilityType)
		{
			return FilterAbilityValues(abilityType).Any();
		}

		public override bool HasItem(SkillType skillType, bool onlyIdentified)
		{
			DungeonItem dungeonItem;
			return this.HasItem(skillType, onlyIdentified, out dungeonItem);
		}

		public override bool HasItem(SkillType skillType, bool onlyIdentified, out DungeonItem dungeonItem)
		{
			dungeonItem = null;
			// Only the general list is searched. The first item with that skill is returned; with
			// onlyIdentified, unidentified matches are skipped and the search goes on.
			for (int i = 0; i < _items.Count; i++)
			{
				if (_items[i].SkillId == skillType)
				{
					if (onlyIdentified && _items[i].IsUnidentified)
					{
						continue;
					}
					dungeonItem = _items[i];
					return true;
				}
			}
			return false;
		}

		public bool HasItem(ItemCategoryType categoryType)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				if (_items[i].Type == categoryType)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsReachAttack(Dir dir, Floor floor)
		{
			return floor.CanAdvance(this.Loc, dir, true);
		}

		public override bool ExistsStealableItem()
		{
			// Only unequipped items in the general list count; crystals are never stealable.
			return _items.Any(e => !this.IsEquipItem(e));
		}

		public override DungeonItem TakeAwayRandomStealableItem(RandomBase random)
		{
			Assert.IsTrue(this.ExistsStealableItem());
			var stealableItems = _items.Where(e => !this.IsEquipItem(e)).ToArray();
			Array.Sort(stealableItems, (a, b) => a.Id.CompareTo(b.Id)); // [重要] Listの順序によって結果が異なるとリプレイができなくなる。
			// Equipped items were excluded above, so RemoveItem here never has to unequip
			// anything.
			var dungeonItem = stealableItems.Choose(random);
			return this.RemoveItem(dungeonItem);
		}

		public override DungeonItem[] Trip(int n, RandomBase random)
		{
			var stealableItems = _items.Where(e => !this.IsEquipItem(e)).ToArray();
			Array.Sort(stealableItems, (a, b) => a.Id.CompareTo(b.Id)); // [重要] Listの順序によって結果が異なるとリプレイができなくなる。
			// After the id sort the shuffle depends only on the random generator; Take returns
			// fewer than n items when fewer are stealable, and none when n is 0 or less.
			var result = stealableItems.InplaceShuffle(random).Take(n).ToArray();
			for (int i = 0; i < result.Length; i++)
			{
				this.RemoveItem(result[i]);
			}
			return result;
		}

		/// <summary>
		/// 所持している武器を劣化させる。
		/// </summary>
		/// <param name="delta">劣化値。正の値を指定する。</param>
		/// <param name="equipmentCorrectionValueLowerLimit">劣化状態下限値。ここまで劣化し切っていたら削除する。</param>
		/// <param name="random">乱数生成器。</param>
		public DowngradingEquipmentResultType DowngradeEquippedWeapon(int delta, int equipmentCorrectionValueLowerLimit, RandomBase random)
		{
			// No weapon gives None. Otherwise each FireResist and LightResist value gets an IsFire
			// roll, and the first success guards the weapon. If no roll succeeds,
			// DowngradeStrength returning true gives Downgraded and false gives LowerLimit.
			if (EquippedWeapon == null)
			{
				return DowngradingEquipmentResultType.None;
			}
			// [腐食抑制][炎の指輪]
			foreach (int value in GetAbilityValues(AbilityType.FireResist, AbilityType.LightResist))
			{
				if (Utils.IsFire(value, random))
				{
					return DowngradingEquipmentResultType.Guarded;
				}
			}
			var divergence = EquippedWeapon.DowngradeStrength(delta, equipmentCorrectionValueLowerLimit);
			return divergence ? DowngradingEquipmentResultType.Downgraded : DowngradingEquipmentResultType.LowerLimit;
		}

		/// <summary>
		/// 所持している盾を劣化させる。
		/// </summary>
		/// <param name="delta">劣化値。正の値を指定する。</param>
		/// <param name="equipmentCorrectionValueLowerLimit">劣化状態下限値。ここまで劣化し切っていたら削除する。</param>
		/// <param name="random">乱数生成器。</param>
		public DowngradingEquipmentResultType DowngradeEquippedShield(int delta, int equipmentCorrectionValueLowerLimit, RandomBase random)
		{
			// Same flow as the weapon, but with ShieldCorrosionResist and LightResist values.
			if (EquippedShield == null)
			{
				return DowngradingEquipmentResultType.None;
			}
			// [腐食抑制][炎の指輪]
			foreach (int value in GetAbilityValues(AbilityType.ShieldCorrosionResist, AbilityType.LightResist))
			{
				if (Utils.IsFire(value, random))
				{
					return DowngradingEquipmentResultType.Guarded;
				}
			}
			var divergence = EquippedShield.DowngradeStrength(delta, equipmentCorrectionValueLowerLimit);
			return divergence ? DowngradingEquipmentResultType.Downgraded : DowngradingEquipmentResultType.LowerLimit;
		}

		public override void OnTurnStart()
		{
			// Speedy takes precedence and gives 2 actions. Otherwise, under Slow the player loses
			// the turn when the elapsed turns are even (0, 2, 4) and acts when they are odd;
			// without either status there is 1 action.
			ActCount = 1;
			if (IsStatus(StatusType.Speedy))
			{
				ActCount = 2;
			}
			else
			{
				int repeat;
				if (TryGetStatusElapsedTurns(StatusType.Slow, out repeat) && repeat % 2 == 0)
				{
					ActCount = 0;
				}
			}
		}

		public override void OnTurnEnd(int turnCount, bool isElapseTurn, RandomBase random)
		{
			base.OnTurnEnd(turnCount, isElapseTurn, random);

			if (isElapseTurn)
			{
				// Satiety is captured before this turn's consumption, so hunger damage applies
				// only when satiety was already 0 and is still 0, not on the turn it first reaches
				// 0.
				var newSatiety = this.Satiety;
				// Natural healing runs only while the player is alive and not starving.
				if (newSatiety > 0 && this.Hp > 0)
				{
					var diff = _hpNaturalHealingUpdater.NextTurn();
					if (diff > 0)
					{
						UpdateHp(Hp + diff);
					}
				}

				// NoSatietyDecrease skips both satiety consumption and hunger damage.
				if (!HasAbility(AbilityType.NoSatietyDecrease))
				{
					// Rates are percentages multiplied together; with none the rate is 1.0.
					var consumptionRate = this.GetAbilityProductValue(AbilityType.SatietyDecreasePreventRate, (v) => v / 100.0f);
					var consumption = _satietyUpdater.Update(consumptionRate.HasValue ? consumptionRate.Value : 1.0f);
					this.DecreaseSatiety(consumption);
					if (newSatiety == 0 && Satiety == 0)
					{
						DamageHp(1, new DamageCause(CauseType.Hunger, string.Empty), random);
					}
				}
			}
		}

		public void OnFloorMoving()
		{
			// Statuses do not carry over to the next floor, and the player is made visible again.
			ClearStatus();
			Visible = true;
		}

		/// <summary>
		/// 指定された矢アイテムを加える。同じ矢アイテムが既に存在する時はそちらに矢の値が加えられる。
		/// </summary>
		private bool AddArrow(DungeonItem arrowItem)
		{
			// Merges into the first stack that CanAddArrow accepts; the incoming item object is
			// not added to the list. A false result lets AddItem store it as a new entry.
			Assert.IsTrue(arrowItem.IsArrow);
			int value = arrowItem.Value;
			for (int i = 0; i < _items.Count; i++)
			{
				if (_items[i].CanAddArrow(arrowItem))
				{
					_items[i].IncreaseValue(arrowItem.Value);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Mirrors AddItem's rules: gold is always accepted, crystals depend on their own cap, and
		/// other items need a free slot unless they are arrows that merge into an existing stack.
		/// </summary>
		public bool CanAddItem(DungeonItem item)
		{
			if (item.IsGold)
			{
				return true;
			}
			if (item.IsCrystal)
			{
				return this._crystals.Count < this.CrystalMaxCount;
			}
			if (this._items.Count < ItemMaxCount)
			{
				return true;
			}
			if (item.IsArrow)
			{
				for (int i = 0; i < _items.Count; i++)
				{
					if (_items[i].CanAddArrow(item))
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool AddItem(DungeonItem item)
		{
			bool success = false;
			if (item.IsGold)
			{
				// Gold only raises the counter; the item object is not kept.
				Gold.Value += item.Value;
				success = true;
			}
			else if (item.IsCrystal)
			{
				if (_crystals.Count < this.CrystalMaxCount)
				{
					_crystals.Add(item);
					success = true;
				}
			}
			else
			{
				if (item.IsArrow)
				{
					// Arrows try to merge first even when there is room, and take a new slot only
					// if no stack accepts them.
					success = AddArrow(item);
				}
				if (!success && _items.Count < ItemMaxCount)
				{
					_items.Add(item);
					success = true;
				}
			}
			return success;
		}

		/// <summary>
		/// Searches the general list, then the crystals; an unknown id fails the assertion and
		/// returns null.
		/// </summary>
		public DungeonItem GetItem(int itemId)
		{
			int index = 0;
			if (this.TryGetItemIndex(itemId, out index))
			{
				return _items[index];
			}
			if (this.TryGetCrystalIndex(itemId, out index))
			{
				return _crystals[index];
			}
			Assert.Fail("itemId が見つかりません: itemId: {0}", itemId);
			return null;
		}

		private bool TryGetItemIndex(int itemId, out int index)
		{
			index = 0;
			for (int i = 0; i < _items.Count; i++)
			{
				if (_items[i].Id == itemId)
				{
					index = i;
					return true;
				}
			}
			return false;
		}

		private bool TryGetCrystalIndex(int itemId, out int index)
		{
			index = 0;
			for (int i = 0; i < _crystals.Count; i++)
			{
				if (_crystals[i].Id == itemId)
				{
					index = i;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// アイテムを直接的に識別する
		/// </summary>
		/// <param name="item"></param>
		public void IdentifyItemDirectly(DungeonItem item)
		{
			// Already identified items are left alone.
			if (!item.IsUnidentified)
			{
				return;
			}
			item.IdentifyDirectly();
			// Weapons and shields are identified one by one; for other items the master id is also
			// recorded in ItemIdentificationManager, whose ids are saved in ToInterruptionData.
			if (item.IsWeapon || item.IsShield)
			{
				return;
			}
			this.ItemIdentificationManager.Identify(item.MasterId);
		}

		/// <summary>
		/// アイテムを間接的に識別する
		/// </summary>
		/// <param name="item"></param>
		public void IdentifyItemIndirectly(DungeonItem item)
		{
			item.IdentifyIndirectly();
		}

		/// <summary>
		/// アイテムを間接的に識別する
		/// </summary>
		/// <param name="itemMasterId"></param>
		public void IdentifyItemIndirectlyByMasterId(int itemMasterId)
		{
			// Applies to every matching item in the general list; crystals are not touched.
			for (int i = 0; i < _items.Count; i++)
			{
				if (_items[i].MasterId == itemMasterId)
				{
					IdentifyItemIndirectly(_items[i]);
				}
			}
		}

		/// <summary>
		/// 指定されたアイテムを削除する。
		/// </summary>
		public DungeonItem RemoveItem(DungeonItem item)
		{
			// Matches by reference. An equipped item is unequipped before removal so no slot keeps
			// pointing at it. An item held in neither list fails the assertion and returns null.
			for (int i = 0; i < _items.Count; i++)
			{
				if (object.ReferenceEquals(_items[i], item))
				{
					RemoveEquipmentIf(item);
					_items.RemoveAt(i);
					return item;
				}
			}
			for (int i = 0; i < _crystals.Count; i++)
			{
				if (object.ReferenceEquals(_crystals[i], item))
				{
					_crystals.RemoveAt(i);
					return item;
				}
			}
			Assert.Fail("プレイヤーが所持しているアイテムではありません: item:{0}", item.DisplayName);
			return null;
		}

		private int RandomChooseMaxHpIncreaseValueOnLevelChanged(RandomBase random)
		{
			// Utils.ChooseWithProbability picks using six weights that add up to 100, and the
			// result is offset by 2; both level up and level down use this amount.
			int[] rates = new int[] { 10, 22, 35, 22, 10, 1 };
			int delta = Utils.ChooseWithProbability(rates, random);
			return delta + 2;
		}

		public void ForceLevelUp(PlayerExpTable expTable, RandomBase random)
		{
			// Gives exactly the experience still missing for the next level, along with one level,
			// a gauge of 0 and that level's attack base: at Exp 40 with 60 required, it adds 20.
			int requipedExp = expTable.GetExpRequipedToLevel(this.LevelValue + 1);
			int deltaExp = requipedExp - this.Exp;
			int attackBaseValue = expTable.GetAttackBaseValue(this.LevelValue + 1);
			ObtainExp(deltaExp, 1, 0.0f, attackBaseValue, random);
		}

		public int ForceLevelDown(PlayerExpTable expTable, RandomBase random)
		{
			// Level 1 cannot go lower; nothing changes and 0 experience is reported as lost.
			if (LevelValue == 1)
			{
				return 0;
			}

			int oldExp = this.Exp;

			int exp = expTable.GetExpRequipedToLevel(this.LevelValue);
			// For example, if the current level needs 100 and Exp is 130, Exp becomes 99 and 31 is
			// returned.
			this.Exp = exp - 1; // 獲得経験値は(requipedExp > Exp)で現れるので、requipedExp 未満の獲得経験値にしておく。
			int deltaExp = oldExp - this.Exp;

			var result = expTable.CalcExpInfo(this.Exp);

			// Max HP drops by a freshly rolled amount, not by the amount gained at level up, with
			// the floor of 1 from DecreaseMaxHp.
			DecreaseMaxHp(this.RandomChooseMaxHpIncreaseValueOnLevelChanged(random));
			_expGauge.Value = result.Item2;
			AttackBaseValue = result.Item3;
			// The level is lowered by one here; the level in the table tuple is not used.
			this.Level.Value--;
			return deltaExp;
		}

		private void LevelUp(RandomBase random)
		{
			this.Level.Value++;
			int delta = RandomChooseMaxHpIncreaseValueOnLevelChanged(random);
			// Each level raises max HP by a random amount, limited by MaxHpUpperLimit.
			IncreaseMaxHp(delta);
		}

		/// <summary>
		/// The caller works out incLevel, the gauge and the attack base; this method only applies
		/// them. The attack base changes only when at least one level is gained.
		/// </summary>
		public override void ObtainExp(int exp, int incLevel, float expGauge, int attackBaseValue, RandomBase random)
		{
			this.Exp += exp;
			for (int i = 0; i < incLevel; i++)
			{
				LevelUp(random);
			}
			_expGauge.Value = expGauge;
			if (incLevel > 0)
			{
				AttackBaseValue = attackBaseValue;
			}
		}

		public override void OnStatusAdded(StatusType statusType)
		{
			base.OnStatusAdded(statusType);
			if (_onStatusAdded != null)
			{
				_onStatusAdded(statusType);
			}
		}

		public override void OnStatusRemoved(StatusType statusType)
		{
			base.OnStatusRemoved(statusType);
			if (_onStatusRemoved != null)
			{
				_onStatusRemoved(statusType);
			}
		}

		public bool IsEquipItem(DungeonItem item)
		{
			return EquippedWeapon == item || EquippedShield == item || EquippedArrow == item || EquippedAccessory == item;
		}

		public bool IsEquipArrow()
		{
			return EquippedArrow != null;
		}

		/// <summary>
		/// Picking the equipped weapon again unequips it unless it is cursed. Picking another
		/// weapon is refused while the current one is cursed; otherwise the new one replaces it,
		/// the event fires, the view is updated, and a cursed new weapon gives EquippedCursed.
		/// </summary>
		public EquipResult EquipWeapon(DungeonItem item)
		{
			Assert.IsTrue(item.IsWeapon);
			Assert.IsTrue(IsOwnItem(item));

			if (EquippedWeapon == item)
			{
				// 呪われている場合は外せない
				if (item.IsCursed)
				{
					return EquipResult.CannotRemoveForCursed;
				}
				RemoveEquipWeapon();
				return EquipResult.Removed;
			}

			// 既に装備しているアイテムが呪われている場合は外せない
			if (EquippedWeapon != null && EquippedWeapon.IsCursed)
			{
				return EquipResult.CannotRemoveForCursed;
			}

			this.EquippedWeapon = item;
			_equipmentChanged.OnNext(item);
			View.EquipWeapon(item);
			return item.IsCursed ? EquipResult.EquippedCursed : EquipResult.Equipped;
		}

		public EquipResult EquipShield(DungeonItem item)
		{
			Assert.IsTrue(item.IsShield);
			Assert.IsTrue(IsOwnItem(item));

			if (EquippedShield == item)
			{
				// 呪われている場合は外せない
				if (item.IsCursed)
				{
					return EquipResult.CannotRemoveForCursed;
				}
				RemoveEquipShield();
				return EquipResult.Removed;
			}

			// 既に装備しているアイテムが呪われている場合は外せない
			if (EquippedShield != null && EquippedShield.IsCursed)
			{
				return EquipResult.CannotRemoveForCursed;
			}

			this.EquippedShield = item;
			_equipmentChanged.OnNext(item);
			View.EquipShield(item);
			return item.IsCursed ? EquipResult.EquippedCursed : EquipResult.Equipped;
		}

		/// <summary>
		/// Same toggle and curse rules as weapons, but the view is not updated for accessories.
		/// </summary>
		public EquipResult EquipAccessory(DungeonItem item)
		{
			Assert.IsTrue(item.IsAccessory);
			Assert.IsTrue(IsOwnItem(item));

			if (EquippedAccessory == item)
			{
				// 呪われている場合は外せない
				if (item.IsCursed)
				{
					return EquipResult.CannotRemoveForCursed;
				}
				RemoveEquipAccessory();
				return EquipResult.Removed;
			}

			// 既に装備しているアイテムが呪われている場合は外せない
			if (EquippedAccessory != null && EquippedAccessory.IsCursed)
			{
				return EquipResult.CannotRemoveForCursed;
			}

			this.EquippedAccessory = item;
			_equipmentChanged.OnNext(item);
			return item.IsCursed ? EquipResult.EquippedCursed : EquipResult.Equipped;
		}

		/// <summary>
		/// Arrows ignore curses: picking the equipped stack again always unequips it, and any other
		/// stack replaces it.
		/// </summary>
		public EquipResult EquipArrow(DungeonItem item)
		{
			Assert.IsTrue(item.IsArrow);
			Assert.IsTrue(IsOwnItem(item));

			if (EquippedArrow == item)
			{
				RemoveEquipArrow();
				return EquipResult.Removed;
			}

			this.EquippedArrow = item;
			_equipmentChanged.OnNext(item);
			return EquipResult.Equipped;
		}

		private void RemoveEquipWeapon()
		{
			// The view is told to remove the weapon even when the slot was already empty.
			if (EquippedWeapon != null)
			{
				EquippedWeapon = null;
			}
			View.RemoveWeapon();
		}

		private void RemoveEquipShield()
		{
			if (EquippedShield != null)
			{
				EquippedShield = null;
			}
			View.RemoveShield();
		}

		private void RemoveEquipAccessory()
		{
			if (EquippedAccessory != null)
			{
				EquippedAccessory = null;
			}
		}

		private void RemoveEquipArrow()
		{
			if (EquippedArrow != null)
			{
				EquippedArrow = null;
			}
		}

		/// <summary>
		/// Clears every slot that holds this item; the weapon and shield views are updated only
		/// when their slot matches.
		/// </summary>
		public void RemoveEquipmentIf(DungeonItem item)
		{
			if (EquippedWeapon == item)
			{
				RemoveEquipWeapon();
			}
			if (EquippedShield == item)
			{
				RemoveEquipShield();
			}
			if (EquippedAccessory == item)
			{
				RemoveEquipAccessory();
			}
			if (EquippedArrow == item)
			{
				RemoveEquipArrow();
			}
		}

		/// <summary>
		///
		/// NOTE: 通常は呪われたアイテムを外せないが、以下のような例外的なケースで使用する。
		/// ・謎の巻物で自動鑑定時に、以前装備していたアイテムを未鑑定状態でプレイヤー状態に復元した際、装備を解除する。
		/// </summary>
		/// <returns>装備状態だったか。</returns>
		public bool RemoveEquipmentForce()
		{
			// Ignores curses; the result says whether any slot was filled before clearing.
			bool equipped = EquippedWeapon != null || EquippedShield != null || EquippedAccessory != null || EquippedArrow != null;
			RemoveEquipWeapon();
			RemoveEquipShield();
			RemoveEquipArrow();
			RemoveEquipAccessory();
			return equipped;
		}

		public int GetEquipArrowItemId()
		{
			Assert.IsTrue(IsEquipArrow());
			return EquippedArrow.Id;
		}

		public DungeonItem TakeEquipArrowOne()
		{
			Assert.IsTrue(this.IsEquipArrow());
			Assert.IsTrue(EquippedArrow.Value > 0);

			DungeonItem dungeonItem;
			// The last arrow removes the whole stack from the backpack, which also unequips it and
			// sends 0 on the arrow-count stream; otherwise RemoveOne splits one arrow off the
			// stack.
			if (EquippedArrow.Value == 1)
			{
				dungeonItem = RemoveItem(EquippedArrow);
			}
			else
			{
				dungeonItem = EquippedArrow.RemoveOne();
			}
			return dungeonItem;
		}

		/// <summary>
		/// プレイヤーのバックパックに存在する同じ種類の矢をコンパクトにまとめる(最大 99 本)
		/// 装備している矢はプレイヤーのバックパックに存在する同じ種類の矢の中で最も先頭にまとめる
		/// </summary>
		private void CompactArrows()
		{
			// For each arrow kind the equipped stack is ordered first, so it keeps the first full
			// stack and stays in the backpack while the total is above 0.
			var arrowIds = _items.Where(e => e.IsArrow).Select(e => e.MasterId).Distinct().ToArray();
			foreach (var arrowId in arrowIds)
			{
				var targetArrows = _items.Where(e => e.MasterId == arrowId).OrderBy(e => IsEquipItem(e) ? 0 : 1).ToArray();
				if (targetArrows.Length <= 1)
				{
					continue;
				}

				int totalValue = targetArrows.Sum(e => e.Value);
				// Ceiling of total / 99: stacks of 60 (equipped), 70 and 20 make 150, which gives
				// 2 stacks of 99 and 51, and the third stack is removed. A total of 0 gives 0, and
				// every stack of that kind is removed.
				int takeTimes = (totalValue / 99) + ((totalValue % 99) > 0 ? 1 : 0);
				for (int i = 0; i < takeTimes; i++)
				{
					int takeValue = Math.Min(99, totalValue);
					// Each kept stack is adjusted up or down to its share.
					int diff = takeValue - targetArrows[i].Value;
					if (diff != 0)
					{
						if (diff > 0)
						{
							targetArrows[i].IncreaseValue(diff);
						}
						else
						{
							targetArrows[i].DecreaseValue(System.Math.Abs(diff));
						}
					}
					totalValue -= takeValue;
				}
				for (int i = takeTimes; i < targetArrows.Length; i++)
				{
					RemoveItem(targetArrows[i]);
				}
			}
		}

		/// <summary>
		/// Orders items by the category priority from the base comparer (which is given the
		/// equipped ids), then identified before unidentified. Identified items are then ordered by
		/// Order, and arrows by count from high to low, with the display name as the final
		/// tie-break.
		/// </summary>
		class DungeonItemComparer : ItemComparerBase, IComparer<DungeonItem>
		{
			public DungeonItemComparer(int[] equippedItemIds) : base(equippedItemIds)
			{
			}

			private int GetIdentificationPriority(DungeonItem item)
			{
				return item.IsUnidentified ? 1 : 0;
			}

			public int Compare(DungeonItem a, DungeonItem b)
			{
				// カテゴリー別に並び替える
				int aPriority = GetItemPriority(a.Id, a.Master);
				int bPriority = GetItemPriority(b.Id, b.Master);
				if (aPriority != bPriority)
				{
					return aPriority.CompareTo(bPriority);
				}

				// 識別済みのアイテムと未識別アイテムを区別する
				int aIdentificationPriority = GetIdentificationPriority(a);
				int bIdentificationPriority = GetIdentificationPriority(b);
				if (aIdentificationPriority != bIdentificationPriority)
				{
					return aIdentificationPriority.CompareTo(bIdentificationPriority);
				}

				// 同じ種別のアイテムが複数あるケース
				if (aIdentificationPriority == 0)
				{
					// カテゴリ毎に指定された順に並び替える
					if (a.Order != b.Order)
					{
						return a.Order.CompareTo(b.Order);
					}
					// 矢
					if (a.IsArrow)
					{
						return -a.Value.CompareTo(b.Value); // 数を降順
					}
				}

				// 名前順
				return a.DisplayName.CompareTo(b.DisplayName);
			}
		}

		public void SortItems()
		{
			// Arrows are merged first, so the sorted array has the same length as the list it is
			// copied back into.
			CompactArrows();
			// OrderBy is a stable sort, so items the comparer ranks equal keep their current
			// relative order.
			var sortedItems = _items.OrderBy(e => e, new DungeonItemComparer(GetEquipmentItemIds())).ToArray();
			for (int i = 0; i < sortedItems.Length; i++)
			{
				// Note: List の参照は変化させない。（ゲーム内に紐づいた参照のためにかなりキツイ(;ﾟДﾟ)）
				_items[i] = sortedItems[i];
			}
			// Fires only after every slot of the list has been rewritten.
			_itemSorted.OnNext(System.Reactive.Unit.Default);
		}

		/// <summary>
		/// バックパック内の腐っていないパンが存在するか
		/// </summary>
		/// <returns></returns>
		public bool DecayBread(ItemMaster rottenFoodItemMaster, ItemIdentificationType dungeonItemIdentificationFlags)
		{
			// Every food item that is not already rotten is replaced in place with a new item
			// built from the rotten-food master; the result says whether any food was replaced.
			// The old objects are no longer in the list afterwards.
			var breads = _items.Where(x => x.IsFood && x.MasterId != rottenFoodItemMaster.Id).ToArrayEx();
			if (!breads.Any())
			{
				return false;
			}
			foreach (var bread in breads)
			{
				var rottenFood = DungeonItemFactory.CreateFromItem(bread.ToItem(), rottenFoodItemMaster, dungeonItemIdentificationFlags);
				var itemIndex = _items.IndexOf(bread);
				_items[itemIndex] = rottenFood;
			}
			return true;
		}

		/// <summary>
		/// プレイヤーが敵の画像を抜ける動作を行います。
		/// </summary>
		/// <param name="enemyImageId">敵の画像 ID。</param>
		/// <param name="playerDir">プレイヤーの向き。</param>
		public IEnumerator EnemyCrystal(int enemyImageId, Dir playerDir, Vector3 enemyCrystalPosition, bool isHideWeaponTrail)
		{
			// Delegates to the view's coroutine; the caller is expected to run the returned
			// enumerator.
			return View.EnemyCrystal(enemyImageId, playerDir, enemyCrystalPosition, isHideWeaponTrail);
		}
	}
}

/*
 * Abstract base for a character on a grid map. It holds the character's cell location and facing,
 * its reactive level, HP, satiety and gold values, power, a bounded act count and a status-effect
 * collection, and it forwards drawing and animation to an SSCharacter view. The constructor
 * subscribes to status add and remove events, so every status change passes through OnStatusAdded
 * or OnStatusRemoved, which update the view, the act count and the current animation. The
 * coroutine Action* methods start an animation, wait for it through the view and then usually
 * return to walking. Disposing the character disposes the view and the status subscriptions
 * together.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using WelneLio.Randoms;
using BrateVo.DotRike;
using UniRx;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Subclasses supply the name, experience, max-HP changes, ability lookups and turn-start
    /// behaviour. This class owns the shared state and the view plumbing.
    /// </summary>
    public abstract class CharacterBase : IDisposable
    {
        /// <summary>
        /// Upper bound for ActCount. Consume, Grant and Set all keep ActCount within 0..2, and the
        /// SlowDown handlers compare ActCount against this value.
        /// </summary>
        private const int MaxActCount = 2;

        /// <summary>
        /// Logical world position, stored apart from the view. ActualPosition and PopupPosition
        /// read the view instead, so the two can differ while an animation moves the sprite.
        /// </summary>
        private Vector3 _position;
        private SSCharacter _ssCharacter;
        private Status _status;

        /// <summary>
        /// Owns the view and the status subscriptions, so one Dispose call tears them all down.
        /// </summary>
        private CompositeDisposable _disposable = new CompositeDisposable();

        //Superclass
        public abstract string Name { get; }
        public abstract int Exp { get; protected set; }

        public abstract void IncreaseMaxHp(int value);

        public abstract void SwapHp(int toHp);
        /// <summary>
        /// A null result means the character has no such ability. DrawGuardProbability treats that
        /// as a failed guard.
        /// </summary>
        public abstract int? GetAbilitySumValue(AbilityType abilityType);
        public abstract float? GetAbilityProductValue(AbilityType abilityType, Func<int, float> selector);
        public abstract int[] GetAbilityValues(AbilityType abilityTYpe);
        public abstract void OnTurnStart();

        /// <summary>
        /// The view must be assigned before UpdateLoc runs, because UpdateLoc sets Position and the
        /// Position setter forwards to the view. HpData gets no initial value here, so Hp and MaxHp
        /// depend on a subclass setting it.
        /// </summary>
        public CharacterBase(Loc loc, Dir dir, SSCharacter ssCharacter)
        {
            ActCount = 0;
            Loc = loc;
            _ssCharacter = ssCharacter;
            // Registering the view here means disposing the character also disposes its view.
            AddDisposable(_ssCharacter);

            Level = new ReactiveProperty<int>(1);
            HpData = new ReactiveProperty<HpData>();
            // Satiety starts full, at 100 of 100.
            SatietyData = new ReactiveProperty<SatietyData>(new SatietyData(100, 100));
            Gold = new ReactiveProperty<int>(0);

            Dir = dir;
            // UpdateLoc is virtual. Calling it from this constructor runs any override before the
            // subclass constructor body has executed.
            UpdateLoc(loc);

            _status = new Status();
            // Status events are routed to the virtual handlers, so subclass overrides of
            // OnStatusAdded and OnStatusRemoved also react to every status change.
            AddDisposable(_status.ObserveAdd().Subscribe(e => OnStatusAdded(e.Key)));
            AddDisposable(_status.ObserveRemove().Subscribe(e => OnStatusRemoved(e.Key)));
        }

        protected SSCharacter View { get { return _ssCharacter; } }

        //----------
        //Getter
        public int Row { get { return Loc.Row; } }
        public int Col { get { return Loc.Col; } }
        /// <summary>
        /// A character with HP at or below zero counts as useless unless a subclass overrides this.
        /// </summary>
        public virtual bool IsUseless { get { return Hp <= 0; } }

        public Loc Loc { get; private set; }
        /// <summary>
        /// A quad character covers the four cells that Loc.Quad() returns. Any other character
        /// covers only its own Loc.
        /// </summary>
        public Loc[] Locs { get { return IsQuad ? Loc.Quad() : new[] { Loc }; } }
        public Dir Dir { get; private set; }

        public bool Visible { get { return _ssCharacter.Visible; } set { _ssCharacter.Visible = value; } }

        //----------
        //Level
        protected ReactiveProperty<int> Level { get; private set; }
        public int LevelValue { get { return Level.Value; } }

        public IObservable<int> ObserveLevelChanged
        {
            get { return Level.AsObservable(); }
        }

        //----------
        //Hp
        protected ReactiveProperty<HpData> HpData { get; private set; }

        public IObservable<HpData> ObserveHpDataChanged
        {
            get { return HpData.AsObservable(); }
        }

        public int Hp { get { return HpData.Value.Hp; } }
        public int MaxHp { get { return HpData.Value.MaxHp; } }
        public virtual int MaxHpUpperLimit { get { return int.MaxValue; } }
        /// <summary>
        /// True only when HP is exactly equal to MaxHp.
        /// </summary>
        public bool IsFullHp { get { return Hp == MaxHp; } }

        //----------
        //Satiety
        public int Satiety { get { return SatietyData.Value.Satiety; } }
        public int MaxSatiety { get { return SatietyData.Value.MaxSatiety; } }
        //----------

        public int Power { get; protected set; }
        public int MaxPower { get; protected set; }

        public virtual int Offense { get { return 0; } }
        public virtual int Defense { get { return 0; } }
        public virtual bool IsQuad { get { return false; } }
        public virtual bool CanMoveWater { get { return false; } }
        /// <summary>
        /// PlayWalk passes this value to the view, so SlowDown changes the walk animation speed to
        /// 1.5 instead of 1.0.
        /// </summary>
        public virtual float WalkingMotionSpeed { get { return IsStatus(StatusType.SlowDown) ? 1.5f : 1.0f; } }

        //----------
        //Satiety
        protected ReactiveProperty<SatietyData> SatietyData { get; private set; }

        public IObservable<SatietyData> ObserveSatietyDataChanged
        {
            get { return SatietyData.AsObservable(); }
        }
        //---------

        public ReactiveProperty<int> Gold { get; private set; }

        /// <summary>
        /// Set through SetStolenItem. The base class does nothing else with it.
        /// </summary>
        public DungeonItem StolenItem { get; protected set; }

        /// <summary>
        /// Every assignment is also pushed to the view when one exists, which keeps the sprite in
        /// step with the logical position.
        /// </summary>
        public Vector3 Position
        {
            get { return _position; }
            set
            {
                _position = value;
                if (_ssCharacter != null)
                {
                    _ssCharacter.UpdatePosition(value);
                }
            }
        }

        // Quadキャラクタがポップアップを出すポジション
        // 地面からみたDispCharacterの位置
        public Vector3 PopupPosition { get { return IsQuad ? _ssCharacter.Position : Position; } }
        // 実際に表示されているポジション
        public Vector3 ActualPosition { get { return _ssCharacter.Position; } }
        public float PositionZ { get { return _ssCharacter.PositionZ; } }
        /// <summary>
        /// Bounded to 0..MaxActCount by the three methods below. The SlowDown and Chant status
        /// handlers also assign it directly.
        /// </summary>
        public int ActCount { get; protected set; }

        //----------
        //Status->Status
        public bool IsBlindness { get { return IsStatus(StatusType.Blindness); } }
        public int ItemDropProbabilityBonus { get { return _status.ItemDropProbabilityBonus; } }
        public int ExpBonus { get { return _status.ExpBonus; } }

        /// <summary>
        /// Consume floors at zero (1 - 2 gives 0), Grant caps at MaxActCount (1 + 5 gives 2), and
        /// Set clamps any value into 0..2.
        /// </summary>
        public void ConsumeActCount(int value) { ActCount = Math.Max(0, ActCount - value); }
        public void GrantActCount(int value) { ActCount = Math.Min(MaxActCount, ActCount + value); }
        public void SetActCount(int value) { ActCount = Utils.Clamp(value, 0, MaxActCount); }
        public int AnimationFrameNoNow { get { return _ssCharacter.FrameNoNow; } }

        //----------
        //DisposePattern
        public void Dispose()
        {
            _disposable.Dispose();
        }

        /// <summary>
        /// Adding after Dispose would leak the item, so the assertion rejects it.
        /// </summary>
        protected void AddDisposable(IDisposable item)
        {
            Assert.IsFalse(_disposable.IsDisposed);
            _disposable.Add(item);
        }

        /// <summary>
        /// Wraps Object.Destroy so a GameObject is destroyed when the character is disposed.
        /// </summary>
        protected void AddDisposable(GameObject gameObject)
        {
            AddDisposable(Disposable.Create(() => UnityEngine.Object.Destroy(gameObject)));
        }

        //---------
        public void ActivateStatusIcon()
        {
            _ssCharacter.ActivateStatusIcon();
        }

        public void DeactivateStatusIcon()
        {
            _ssCharacter.DeactivateStatusIcon();
        }

        public void SetAlpha(float a)
        {
            _ssCharacter.SetAlpha(a);
        }

        /// <summary>
        /// No-op in the base class. Subclasses that gain experience override it.
        /// </summary>
        public virtual void ObtainExp(int exp, int incLevel, float expGauge, int attackBaseValue, RandomBase random) { ; }

        /// <summary>
        /// Returns the neighbouring cell in the current facing direction.
        /// </summary>
        public Loc Front()
        {
            return Loc.Forward(Dir);
        }

        /// <summary>
        /// The result is clamped to 0..MaxHp, so a negative heal can lower HP but never below zero.
        /// For example, Hp 8 with MaxHp 10 healed by 5 gives 10. A new HpData is assigned so that
        /// ObserveHpDataChanged subscribers can see the change.
        /// </summary>
        public void HealHp(int heal)
        {
            var newHp = Utils.Clamp(Hp + heal, 0, MaxHp);
            HpData.Value = new HpData(newHp, MaxHp);
        }

        /// <summary>
        /// Returns whether power was below MaxPower before being refilled. Callers can use this to
        /// tell whether anything was actually restored.
        /// </summary>
        public bool RecoverPower()
        {
            var ret = Power < MaxPower;
            Power = MaxPower;
            return ret;
        }

        /// <summary>
        /// Negative values are treated as zero, and the result is capped at MaxPower.
        /// </summary>
        public void HealPower(int value)
        {
            Power = Math.Min(Power + Math.Max(0, value), MaxPower);
        }

        /// <summary>
        /// Negative deltas are ignored. Current Power is left unchanged, so raising the maximum
        /// does not refill power.
        /// </summary>
        public virtual void IncreaseMaxPower(int delta)
        {
            MaxPower += Math.Max(0, delta);
        }

        /// <summary>
        /// Unlike DecreaseSatiety, this method does no clamping of its own. Any capping is left to
        /// SatietyData.
        /// </summary>
        public void IncreaseSatiety(int value)
        {
            var newSatiety = Satiety + value;
            SatietyData.Value = new SatietyData(newSatiety, MaxSatiety);
        }

        /// <summary>
        /// Non-positive values are ignored, and satiety is floored at zero.
        /// </summary>
        public void DecreaseSatiety(int value)
        {
            if (value <= 0) return;

            var newSatiety = Math.Max(0, Satiety - value);
            SatietyData.Value = new SatietyData(newSatiety, MaxSatiety);
        }

        /// <summary>
        /// The delta is added to the maximum as given, and current satiety is kept as it was.
        /// </summary>
        public void IncreaseMaxSatiety(int delta)
        {
            SatietyData.Value = new SatietyData(Satiety, MaxSatiety + delta);
        }

        /// <summary>
        /// Uses integer division with a floor of 1, so Hp 7 becomes 3 and Hp 1 stays 1.
        /// </summary>
        public void HalveHp()
        {
            var newHp = Math.Max(1, Hp / 2);
            var newData = new HpData(newHp, MaxHp);

            HpData.Value = newData;
        }

        /// <summary>
        /// HP is floored at zero. The cause and random arguments are unused here and exist for
        /// overrides.
        /// </summary>
        public virtual void DamageHp(int damage, DamageCause cause, RandomBase random)
        {
            var newHp = Math.Max(0, Hp - damage);
            var newData = new HpData(newHp, MaxHp);
            HpData.Value = newData;
        }

        /// <summary>
        /// Clamped to 1..MaxPower, so this never drops power below 1. For example, Power 3 damaged
        /// by 5 gives 1. A negative value raises power, but only up to MaxPower.
        /// </summary>
        public void DamagePower(int value)
        {
            Power = Utils.Clamp(Power - value, 1, MaxPower);
        }

        public virtual bool RemoveCurseEquipmentItem()
        {
            return false;
        }

        /// <summary>
        /// 到達不能の場所にテレポートさせられても呼び出し側のコードが辻褄合わせ程度なので気を付ける。
        /// </summary>
        public virtual void UpdateLoc(Loc loc)
        {
            // Keeps the grid cell and the world position in step. Loc.ToPosition converts the
            // cell, and assigning Position moves the view.
            Loc = loc;
            Position = loc.ToPosition();
        }

        /// <summary>
        /// A quad character checks all four of its cells. Any other character matches only its own
        /// Loc.
        /// </summary>
        public bool IsOccupy(Loc loc)
        {
            if (IsQuad)
            {
                foreach (var _loc in Loc.Quad())
                {
                    if (_loc == loc) return true;
                }
                return false;
            }
            else
            {
                return Loc == loc;
            }
        }

        /// <summary>
        /// No-op in the base class, for characters that change their AI strategy.
        /// </summary>
        public virtual void ChangeStrategy(StrategyType strategyType) { }

        public void TurnAround(CharacterBase character)
        {
            UpdateDir(Toward(character));
        }

        // IsQuad な character には対応してない。Locは4x4の真ん中の2x2のみ有効なので。
        // this.Locとchacter.Locが一致してる場合は処理を継続できないのでHP==0のものは渡してはいけない。
        public Dir Toward(CharacterBase character)
        {
            // Two quad characters facing each other is not handled. If this character is quad, it
            // aims from its nearest cell. If only the other character is quad, the other computes
            // the direction and this method reverses it.
            Assert.IsFalse(IsQuad && character.IsQuad);

            if (IsQuad)
            {
                return Toward(character.Loc);
            }
            else if (character.IsQuad)
            {
                return character.Toward(this).Opposite();
            }
            else
            {
                return Loc.Toward(character.Loc);
            }
        }

        // IsQuad な character には対応してない。Locは4x4の真ん中の2x2のみ有効なので。
        public Dir Toward(Loc targetLoc)
        {
            if (IsQuad)
            {
                // Picks whichever of the four occupied cells is nearest the target and takes the
                // direction from that cell.
                var nearest = targetLoc.NearestLoc(Loc.Quad());
                return nearest.Toward(targetLoc);
            }
            else
            {
                return Loc.Toward(targetLoc);
            }
        }

        /// <summary>
        /// 指定した能力を持っているかどうかを調べます。
        /// </summary>
        /// <param name="abilityType">検索する能力の種類</param>
        /// <returns>あればtrue、なければfalse</returns>
        public virtual bool HasAbility(AbilityType abilityType)
        {
            // The base class has no abilities. Subclasses override this.
            return false;
        }

        /// <summary>
        /// 指定した技を持つ道具を持っているかどうか調べます。
        /// </summary>
        /// <param name="skillType">検索する技の種類</param>
        /// <param name="onlyIdentified">識別済みの道具のみを対象にする場合にtrue</param>
        /// <returns>ひとつでも持っていればtrue、持っていなければfalse</returns>
        public virtual bool HasItem(SkillType skillType, bool onlyIdentified)
        {
            return false;
        }

        /// <summary>
        /// The base class carries no items, so dungeonItem is null and the result is false.
        /// </summary>
        public virtual bool HasItem(SkillType skillType, bool onlyIdentified, out DungeonItem dungeonItem)
        {
            dungeonItem = null;

            return false;
        }

        // ガードチェック
        public bool Guard(AbilityType guardAbility, RandomBase random)
        {
            // Thin public wrapper over the protected roll so subclasses can reuse the roll
            // directly.
            return DrawGuardProbability(guardAbility, random);
        }

        // 確率計算
        protected bool DrawGuardProbability(AbilityType guardAbility, RandomBase random)
        {
            // The summed ability value is used as the chance passed to Utils.IsFire. No ability
            // means the guard always fails.
            var probability = GetAbilitySumValue(guardAbility);
            if (probability == null)
            {
                return false;
            }
            return Utils.IsFire(probability.Value, random);
        }

        public bool DrawStatusAilmentGuardProbability(StatusType statusType, RandomBase random)
        {
            // Statuses that map to no guard ability cannot be resisted.
            var abilityType = statusType.ToGuardAbilityType();
            if (abilityType == null)
            {
                return false;
            }
            return DrawGuardProbability(abilityType.Value, random);
        }

        public bool ApplyStatus(StatusType statusType)
        {
            // Uses 65535 turns and goes through the virtual overload, so subclass overrides still
            // apply.
            return ApplyStatus(statusType, new StatusParams(65535));
        }

        public virtual bool ApplyStatus(StatusType statusType, StatusParams statusParams)
        {
            return _status.Apply(statusType, statusParams);
        }

        public bool ForceApplyStatus(StatusType statusType, int turns = 65535)
        {
            // Calls _status.Apply directly, which skips any subclass override of the virtual
            // ApplyStatus.
            return _status.Apply(statusType, new StatusParams(turns));
        }

        public virtual void RestoreStatus(int[] interruptionData, int? doubleSpeedStep)
        {
            // The doubleSpeedStep argument is unused in the base class. The data is expected in
            // the form produced by ToStatusInterruptionData.
            _status.Restore(interruptionData);
        }

        public bool RemoveStatus(StatusType statusType)
        {
            return _status.Remove(statusType);
        }

        public void RemoveStatusAll()
        {
            _status.RemoveAll();
        }

        public void RemoveStatusAll(StatusType[] exclusions)
        {
            _status.RemoveAll(exclusions);
        }

        public void ClearStatus()
        {
            _status.Clear();
        }

        public void ClearPermanentStatusFlags()
        {
            _status.ClearPermanentFlags();
        }

        /// <summary>
        /// Produces the int[] that RestoreStatus later passes back to _status.Restore.
        /// </summary>
        protected int[] ToStatusInterruptionData()
        {
            return _status.ToInterruptionData();
        }

        public bool PersistentPoison(out int damage)
        {
            // The damage comes from the status collection and is based on MaxHp. The return value
            // reports whether poison damage applies.
            return _status.PersistentPoision(MaxHp, out damage);
        }

        public void UpdateDir(Dir dir)
        {
            Dir = dir;
        }

        public bool IsStatusSleepFamily()
        {
            // Sleeping, DeepSleeping and Yawning are treated together as the sleep family.
            return IsStatusAny(StatusType.Sleeping, StatusType.DeepSleeping, StatusType.Yawning);
        }

        public void RemoveStatusSleepFamily()
        {
            RemoveStatus(StatusType.Sleeping);
            RemoveStatus(StatusType.DeepSleeping);
            RemoveStatus(StatusType.Yawning);
        }

        public bool IsStatus(StatusType st)
        {
            return _status.Contains(st);
        }

        public bool IsStatusAny(StatusType st1, StatusType st2)
        {
            return (IsStatus(st1) || IsStatus(st2));
        }

        public bool IsStatusAny(StatusType st1, StatusType st2, StatusType st3)
        {
            return (IsStatus(st1) || IsStatus(st2) || IsStatus(st3));
        }

        public bool IsStatusAny(StatusType st1, StatusType st2, StatusType st3, StatusType st4)
        {
            return (IsStatus(st1) || IsStatus(st2) || IsStatus(st3) || IsStatus(st4));
        }

        /// <summary>
        /// General form for any number of statuses. It returns at the first match.
        /// </summary>
        public bool IsStatusAny(params StatusType[] statusTypes)
        {
            for (var i = 0; i < statusTypes.Length; i++)
            {
                if (_status.Contains(statusTypes[i])) return true;
            }

            return false;
        }

        public void SetStolenItem(DungeonItem stolenItem)
        {
            StolenItem = stolenItem;
        }

        //virtual
        public virtual float CalcDamageReductionFactorByAbility(AbilityType abilityType)
        {
            return 1.0f;
        }

        public virtual bool ExistsStealableItem()
        {
            return false;
        }

        public virtual DungeonItem TakeAwayRandomStealableItem(RandomBase random)
        {
            // Callers must check ExistsStealableItem first. The base class still returns null.
            Assert.IsTrue(ExistsStealableItem());

            return null;
        }

        public virtual DungeonItem[] Trip(int n, RandomBase random)
        {
            // The base class drops nothing and returns an empty array.
            return Stubs.Empty<DungeonItem>();
        }

        public virtual void OnTurnEnd(int turnCount, bool isElapseTurn, RandomBase random)
        {
            // Status durations count down only on turns that actually elapse.
            if (isElapseTurn)
            {
                _status.ElapseTurn();
            }
        }

        public virtual void OnStatusAdded(StatusType statusType)
        {
            // The view is notified before any act-count or animation change.
            _ssCharacter.OnStatusAdded(statusType);

            switch (statusType)
            {
                case StatusType.Sleeping:
                case StatusType.DeepSleeping:
                case StatusType.Yawning:
                    // Non-player characters are turned to face down before the sleep animation
                    // starts.
                    if (this as Player == null) UpdateDir(Dir.Down);  // 寝てる時にアニメが寝ない・・・
                    PlaySleep();
                    break;
                case StatusType.SlowDown:
                    // Sets the act count to its maximum. The walk is replayed so that it picks up
                    // the new WalkingMotionSpeed, unless the character is asleep and should keep
                    // the sleep pose.
                    ActCount = MaxActCount;
                    if (!IsStatusSleepFamily()) PlayWalk();
                    break;
                case StatusType.Chant:
                    // Chant zeroes the act count.
                    ActCount = 0;
                    break;
                default:
                    // 特に何もしない
                    break;
            }
        }

        public virtual void OnStatusRemoved(StatusType statusType)
        {
            _ssCharacter.OnStatusRemoved(statusType);

            switch (statusType)
            {
                case StatusType.Sleeping:
                case StatusType.DeepSleeping:
                case StatusType.Yawning:
                    // Waking from any sleep-family status returns the character to walking.
                    PlayWalk();
                    break;
                case StatusType.SlowDown:
                    // When SlowDown ends, an act count of 2 drops to 1. Values of 0 or 1 are left
                    // alone.
                    if (ActCount == MaxActCount) ActCount = 1; //倍速行動切れるときは行動済と同じ抑止
                    if (!IsStatusSleepFamily()) PlayWalk();
                    break;
                default:
                    // 特に何もしない
                    break;
            }
        }

        public virtual void OnDied(DieCauseType dieCauseType, MainSystem sys)
        {
            // Sets HP to zero while keeping MaxHp, then hides the view.
            HpData.Value = new HpData(0, MaxHp);
            Visible = false;
        }

        //------------------------
        //Public function
        public Transform GetBody()
        {
            return _ssCharacter.GetBody();
        }

        public void SyncShadowPosition(UnityEngine.Vector3 position)
        {
            _ssCharacter.SyncShadowPosition(position);
        }

        public void StopAnimation()
        {
            _ssCharacter.StopAnimation(); //アニメーション停止
        }

        public void PlayWalk()
        {
            // Walks in the current facing at the speed set by WalkingMotionSpeed.
            _ssCharacter.PlayWalk(Dir, WalkingMotionSpeed, false);
        }

        public void PlayWalk(Dir dir, bool dontRestoreEquipment = false)
        {
            UpdateDir(dir);
            _ssCharacter.PlayWalk(dir, WalkingMotionSpeed, dontRestoreEquipment);
        }

        /// <summary>
        /// Uses the given speed, so SlowDown has no effect here.
        /// </summary>
        public void PlayWalkWithSpeed(Dir dir, float speed)
        {
            UpdateDir(dir);
            _ssCharacter.PlayWalk(dir, speed, false);
        }

        public void PlayStepping(Dir dir)
        {
            UpdateDir(dir);
            _ssCharacter.PlayStepping(dir);
        }

        public void PlayAttack()
        {
            _ssCharacter.PlayAttack(Dir);
        }

        public void PlaySlashAttack()
        {
            _ssCharacter.PlaySlashAttack(Dir);
        }

        public void PlayAttack(Dir dir)
        {
            UpdateDir(dir);
            _ssCharacter.PlayAttack(dir);
        }

        public void PlaySkill(Dir dir)
        {
            UpdateDir(dir);
            _ssCharacter.PlaySkill(dir);
        }

        public void PlayDamage(Dir dir)
        {
            // Dir is updated even for a sleeper. Only the animation is forced to face down, so
            // waking later can use the real direction.
            UpdateDir(dir);

			//寝てる時は下を向く
			bool isSleeping = IsStatusAny(StatusType.Sleeping, StatusType.DeepSleeping, StatusType.Yawning);

			_ssCharacter.PlayDamage(isSleeping ? Dir.Down : dir);
        }

        public void PlayEat()
        {
            _ssCharacter.PlayEat();
        }

        public void PlayDrink()
        {
            _ssCharacter.PlayDrink();
        }

        public void HideWeapon()
        {
            _ssCharacter.HideWeapon();
        }

        public void PlayRead()
        {
            _ssCharacter.PlayRead();
        }

        public void PlayWand(Dir dir)
        {
            UpdateDir(dir);
            _ssCharacter.PlayWand(dir);
        }

        public void PlayThrow(Dir dir)
        {
            UpdateDir(dir);
            _ssCharacter.PlayThrow(dir);
        }

        public void PlaySleep()
        {
            _ssCharacter.PlaySleep();
        }

        public void PlayJoy0()
        {
            _ssCharacter.PlayJoy0();
        }

        public void PlayJoy1()
        {
            _ssCharacter.PlayJoy1();
        }

        public void PlayExit()
        {
            _ssCharacter.PlayExit(true);
        }

        public void PlayShoot(Dir dir, int arrowImageId)
        {
            UpdateDir(dir);
            _ssCharacter.PlayShoot(dir, arrowImageId);
        }

        public void PlayTrip()
        {
            _ssCharacter.PlayTrip();
        }

        public void FreezeFalldownLast()
        {
            _ssCharacter.FreezeFalldownLast();
        }

        public bool IsAnimationRunning()
        {
            return _ssCharacter.IsAnimarionRunning;
        }

        public IEnumerator WaitAttackAnimation()
        {
            return View.WaitAttackAnimation();
        }

        /// <summary>
        /// A frameCount of -1 is the default passed to the view.
        /// </summary>
        public IEnumerator WaitAnimation(int frameCount = -1)
        {
            return View.WaitAnimation(frameCount);
        }

        /// <summary>
        /// Waits for the given frame, then returns to walking in the current Dir.
        /// </summary>
        public IEnumerator RestoreWalkAnimation(int toWaitFrameNo)
        {
            yield return WaitAnimation(toWaitFrameNo);
            PlayWalk();
        }

        public IEnumerator ActionAttack(Dir dir, Vector3 pos)
        {
            PlayAttack(dir);
            yield return WaitAnimation(-1);
            // The position is set only after the attack animation has finished.
            Position = pos;
            PlayWalk(dir);
        }

        public IEnumerator ActionSkill(Dir dir)
        {
            PlaySkill(dir);
            yield return WaitAnimation(-1);
            PlayWalk(dir);
        }

        public IEnumerator ActionDamage(Dir dir, bool isWakeUpDeepSleep)
        {
            return ActionDamage(dir, dir, isWakeUpDeepSleep);
        }

        public IEnumerator ActionDamage(Dir damageDir, Dir walkDir, bool isWakeUpDeepSleep)
        {
            // Sleeping and Yawning are removed before PlayDamage runs, so PlayDamage's sleep check
            // sees only a remaining DeepSleeping. Each removal also fires OnStatusRemoved, whose
            // walk animation the damage animation then replaces.
            RemoveStatus(StatusType.Sleeping);
            RemoveStatus(StatusType.Yawning);

            if (isWakeUpDeepSleep)
            {
                RemoveStatus(StatusType.DeepSleeping);
            }

            PlayDamage(damageDir);
            yield return WaitAnimation(-1);

            // A non-player whose HP has reached zero is left in the damage pose, while a player is
            // restored either way.
            if (this is Player || Hp > 0)
            {
                // 立ち上がり時の向きが、ダメージを受けたほうにならない様にWalkのほうの方向を渡す
                if (IsStatus(StatusType.DeepSleeping))
                {
                    PlaySleep();
                }
                else
                {
                    PlayWalk(walkDir);
                }
            }
        }

        public IEnumerator ActionDamageWithPopup(int damage, bool isCritical, bool isWakeUpDeepSleep, MainSystem sys)
        {
            // Uses the current facing for both the hit and the recovery.
            return ActionDamageWithPopup(damage, isCritical, isWakeUpDeepSleep, Dir, Dir, sys);
        }

        public IEnumerator ActionDamageWithPopup(int damage, bool isCritical, bool isWakeUpDeepSleep, Dir damageDir, Dir walkDir, MainSystem sys)
        {
            // The popup runs as a separate coroutine on sys, so it plays alongside the damage
            // animation rather than before it.
            sys.StartCoroutine(EffectAnim.PopupDamageValue(this, damage, isCritical, sys));
            yield return ActionDamage(damageDir, walkDir, isWakeUpDeepSleep);
        }

        public IEnumerator ActionEat(Dir dir)
        {
            PlayEat();
            yield return WaitAnimation();
            PlayWalk(dir);
            // An extra 0.3-second pause follows the return to walking.
            var waitTime = 0.3f;
            yield return new WaitForSeconds(waitTime);
        }

        public IEnumerator ActionDrink(Dir dir, bool dontRestoreEquipment)
        {
            PlayDrink();
            yield return WaitAnimation();
            // The weapon is hidden before the walk, which pairs with dontRestoreEquipment.
            HideWeapon();
            PlayWalk(dir, dontRestoreEquipment);
        }

        public IEnumerator ActionRead(Dir dir)
        {
            PlayRead();
            yield return WaitAnimation();
            PlayWalk(dir);
        }

        /// <summary>
        /// The death animation plays in two stages with a fixed two-second hold before the callback
        /// runs.
        /// </summary>
        public IEnumerator ActionDie(Action finishedCallback)
        {
            _ssCharacter.PlayDie0();
            yield return WaitAnimation();
            _ssCharacter.PlayDie1();
            yield return new WaitForSeconds(2.0f);
            finishedCallback();
        }

        public IEnumerator ActionSummon()
        {
            _ssCharacter.PlaySummon0();
            yield return WaitAnimation();
            // Ends on the second stage without waiting for it.
            _ssCharacter.PlaySummon1();
        }

        public IEnumerator ActionLevelUp()
        {
            PlayJoy1();
            yield return WaitAnimation();
            // Adds half a second after the animation before returning to walking.
            yield return new WaitForSeconds(0.5f);

            PlayWalk(Dir);
        }

        public IEnumerator ActionTrip()
        {
            PlayTrip();
            yield return WaitAnimation();
            PlayWalk(Dir);
        }

        /// <summary>
        /// Unlike ActionDamage, this leaves DeepSleeping in place and does not restore walking
        /// afterwards.
        /// </summary>
        public IEnumerator PlayOneShotDamage(Dir dir)
        {
            RemoveStatus(StatusType.Sleeping);
            RemoveStatus(StatusType.Yawning);
            PlayDamage(dir);
            yield return WaitAnimation();
        }

        public IEnumerator PlayOneShotAttack()
        {
            PlayAttack();
            yield return WaitAnimation();
        }

        public IEnumerator PlayOneShotSkill(Dir dir)
        {
            PlaySkill(dir);
            yield return WaitAnimation();
        }

        public IEnumerator PlayOneShotJoy0()
        {
            PlayJoy0();
            yield return WaitAnimation();
        }

        public IEnumerator PlayOneShotExit()
        {
            PlayExit();
            yield return WaitAnimation();
        }

        public IEnumerator PlayOneShotKamae()
        {
            _ssCharacter.PlayKamae(Dir);
            yield return WaitAnimation();
        }

        /*
 		 * 　ステータス異常発生経過ターン数
 		 */
        public bool TryGetStatusElapsedTurns(StatusType statusType, out int elapsedTurns)
        {
            // Returns false when the status is absent, following the Try pattern.
            return _status.TryGetStatusElapsedTurns(statusType, out elapsedTurns);
        }

        //------------------------
        //UIレイアウト対応
        public void BringToFront()
        {
            View.BringToFront();
        }

        public void SetPositionZ(float z)
        {
            View.SetPositionZ(z);
        }

        public IEnumerator Morph()
        {
            return View.Morph();
        }

        public IEnumerator Fade(float duration, Color color, float fromAlpha = 0, float toAlpha = 1)
        {
            return View.Fade(duration, color, fromAlpha, toAlpha);
        }

        public IEnumerator FadeEase(EaseType easeType, float duration, Color color, float fromAlpha = 0, float toAlpha = 1)
        {
            return View.FadeEase(easeType, duration, color, fromAlpha, toAlpha);
        }

        /// <summary>
        /// Forwards to the view's SetMorphSpeed.
        /// </summary>
        public void SetMorphSleed(float speed)
        {
            View.SetMorphSpeed(speed);
        }

        public IEnumerator FadeWhite(float duration)
        {
            // Fades from alpha 0 to 1.
            return View.FadeWhite(duration, 0, 1);
        }

        public void ReleaseColorBlendOverwrite()
        {
            View.ReleaseColorBlendOverwrite();
        }

        public IEnumerator EffectExit(MainSystem sys)
        {
            return View.EffectExit(sys);
        }

        public IEnumerator EffectRevive(MainSystem sys)
        {
            return View.EffectRevive(sys);
        }
    }
}
